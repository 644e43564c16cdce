/*
 * With chance skill[0], roots a monster for skill[1] seconds and shows a prefab. It roots the
 * monster by adding a coexisting speed value buff equal to minus its base speed. A delay timer
 * then ends the buff. If the roll fails, the buff finishes at once.
 */
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// 禁锢
/// </summary>
public class JingGuBuff : BuffMonsterBase
{
	public JingGuBuff(EBuffExclusionType buffType, DiceUnitBase dice) : base(buffType, dice)
	{
	}

	private TimeTool timeTool = null;

	public override void Start(MonsterBase monsterBase)
	{
		base.Start(monsterBase);
		var skill = dice.Property.skill;
		// For example, skill[0] = 0.3 applies the root on roughly 30% of starts.
		if (UnityEngine.Random.Range(0f, 1f) < skill[0])
		{
			var valueBuffInfo = new ValueBuffInfo(EValueType.Speed,-monsterBase.baseSpeed, skill[1], this, EBuffExclusionType.coexist);
			monsterBase.ValueBuff.AddValueBuff(valueBuffInfo);
			buffObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("子弹/生成物/禁锢Buff"));

			buffObject.transform.SetParent(monsterBase.transform, false);
			buffObject.transform.localPosition = Vector3.zero;

			timeTool = TimeTool.Delay(skill[1]).AddAction(FinishBuff);
		}
		else
		{
			FinishBuff();
		}
	}

	public override void Update()
	{
		base.Update();
		// Advances the delay timer each frame so that FinishBuff runs after skill[1] seconds.
		timeTool.Update();
	}
}
