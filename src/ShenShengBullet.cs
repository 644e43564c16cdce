/*
 * Bullet with a chance to hit again after a normal hit, if the target's HP was left positive.
 */
using UnityEngine;

/// <summary>
/// 地狱深渊
/// </summary>
public class ShenShengBullet : ReflectBullet
{
    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        //计算伤害值
        HarmInof atk = stats.FinalDamageCalculation(TargetMonster);

        if (TargetMonster.CutDownHP(atk.atk, atk) > 0)
        {
            float rd = Random.Range(0f, 1f);
            // Chance is skill[0], inclusive. A boss loses HP×skill[1]; others lose half their HP,
            // so 7 HP loses 3.
            if (rd <= stats.skill[0])
            {
                if (TargetMonster.Type == EMonsterType.Boss)
                {
                    TargetMonster.CutDownHP((int) (TargetMonster.HP * stats.skill[1]));
                }
                else
                {
                    TargetMonster.CutDownHP(TargetMonster.HP/2);
                }
            }
        }
    }
}
