/*
 * Bullet that passes through monsters and damages each monster at most once per flight. It is
 * removed when it hits an untagged collider that is not a monster, or after two seconds. It moves
 * by circle casts in a coroutine started from Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 之前是穿透
/// </summary>
public class PierceBullet : GeneralBullet
{
    /// <summary>
    /// 存储攻击过的
    /// </summary>
    List<MonsterBase> attackeds = new List<MonsterBase>();
    public override void Init(DiceUnitBase diceUnit, Vector3 pos, Vector3 dir, Func<BuffMonsterBase> createBuff)
    {
        base.Init(diceUnit, pos, dir, createBuff);
        // The hit list stays with the pooled object, so it is cleared at the start of each flight.
        attackeds.Clear();
        StartCoroutine(Move());
        StartCoroutine(Remove(2.0f));
    }

    /// <summary>
    /// 生命周期到要进行回收操作
    /// </summary>
    IEnumerator Remove(float time)
    {
        yield return new WaitForSeconds(time);
        RemoveSelf();
    }

    IEnumerator Move()
    {
        transform.up = direction;
        while (true)
        {
            RaycastHit2D hint2D =
                Physics2D.CircleCast(transform.position, 0.01f, transform.up, bullet_speed * Time.deltaTime);

            if (hint2D.transform)
            {
                MonsterBase monsterBase = hint2D.transform.GetComponent<MonsterBase>();
                if (monsterBase)
                {
                    // The cast can find the same monster on several frames while the bullet passes
                    // through it. The list limits damage, buff and hit effect to once per monster.
                    if (!attackeds.Contains(monsterBase))
                    {
                        attackeds.Add(monsterBase);
                        AudioMng.Instance?.PlayHit();
                        ATKTargetMonster(monsterBase);
                        if (!monsterBase.isDie)
                        {
                            AddBuff(monsterBase);
                        }
                        OnStrikeMonster(hint2D);
                    }
                }else if (hint2D.collider.tag == "Untagged")
                {
                    // Only untagged non-monster colliders end the flight; tagged ones are passed
                    // through.
                    RemoveSelf();
                }
            }

            transform.position = transform.up * bullet_speed * Time.deltaTime + transform.position;
            yield return null;
        }
    }
    
    /// <summary>
    /// 攻击目标怪物
    /// </summary>
    protected virtual void ATKTargetMonster(MonsterBase monster)
    {
        HarmInof hurt = stats.FinalDamageCalculation(monster);
        monster.CutDownHP(hurt.atk,hurt);
    }
}
