/*
 * Fires ZeroReflectBullet and merges only with dice of equal grade and a different ID. The merge
 * destroys this dice and creates a dice with the other's ID, at the same grade, at this dice's
 * DiceUnitPos.
 */
using UnityEngine;

public class MoXingDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ZeroReflectBullet);
    }
    public override bool IsCanMerge(DiceUnitBase press, DiceUnitBase other)
    {
        if (press.Property.grade == other.Property.grade && press.ID != other.ID)
        {
            return true;
        }
        return false;
    }

    protected override bool MergeBeforeEffect(DiceUnitBase self, DiceUnitBase other, out bool isContinueMergeBefore)
    {
        // Returning false, with isContinueMergeBefore false, ends the merge after the replacement
        // is created.
        isContinueMergeBefore = false;
        self.DestroySelf();
        self.PlayerCTRL.CreateTargetPosgradeDiceUnit(self.Property.grade, self.DiceUnitPos,other.ID);
        return false;
    }
}
