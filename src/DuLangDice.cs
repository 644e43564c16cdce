/*
 * Gives this dice extra attack and attack speed while none of the dice returned by
 * PlayerCTRL.GetRoundDice for it shares its ID, and shows an effect object while that holds.
 * BulletInit builds the effect hidden. The start and stop hooks subscribe and unsubscribe
 * OnDiceChange, which sets both buff values and the effect's visibility on each event.
 * StopDiceBuff also takes both buffs off this dice's ValueBuff list.
 */
using UnityEngine;

/// <summary>
/// 独狼：只有一个的情况下获得额外 攻击和攻速加成
/// </summary>
public class DuLangDice : DiceUnitBase
{
    private ValueBuffInfo atkBuff;
    private ValueBuffInfo speedBuff;
    private GameObject buffMod;
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        base.BulletInit(ref flyPath, ref hitPath, ref selectMonster, ref bulletType, ref bulletPath);
        flyPath = "独狼";

        // The effect is parented without keeping its world position, centred on the dice, hidden,
        // and moved to the first child slot.
        buffMod = GameObject.Instantiate(Resources.Load<GameObject>("骰子/Buff效果/独狼Buff"));
        buffMod.transform.SetParent(transform, false);
        buffMod.transform.localPosition = Vector3.zero;
        buffMod.SetActive(false);
        buffMod.transform.SetSiblingIndex(0);
    }
    /// <summary>
    /// Listens to DiceInit and DiceDestroy with the same handler, so the lone check reruns whenever
    /// either event fires.
    /// </summary>
    public override void StartDiceBuff()
    {
        base.StartDiceBuff();
        EventCenter.AddListener<DiceUnitBase>(EventType.DiceInit, OnDiceChange);
        EventCenter.AddListener<DiceUnitBase>(EventType.DiceDestroy, OnDiceChange);
    }
    public override void StopDiceBuff()
    {
        base.StopDiceBuff();
        EventCenter.RemoveListener<DiceUnitBase>(EventType.DiceInit, OnDiceChange);
        EventCenter.RemoveListener<DiceUnitBase>(EventType.DiceDestroy, OnDiceChange);
        // The null checks cover a stop that comes before any DiceInit or DiceDestroy event has
        // created the buffs.
        if (atkBuff != null)
        {
            Property.ValueBuff.RemoveValueBuff(atkBuff);
        }
        if (speedBuff != null)
        {
            Property.ValueBuff.RemoveValueBuff(speedBuff);
        }
    }
    private void OnDiceChange(DiceUnitBase diceUnitBase)
    {
        // Both buffs are created on the first event, at 0 with duration -1 and single exclusion,
        // and are reused after that.
        if (atkBuff == null)
        {
            atkBuff = new ValueBuffInfo(EValueType.ATK
               , 0
               , -1
               , this
               , EBuffExclusionType.single);
        }
        if (speedBuff == null)
        {
            speedBuff = new ValueBuffInfo(EValueType.ATKSpeed
               , 0
               , -1
               , this
               , EBuffExclusionType.single);
        }
        if (IsOne())
        {
            buffMod.SetActive(true);
            // For example, BasicsATK 100 with skill[1] 0.5 adds 50, and BasicsATKSpeed 1 with
            // skill[0] 0.2 changes attack speed by -0.2.
            atkBuff.changeValue = Property.BasicsATK * Property.skill[1];
            speedBuff.changeValue = -Property.BasicsATKSpeed * Property.skill[0];
        }
        else
        {
            buffMod.SetActive(false);
            // The buffs are set to zero rather than removed, so they stay registered and the
            // checks below add each one only once.
            atkBuff.changeValue = 0;
            speedBuff.changeValue = 0;
        }

        // Adding only when the buff is absent keeps a single copy of each buff, however many
        // events fire.
        if (!Property.ValueBuff.IsHaveBuff(atkBuff))
        {
            Property.ValueBuff.AddValueBuff(atkBuff);
        }
        if (!Property.ValueBuff.IsHaveBuff(speedBuff))
        {
            Property.ValueBuff.AddValueBuff(speedBuff);
        }
    }

    /// <summary>
    /// Returns false at the first returned dice with this ID. An empty result returns true.
    /// </summary>
    private bool IsOne()
    {
        foreach (var v in PlayerCTRL.GetRoundDice(this))
        {
            if (v.ID == ID)
            {
                return false;
            }
        }
        return true;
    }
}
