/*
 * Pierce hit that grows with the target's buff count: 100 damage, 3 buffs and skill[0] 0.1 give
 * 130.
 */
using UnityEngine;

public class PoJiBullet : PierceBullet
{

    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        HarmInof atk = stats.FinalDamageCalculation(TargetMonster);
        atk.atk = atk.atk + (int) (atk.atk * TargetMonster.buffs.Count * stats.skill[0]);
        TargetMonster.CutDownHP(atk.atk, atk);
    }

}
