/*
 * Switches the bullet type to HeDanBullet and leaves the other bullet settings as they were passed
 * in.
 */
using UnityEngine;

public class HeDanDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        bulletType = typeof(HeDanBullet);
    }
}
