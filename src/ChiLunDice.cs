/// <summary>
/// Gear dice that raises its own attack for each adjacent dice with the same ID. The base Update
/// calls AddRoundBuff and RemoveRoundBuff, which adjust diceNum. OnUpdate runs at the start of the
/// next Update, sees that diceNum changed, and updates one reused ATK buff.
/// </summary>
public class ChiLunDice : DiceUnitBase
{
    ValueBuffInfo buff;
    /// <summary>
    /// Number of current neighbours that share this dice's ID.
    /// </summary>
    int diceNum;
    int oldDiceNum;
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        flyPath = "齿轮";
        hitPath = "齿轮";
    }

    protected override void OnUpdate()
    {
        if(oldDiceNum != diceNum) {
            oldDiceNum = diceNum;
            ChangeBuff();
        }
    }

    private void ChangeBuff()
    {
        // At zero the buff is removed but the object is kept, so a later neighbour re-adds the
        // same instance.
        if(diceNum == 0 && buff != null) {
            Property.ValueBuff.RemoveValueBuff(buff);
            
        }else if(diceNum > 0) {
            if(buff == null) {
                buff = new ValueBuffInfo(EValueType.ATK, Property.BasicsATK * diceNum * Property.skill[0], -1, this, EBuffExclusionType.single, "骰子/Buff效果/齿轮buff", null);
            }
            if (!Property.ValueBuff.IsHaveBuff(buff)) {
                Property.ValueBuff.AddValueBuff(buff);
            }
            // The value is recomputed on every change: BasicsATK 100, two neighbours and skill[0]
            // 0.1 give 20.
            buff.changeValue = Property.BasicsATK * diceNum * Property.skill[0];
        }
    }

    protected override void AddRoundBuff(DiceUnitBase neighbour)
    {
        base.AddRoundBuff(neighbour);
        if(neighbour.ID == ID) {
            diceNum++;
        }
    }

    protected override void RemoveRoundBuff(DiceUnitBase neighbour)
    {
        base.RemoveRoundBuff(neighbour);
        if (neighbour.ID == ID){
            diceNum--;
        }
    }
}
