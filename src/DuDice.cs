/// <summary>
/// Poison dice: it changes both effect names and hands its bullets a factory that makes a
/// single-exclusion DuBulletBuff owned by this dice.
/// </summary>
public class DuDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        base.BulletInit(ref flyPath, ref hitPath, ref selectMonster, ref bulletType, ref bulletPath);
        flyPath = "毒";
        hitPath = "毒";
    }
    protected override BuffMonsterBase CreateBuff()
    {
        return new DuBulletBuff(EBuffExclusionType.single, this);
    }
   
}
