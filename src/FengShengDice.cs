/*
 * Runs a loop that waits skill[1] seconds, sets an attack-speed buff of minus half BasicsATKSpeed
 * and shows an effect for skill[0] seconds, then clears both and repeats. Init registers the buff
 * at 0 once, and the loop only changes its value. StopDiceBuff stops the loop, zeroes the buff and
 * hides the effect.
 */
using System.Collections;
using UnityEngine;

public class FengShengDice : DiceUnitBase
{
    private Coroutine buff;
    ValueBuffInfo buffInfo;
    GameObject obj;
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        flyName = "风神";
    }
    public override void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        base.Init(player, diceUnitPos, spGrade, grade);
        buffInfo = new ValueBuffInfo(EValueType.ATKSpeed
            , 0
            , -1
            , this
            , EBuffExclusionType.single);
        Property.ValueBuff.AddValueBuff(buffInfo);
    }
    public override void StartDiceBuff()
    {
        buff = StartCoroutine(Buff());
    }

    /// <summary>
    /// Expects StartDiceBuff to have run first, because buff and obj are set only on that path.
    /// </summary>
    public override void StopDiceBuff()
    {
        StopCoroutine(buff);
        buffInfo.changeValue = 0;
        obj.SetActive(false);
    }

    private IEnumerator Buff()
    {
        // The effect object is created on the first start, then toggled on and off and reused by
        // later starts.
        if (!obj)
        {
            obj = Instantiate(Resources.Load<GameObject>("骰子/Buff效果/风神buff"));
            obj.transform.SetParent(this.transform,false);
            // The effect sits at local z = -1 relative to the dice.
            obj.transform.localPosition = -Vector3.forward;
        }
        obj.SetActive(false);
        while (true)
        {         
            yield return new WaitForSeconds(Property.skill[1]);
            // For example, BasicsATKSpeed 1.0 gives a change of -0.5 while the effect is shown.
            buffInfo.changeValue = -Property.BasicsATKSpeed * 0.5f;
            obj.SetActive(true);
            yield return new WaitForSeconds(Property.skill[0]);
            buffInfo.changeValue = 0;
            obj.SetActive(false);
        }
    }
}
