/*
 * Counts merges in a static counter shared by all instances and shows it as blue text on each
 * dice. On each merge it takes part in, it sets its own attack buff to mergeNum × skill[0]. The
 * counter and the EndGame subscription are static, so End resets the count for every instance at
 * once.
 */
using UnityEngine;

public class OuLaDice : DiceUnitBase
{
    public static int mergeNum = 0;
    public static bool IsSet = false;
    ValueBuffInfo buffInfo;
    TextMesh number;
    public override void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        number = Instantiate(Resources.Load<TextMesh>("骰子/Buff效果/数字"));
        number.color = Color.blue;
        number.text = mergeNum.ToString();
        number.transform.SetParent(this.transform, false);
        number.transform.localPosition = Vector3.zero;
        base.Init(player, diceUnitPos, spGrade, grade);
        buffInfo = new ValueBuffInfo(EValueType.ATK
            , 0
            , -1
            , this
            , EBuffExclusionType.single);
        Property.ValueBuff.AddValueBuff(buffInfo);
    }
    protected override void OnUpdate()
    {
        // The text is refreshed every frame, so dice that did not merge still show the shared
        // count.
        number.text = mergeNum.ToString();
    }
    protected override bool MergeBeforeEffect(DiceUnitBase self, DiceUnitBase other, out bool isContinueMergeBefore)
    {
        // The counter rises before the merge, and returning true with continuation lets the normal
        // merge go on. For example, the third merge overall makes mergeNum 3.
        mergeNum++;
        isContinueMergeBefore = true;
        return true;
    }
    public override void MergeEffect(DiceUnitBase press, DiceUnitBase other)
    {
        base.MergeEffect(press, other);
        number.text = mergeNum.ToString();
        Transform sp = Instantiate(Resources.Load<Transform>("骰子/SP升级"));
        sp.SetParent(this.transform, false);
        sp.localPosition = Vector3.zero;
        Destroy(sp.gameObject, 2);

        // For example, 4 merges with skill[0] 5 give +20. The value is set only here, so instances
        // that did not merge keep their older value.
        buffInfo.changeValue = mergeNum * Property.skill[0];
        // The static flag makes sure only one reset listener is registered on EndGame across
        // all instances.
        if (!IsSet)
        {
            IsSet = true;
            EventCenter.AddListener(EventType.EndGame, End);
        }
    }


    /// <summary>
    /// Removing the listener and clearing IsSet lets the first merge of the next game register it
    /// again.
    /// </summary>
    public static void End()
    {
        mergeNum = 0;
        EventCenter.RemoveListener(EventType.EndGame, End);
        IsSet = false;
    }
}
