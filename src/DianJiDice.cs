/// <summary>
/// Dice that fires DianJiBullet with its own flight effect; the hit effect stays at the default.
/// </summary>
public class DianJiDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(DianJiBullet);
        flyName = "电击";
    }

}
