/*
 * Fires SiShengBullet with its own fly and hit resource names. The target selector and bullet path
 * stay as they were passed in.
 */
using UnityEngine;

public class SiShengDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        bulletType = typeof(SiShengBullet);
        flyName = "死神";
        hitName = "死神";

    }
}
