using UnityEngine;

/// <summary>
/// Fires PoJi bullets with the matching visuals.
/// </summary>
public class PoJiDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        bulletType = typeof(PoJiBullet);
        flyName = "破击";
        hitName = "破击";
    }
}
