/*
 * Fires ShenShengBullet with its own fly and hit resource names. The target selector and bullet
 * path stay as they were passed in.
 */
using UnityEngine;

public class ShenShengDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        bulletType = typeof(ShenShengBullet);
        flyName = "神圣";
        hitName = "神圣";
    }
}
