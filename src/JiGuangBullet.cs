/*
 * Laser bullet. It plays its Spine animation, removes itself after 0.5 seconds, and circle-casts
 * from the firing point along the direction. Each hit not tagged 单向墙 stretches the laser to that
 * hit. Monsters hit take precomputed damage, delayed 0.05 seconds more for each earlier monster.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class JiGuangBullet : BulletBase
{
    protected SkeletonAnimation jiGuang;
    public override void Init(DiceUnitBase diceUnit, Vector3 pos, Vector3 dir ,System.Func<BuffMonsterBase> createBuff)
    {
        base.Init(diceUnit, pos, dir, createBuff);
        // The child lookup happens once for each pooled object and is kept for later shots.
        if (!jiGuang)
        {
            jiGuang = transform.Find("激光").GetComponent<SkeletonAnimation>();
        }
        jiGuang.AnimationState.SetAnimation(0,jiGuang.AnimationName,false);
        Invoke("RemoveSelf", 0.5f);

        // Radius 0.1 with no distance argument, so the cast runs the full default length.
        RaycastHit2D[] hints = Physics2D.CircleCastAll(pos, 0.1f, dir);
        int i = 0;
        foreach (var hint in hints)
        {
            // Every qualifying hit resets the length, so the last one processed sets the laser's
            // final length.
            if (hint.transform && hint.transform.tag != "单向墙")
            {
                transform.up = dir;
                // Length is measured from the dice unit, not from pos. At 4 units the Y scale is
                // 2.
                float distance = (hint.point - (Vector2) diceUnit.transform.position).magnitude;
                transform.localScale = new Vector3(1,distance / 2, 1);
                MonsterBase m =hint.transform.GetComponent<MonsterBase>();
                if (m)
                {
                    HarmInof atk = stats.FinalDamageCalculation(m);
                    // Damage is computed now; the delayed action skips monsters that died
                    // meanwhile.
                    StartCoroutine(StartCutDownHP(i * 0.05f,
                        () =>
                        {
                            if (!m.isDie)
                            {
                                m.CutDownHP(atk.atk, atk);
                            }
                        }));
                    i++;
                }
            }
        }
    }

    private IEnumerator StartCutDownHP(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        action.Invoke();
    }
}
