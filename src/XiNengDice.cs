/*
 * Dice unit that keeps the base bullet setup, then overrides its fly and hit paths; its buff is a
 * single-exclusion XiNengBuff.
 */
using UnityEngine;


public class XiNengDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster,
        ref System.Type bulletType, ref string bulletPath)
    {
        // Base runs first so that the two paths set after it take effect.
        base.BulletInit(ref flyPath, ref hitPath, ref selectMonster, ref bulletType, ref bulletPath);
        flyPath = "吸能";
        hitPath = "吸能";
    }

    protected override BuffMonsterBase CreateBuff()
    {
        return new XiNengBuff(EBuffExclusionType.single, this);
    }
}
