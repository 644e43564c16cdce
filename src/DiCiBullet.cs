/*
 * Ground-spike area: it appears at a random point on a random monster route. Every 0.5 seconds it
 * damages nearby attackable monsters by skill[0], and it removes itself after skill[1] seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地刺(地刺、岩浆)
/// </summary>
public class DiCiBullet : BulletBase
{
    public override void Init(DiceUnitBase diceUnit, Vector3 pos, Vector3 dir, System.Func<BuffMonsterBase> buff)
    {
        base.Init(diceUnit, pos, dir, buff);
        var m = MonsterWayMng.Instance.GetRandomWay();
        float rd = UnityEngine.Random.Range(0.0f, 1);
        // The route point is in the root's local space, so TransformPoint turns it into a world
        // position. Passing false leaves the route's PosIndex unchanged.
        transform.position = m_DiceUnit.transform.root.TransformPoint(m.GetPos(rd, false));

        StartCoroutine(Buff());
        // Cloes stops the damage coroutine before returning the bullet, so the loop cannot keep
        // running on a pooled object.
        Invoke("Cloes",m_DiceUnit.Property.skill[1]);
    }

    private void Cloes()
    {
        StopAllCoroutines();
        RemoveSelf();
    }


    public IEnumerator Buff()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Iterates over a copy, so changes to the source collection during damage cannot
            // disturb the loop.
            List<MonsterBase> list = new List<MonsterBase>(FightMng.Instance.GetCanAttackMonster(m_DiceUnit.PlayerCTRL.monsterCTRL));
            foreach (var monsterBase in list)
            {
                // 1.2996 is 1.14 squared, so the radius is 1.14 units, and comparing squared
                // lengths avoids a square root.
                if ((monsterBase.transform.position - transform.position).sqrMagnitude <= 1.2996f)
                {
                    monsterBase.CutDownHP((int)m_DiceUnit.Property.skill[0]);
                }
            }
        }
    }
}
