/*
 * Switches the bullet type to ScopeBullet and keeps every other bullet setting as it was passed
 * in.
 */
using UnityEngine;

public class JuShiDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        bulletType = typeof(ScopeBullet);
    }
}
