/*
 * Fires ShouLieBullet and calls CoverageSet on bullets whose attack count is a multiple of 5.
 */
using UnityEngine;

public class ShouLieDice : DiceUnitBase
{
    int ATKNum = 0;
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ShouLieBullet);
        flyName = "狩猎 小";
    }

    protected override BulletBase BulletSet(SpriteRenderer muzzle, Vector3 dir)
    {
        var temp = (ShouLieBullet)base.BulletSet(muzzle, dir);
        // StartATK raises ATKNum before the base call, so the count seen here starts at 1, and the
        // 5th, 10th, … attacks qualify.
        if (ATKNum % 5 == 0)
        {
            temp.CoverageSet();
        }
        return temp;
    }

    protected override void StartATK()
    {
        ATKNum++;
        base.StartATK();
    }
}
