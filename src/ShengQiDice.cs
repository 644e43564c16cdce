/*
 * Gives each neighbour a Crit buff of skill[0] × (1 + GetGunValue(0)), with single exclusion and
 * an effect. It removes the buff by value type and this dice as the source when the neighbour
 * leaves. Each added buff is also appended to valueBuffInfos, which the removal path does not
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShengQiDice : DiceUnitBase
{
    List<ValueBuffInfo> valueBuffInfos = new List<ValueBuffInfo>();
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ZeroReflectBullet);
    }

    protected override void AddRoundBuff(DiceUnitBase neighbour)
    {
        base.AddRoundBuff(neighbour);
        var buffinfo = new ValueBuffInfo(EValueType.Crit
                    , GetSkillValue()
                    , -1
                    , this, EBuffExclusionType.single, "骰子/Buff效果/圣骑Buff");
        neighbour.Property.ValueBuff.AddValueBuff(buffinfo);
        valueBuffInfos.Add(buffinfo);
    }
    protected override void RemoveRoundBuff(DiceUnitBase neighbour)
    {
        base.RemoveRoundBuff(neighbour);
        neighbour.Property.ValueBuff.RemoveDiceBuff(EValueType.Crit, this);
    }

    private float GetSkillValue()
    {
        // For example, skill[0] 0.1 with a gun value of 0.5 gives 0.15.
        return Property.skill[0] * (1 + Property.GetGunValue(0));
    }
}
