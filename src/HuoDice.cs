/*
 * Fires ScopeBullet with its own fly and hit resource names, and sets scope to 1 on each bullet
 * after the base setup.
 */
using UnityEngine;

public class HuoDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        bulletType = typeof(ScopeBullet);
        hitName = "火";
        flyName = "火";
    }

    protected override BulletBase BulletSet(SpriteRenderer muzzle, Vector3 dir)
    {
        // The cast expects base.BulletSet to build the ScopeBullet type chosen in BulletInit.
        ScopeBullet bullet = base.BulletSet(muzzle, dir) as ScopeBullet;
        bullet.scope = 1;
        return bullet;
    }
}
