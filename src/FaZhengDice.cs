/*
 * Raises its own attack by BasicsATK × attack count × skill[0] with each attack. After more than
 * surplusNum attacks it stops attacking for skill[1] seconds and counts again from zero.
 */
using UnityEngine;
public class FaZhengDice : DiceUnitBase
{
    int surplusNum = 30;
    int ATKNum = 0;
    bool canATK = true;
    ValueBuffInfo valueBuff;

    public override void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        base.Init(player, diceUnitPos, spGrade, grade);
        valueBuff = new ValueBuffInfo(EValueType.ATK
            , 0
            , -1
            , this
            , EBuffExclusionType.single);
        Property.ValueBuff.AddValueBuff(valueBuff);
    }

    protected override void BulletInit(ref string flyPath, ref string hitPath
        , ref ISelectMonster selectMonster
        , ref System.Type bulletType, ref string bulletPath)
    {
        flyPath = "法阵";
    }

    protected override void StartATK()
    {
        if (canATK)
        {
            base.StartATK();
            ATKNum++;
            // With surplusNum 30 the pause starts on the 31st attack. ATKNum is reset before the
            // buff update below, so the bonus falls to 0 during the pause.
            if (ATKNum > surplusNum)
            {
                ATKNum = 0;
                canATK = false;
                // Invoke calls SetCan by name after skill[1] seconds, which turns attacks back on.
                Invoke("SetCan", Property.skill[1]);
            }
            valueBuff.changeValue = Property.BasicsATK * ATKNum * Property.skill[0];
        }
    }


    void SetCan()
    {
        canATK = true;
    }

}
