/*
 * Dice unit that fires ZeroReflectBullet and handles merges of units with different IDs itself.
 * When two such units of equal grade below 7 are merged, both are destroyed and a unit one grade
 * higher is created with the ID and slot of the unit that is not this one.
 */
using UnityEngine;

/// <summary>
/// 吸噬 升级
/// 两个吸噬合并为一个更高等级的吸噬
/// </summary>
public class XiShouDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster,
        ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ZeroReflectBullet);
    }

    protected override bool MergeBeforeEffect(DiceUnitBase press, DiceUnitBase other, out bool isContinueMergeBefore)
    {
        if (IsCanMerge(press, other))
        {
            // Same-ID pairs are not handled here: the method returns true and clears
            // isContinueMergeBefore.
            if (press.ID == other.ID)
            {
                isContinueMergeBefore = false;
                return true;
            }

            press.DestroySelf();
            other.DestroySelf();

            // Example: this unit at grade 3 pressed onto another ID at grade 3 removes both and
            // creates a grade 4 unit of the other ID at the other's slot.
            if (press == this)
                other.PlayerCTRL.CreateTargetPosgradeDiceUnit(other.Property.grade + 1, other.DiceUnitPos, other.ID);
            else
                press.PlayerCTRL.CreateTargetPosgradeDiceUnit(press.Property.grade + 1, press.DiceUnitPos, press.ID);
        }


        isContinueMergeBefore = false;
        return false;
    }

    public override bool IsCanMerge(DiceUnitBase press, DiceUnitBase other)
    {
        var press_property = press.Property;
        var other_property = other.Property;

        // Only grades are compared, not IDs; grade 7 and above never merges.
        if (press_property.grade < 7 &&
            press_property.grade == other_property.grade)
        {
            return true;
        }


        return false;
    }
}
