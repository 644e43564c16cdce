/*
 * Fires JiGuangBullet from its own bullet path. Init registers an attack value buff on the dice
 * with duration -1 and single exclusion.
 */
using UnityEngine;

public class JiGuangDice : DiceUnitBase
{
    /// <summary>
    /// ATKNum is never read, and buffInfo stays registered with a value of 0.
    /// </summary>
    private int ATKNum = 0;
    ValueBuffInfo buffInfo;

    public override void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        base.Init(player, diceUnitPos, spGrade, grade);
        buffInfo = new ValueBuffInfo(EValueType.ATK
            , 0
            , -1
            , this
            , EBuffExclusionType.single);
        Property.ValueBuff.AddValueBuff(buffInfo);
    }
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        // This override does not call the base, so only bulletType and bulletPath are set here.
        // The other parameters stay as they were passed in.
        bulletType = typeof(JiGuangBullet);
        bulletPath = "子弹/激光子弹";
    }
}
