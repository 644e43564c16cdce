/*
 * Shows a prefab on the monster while it lives. When the monster dies, the buff ends itself and
 * spawns a gas object at the death spot, started with the same dice.
 */
using UnityEngine;
/// <summary>
/// 瘟疫骰子BUFF
/// </summary>
public class WenYiBuff : BuffMonsterBase
{
    public WenYiBuff(EBuffExclusionType buffType, DiceUnitBase dice) : base(buffType, dice)
    {
    }
    public override void Start(MonsterBase monsterBase)
    {
        base.Start(monsterBase);
        buffObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("子弹/生成物/瘟疫buff"));
        buffObject.transform.SetParent(monsterBase.transform, false);
        // Sets the world position after parenting, which places the prefab on the monster's
        // origin.
        buffObject.transform.position = monsterBase.transform.position;
    }
    public override void DieStopBuff()
	{
        base.End();
        var du = UnityEngine.Object.Instantiate(Resources.Load<WenYiDuQi>("子弹/生成物/瘟疫-毒气"));
        du.StartBuff(dice);
        // The gas is parented to the fight scene object, not the monster, so it stays after the
        // monster is gone.
        du.transform.SetParent(FightMng.Instance.SceneObject, false);
        du.transform.position = monsterBase.transform.position;
    }
}
