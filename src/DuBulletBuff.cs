/*
 * A timed monster buff that attaches a prefab to the monster on start and then lowers the
 * monster's HP on every one-second loop tick.
 */
using DG.Tweening;
using System;
using UnityEngine;
/// <summary>
/// 毒骰子BUFF
/// </summary>
public class DuBulletBuff : TimeBuffMonsterBase
{
    public DuBulletBuff(EBuffExclusionType buffType, DiceUnitBase dice) : base(buffType, dice)
    {
    }
 
    public override void Start(MonsterBase monsterBase)
	{
        base.Start(monsterBase);
        buffObject = UnityEngine.Object.Instantiate(Resources.Load<Transform>("子弹/生成物/毒骰子buff")).gameObject;
        buffObject.transform.SetParent(monsterBase.transform, false);
        buffObject.transform.localPosition = Vector3.zero;
    }

    protected override void BuffExecute()
    {
        // Damage is skill[0] scaled by one plus gun value 0; for example, skill[0] = 10 and gun
        // value 0.5 give 15, which the int cast below truncates.
        float damage = dice.Property.skill[0] * (1 + dice.Property.GetGunValue(0));
        monsterBase.CutDownHP((int)damage, null);
    }

    protected override void SetTimeTool(out TimeTool.LoopType loopType, out float loopTime, ref int loopNum)
    {
        loopType = TimeTool.LoopType.Loop;
        // loopNum is passed by ref and left unchanged here.
        loopTime = 1;
    }
}
