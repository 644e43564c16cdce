/// <summary>
/// Dice that takes its bullet from its own prefab path and adds DiCiBullet to it.
/// </summary>
public class DiCiDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletPath = "子弹/地刺";
        bulletType = typeof(DiCiBullet);
    }
}
