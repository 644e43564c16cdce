/*
 * Turns game-wide kill points into layers of attack. A static KillMonster handler adds points per
 * kill and trades XuYao points for one layer in Ceng. Each dice of this type notices the new layer
 * count in OnUpdate, sets its attack buff to Ceng × skill[0] and plays an effect. The counters are
 * static and shared. Only the first Init subscribes the kill and EndGame handlers, and End resets
 * the counters.
 */
using UnityEngine;
public class SaDanDice : DiceUnitBase
{
    static int mNum = 0;
    static bool IsSet = false;
    static int XuYao = 10;
    static int Ceng = 0;
    /// <summary>
    /// This snapshot is taken when the instance is created. OnUpdate compares against it to detect
    /// layers gained later.
    /// </summary>
    int oldCeng = Ceng;
    ValueBuffInfo buffInfo;
    TextMesh number;
    protected override void BulletInit(ref string flyPath, ref string hitPath
        , ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        flyPath = "撒旦";
        hitPath = "撒旦";
    }

    public override void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        number = Instantiate(Resources.Load<TextMesh>("骰子/Buff效果/数字"));
        number.color = Color.blue;
        number.text = "0";
        number.transform.SetParent(this.transform, false);
        number.transform.localPosition = Vector3.zero;

        base.Init(player, diceUnitPos, spGrade, grade);

        // A new unit starts with the layers already earned this game, without replaying their effect.
        buffInfo = new ValueBuffInfo(EValueType.ATK
            , Ceng * Property.skill[0]
            , -1
            , this
            , EBuffExclusionType.single);
        Property.ValueBuff.AddValueBuff(buffInfo);
        if (!IsSet)
        {
            IsSet = true;
            EventCenter.AddListener<MonsterBase>(EventDefine.KillMonster, OnMonsterDie);
            EventCenter.AddListener(EventType.EndGame, End);
        }
    }
    /// <summary>
    /// End clears only the counters. IsSet stays true and the handlers stay subscribed for later
    /// games.
    /// </summary>
    public static void End()
    {
        mNum = 0;
        XuYao = 10;
        Ceng = 0;
    }
    static void OnMonsterDie(MonsterBase monster)
    {
        switch (monster.Type)
        {
            case EMonsterType.Monster:
                mNum += 1;
                break;
            case EMonsterType.Boss:
                mNum += 5;
                break;
            default:
                mNum += 3;
                break;
        }
        // Each kill adds at most one layer, and leftover points carry over. For example, with
        // XuYao 10 and mNum 9, a Boss kill makes 14, which leaves 4 and adds one layer.
        if (mNum >= XuYao)
        {
            mNum -= XuYao;
            Ceng++;
            // Every fifth layer raises the cost by 10: layers 1–5 cost 10 points each, layers 6–10
            // cost 20, and so on.
            if (Ceng % 5 == 0)
            {
                XuYao += 10;
            }
        }
    }
    protected override void OnUpdate()
    {
        number.text = Ceng.ToString();
        // Several layers gained between two frames produce one buff update and one effect.
        if (oldCeng != Ceng)
        {
            oldCeng = Ceng;
            buffInfo.changeValue = Ceng * Property.skill[0];
            PlayTeXiao();
        }
    }

    private void PlayTeXiao()
    {
        Transform sp = Instantiate(Resources.Load<Transform>("骰子/SP升级"));
        sp.SetParent(this.transform, false);
        sp.localPosition = Vector3.zero;
        Destroy(sp.gameObject, 2);
    }

}
