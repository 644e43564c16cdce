/*
 * Bullet that can execute its target. If the target is still alive after the normal hit, a roll or
 * the IsHeDna flag triggers a second blow.
 */
using UnityEngine;

public class HeDanBullet : ReflectBullet
{
    public bool IsHeDna;

    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        //计算伤害值
        HarmInof atk = stats.FinalDamageCalculation(TargetMonster);
        float rd = Random.Range(0f, 1f);

        // The follow-up only runs when CutDownHP returns a positive value.
        if (TargetMonster.CutDownHP(atk.atk, atk) > 0)
        {
            // Chance is skill[1], drawn before the hit. IsHeDna forces the blow.
            if (rd < stats.skill[1] || IsHeDna)
            {
                // A non-boss loses all remaining HP. A boss with 1000 HP and skill[0] 0.1 loses
                // 100.
                if (TargetMonster.Type != EMonsterType.Boss)
                {
                    TargetMonster.CutDownHP(TargetMonster.HP);
                }
                else
                {
                    TargetMonster.CutDownHP((int)(TargetMonster.HP * stats.skill[0]));
                }
            }
        }
    }

    public override void OnCreate()
    {
        base.OnCreate();
        // Pooled bullets start each use without the forced flag.
        IsHeDna = false;
    }
}
