/*
 * Makes this dice unit fire BaoDanBullet, changing only the bullet type that BulletInit reports.
 */
using UnityEngine;

public class BaoDanDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,
        ref string bulletPath)
    {
        bulletType = typeof(BaoDanBullet);
    }
}
