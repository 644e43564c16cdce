/*
 * Gives each neighbour a Kill value buff of skill[0] × (1 + GetGunValue(0)), with replace
 * exclusion and an effect resource.
 */
using UnityEngine;

public class EMoDice : DiceUnitBase
{
    protected override void AddRoundBuff(DiceUnitBase neighbour)
    {
        base.AddRoundBuff(neighbour);
        var buffinfo = new ValueBuffInfo(EValueType.Kill
                    , Property.skill[0] * (1 + Property.GetGunValue(0))
                    , -1
                    , this, EBuffExclusionType.replace, "骰子/Buff效果/恶魔buff");
        neighbour.Property.ValueBuff.AddValueBuff(buffinfo);
    }
    protected override void RemoveRoundBuff(DiceUnitBase neighbour)
    {
        base.RemoveRoundBuff(neighbour);
        // Removal goes by value type and this dice as the source, so no reference to the added
        // buff has to be kept.
        neighbour.Property.ValueBuff.RemoveDiceBuff(EValueType.Kill, this);
    }
}
