/*
 * A timed buff that waits skill[1] seconds and then gives the dice's player SP. BuffExecute
 * finishes the buff, so it pays out once even though it uses a loop timer.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 吸能骰子BUFF
/// </summary>
public class XiNengBuff : TimeBuffMonsterBase
{
    public XiNengBuff(EBuffExclusionType buffType, DiceUnitBase dice) : base(buffType, dice)
    {
    }
    public override void Start(MonsterBase monsterBase)
    {
        base.Start(monsterBase);
        SetBuffMod("子弹/生成物/吸能Buff");
    }
    protected override void SetTimeTool(out TimeTool.LoopType loopType, out float loopTime, ref int loopNum)
    {
        var skill = dice.Property.skill;
        loopType = TimeTool.LoopType.Loop;
        loopTime = skill[1];
    }
    protected override void BuffExecute()
    {
        var skill = dice.Property.skill;
        // SP is skill[0] plus gun value 0, truncated; for example, 3 + 0.8 gives 3.
        dice.PlayerCTRL.AddSp((int)(skill[0] + dice.Property.GetGunValue(0)));
        FinishBuff();
    }
}
