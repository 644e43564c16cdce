/*
 * Dice unit that sets only its bullet flight path, without calling base, leaving the other bullet
 * settings as passed in; its buff is a single-exclusion WenYiBuff.
 */
using UnityEngine;

public class WenYiDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster,
        ref System.Type bulletType, ref string bulletPath)
    {
        flyPath = "瘟疫";
    }

    protected override BuffMonsterBase CreateBuff()
    {
        return new WenYiBuff(EBuffExclusionType.single, this);
    }
}
