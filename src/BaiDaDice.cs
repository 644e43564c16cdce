/// <summary>
/// Dice that fires ZeroReflectBullet and can merge with a dice of any kind at its own grade.
/// </summary>
public class BaiDaDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ZeroReflectBullet);
    }

    public override bool IsCanMerge(DiceUnitBase press, DiceUnitBase other)
    {
        DiceAttribute pA = press.Property;
        DiceAttribute oA = other.Property;

        // There is no ID check, unlike the base rule, and grade 7 still never merges.
        if (pA.grade < 7 && pA.grade == oA.grade)
        {
            return true;
        }
        return false;
    }

    protected override bool MergeBeforeEffect(DiceUnitBase self, DiceUnitBase other, out bool isContinueMergeBefore)
    {
        // When this dice is dragged, false makes Mergeing skip the target's hook.
        isContinueMergeBefore = false;
        return true;
    }
}
