/*
 * Poison-burst bullet: normal damage, plus skill[0] when the target has a DuBulletBuff.
 */
using UnityEngine;

/// <summary>
/// 毒爆
/// </summary>
public class DuBaoBullet : ReflectBullet
{
    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        HarmInof atk = stats.FinalDamageCalculation(TargetMonster);
        foreach (var monsterBaseBuff in TargetMonster.buffs)
        {
            // The break adds the bonus once, even if several poison buffs are present.
            if (monsterBaseBuff is DuBulletBuff)
            {
                atk.atk += (int)stats.skill[0];
                break;
            }
        }
        TargetMonster.CutDownHP(atk.atk, atk);
    }
}
