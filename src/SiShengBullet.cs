/*
 * Reflecting bullet that applies an extra effect after its normal damage.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 死神子弹
/// </summary>
public class SiShengBullet : ReflectBullet
{
    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        HarmInof hurt = stats.FinalDamageCalculation(TargetMonster);
        // Nothing more happens when CutDownHP returns zero or less.
        if (TargetMonster.CutDownHP(hurt.atk, hurt) <= 0)
        {
            return;
        }

        // A normal monster is killed outright with chance skill[0]; for example, 0.1 kills on
        // about one hit in ten. Other types take extra damage of hurt.atk times skill[1], so 200
        // with 0.5 adds 100.
        if (TargetMonster.Type == EMonsterType.Normal)
        {
            var bai = Random.Range(0f, 1f);
            if (bai <= stats.skill[0])
            {
                TargetMonster.CutDownHP(TargetMonster.HP,hurt);
            }
        }
        else
        {
            float finalatk = hurt.atk * stats.skill[1];
            TargetMonster.CutDownHP((int)finalatk,hurt);
        }
    }
}
