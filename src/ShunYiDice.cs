/*
 * ShunYiDice fires ShunYiBullet. The bullet damages its target with the usual damage calculation
 * and, with probability skill[0], sets the target's PathProgress back to 0.
 */
using UnityEngine;

public class ShunYiBullet : ZeroReflectBullet {

    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {

        HarmInof harmInof = stats.FinalDamageCalculation(TargetMonster);

        // The reset is tried only when CutDownHP returns more than 0.
        if (TargetMonster.CutDownHP(harmInof.atk, harmInof) > 0)
        {
            // For example, skill[0] 0.2 gives about a 20% chance, and a value of 1 or more always
            // resets.
            if (Random.Range(0, 1f) <= stats.skill[0])
            {
                TargetMonster.PathProgress = 0;
            }
        }
    }
}
public class ShunYiDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ShunYiBullet);
        flyName = "传送";
        hitName = "传送";
    }


}
