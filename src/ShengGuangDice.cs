/*
 * While the player's total count of dice with this ID is 1, 4 or 9, this dice gets an attack bonus
 * of skill[0] truncated to an int, a visible effect, and a flag that BulletSet copies to each
 * ShengGungBullet as IsFanWei. Init adds the hidden effect and a second overlay that is always
 * shown. The start and stop hooks subscribe and unsubscribe OnDiceChange on dice creation and
 * destruction, and OnDiceChange recounts the dice and applies or removes the bonus.
 */
using UnityEngine;

public class ShengGuangDice : DiceUnitBase
{
    ValueBuffInfo atkBuff;
    GameObject buffMod;
    bool IsSG = false;

    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        bulletType = typeof(ShengGungBullet);
        flyName = "圣光";
        hitName = "圣光";
    }
    public override void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        // Both overlays are created before base.Init and each is moved to sibling index 0, so the
        // overlay added second ends up first.
        buffMod = Instantiate(Resources.Load<GameObject>("骰子/Buff效果/圣光Buff"));
        buffMod.SetActive(false);
        buffMod.transform.SetParent(this.transform, false);
        buffMod.transform.localPosition = Vector3.zero;
        buffMod.transform.SetSiblingIndex(0);
        GameObject heibai = Instantiate(Resources.Load<GameObject>("骰子/Buff效果/圣光黑白"));
        heibai.SetActive(true);
        heibai.transform.SetParent(this.transform, false);
        heibai.transform.localPosition = Vector3.zero;
        heibai.transform.SetSiblingIndex(0);

        base.Init(player, diceUnitPos, spGrade, grade);
    }
    protected override BulletBase BulletSet(SpriteRenderer muzzle, Vector3 dir)
    {
        BulletBase temp = base.BulletSet(muzzle, dir);
        (temp as ShengGungBullet).IsFanWei = IsSG;
        return temp;
    }

    public override void StartDiceBuff()
    {
        base.StartDiceBuff();
        EventCenter.AddListener<DiceUnitBase>(EventType.DiceInit, OnDiceChange);
        EventCenter.AddListener<DiceUnitBase>(EventType.DiceDestroy, OnDiceChange);
    }

    private void OnDiceChange(DiceUnitBase dice)
    {
        // Uses Unity's destroyed-object check to return early if the handler runs after this
        // component is gone.
        if (!this)
        {
            return;
        }
        if (atkBuff == null)
        {
            // skill[0] is truncated, so 12.7 becomes 12. The buff is built once and reused.
            atkBuff = new ValueBuffInfo(EValueType.ATK
               , (int)Property.skill[0]
               , -1
               , this
               , EBuffExclusionType.single);
        }
        int num = 0;
        // Counts across all of the player's dice, not only the neighbours.
        foreach (var v in PlayerCTRL.AllDiceUnit)
        {
            if (v.ID == ID)
            {
                num++;
            }
        }
        // Counts of 1, 4 and 9 enable the bonus. Any other count, such as 2 or 5, clears the flag,
        // hides the effect and removes the buff.
        switch (num)
        {
            case 1:
                break;
            case 4:
                break;
            case 9:
                break;
            default:
                IsSG = false;
                buffMod.SetActive(false);
                Property.ValueBuff.RemoveValueBuff(atkBuff);
                return;
        }
        IsSG = true;
        buffMod.SetActive(true);
        Property.ValueBuff.AddValueBuff(atkBuff);
    } 

    public override void StopDiceBuff()
    {
        base.StopDiceBuff();
        EventCenter.RemoveListener<DiceUnitBase>(EventType.DiceInit, OnDiceChange);
        EventCenter.RemoveListener<DiceUnitBase>(EventType.DiceDestroy, OnDiceChange);
    }
}
