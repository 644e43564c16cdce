using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 宝箱管理器
/// </summary>
public class TreasureBoxMng
{
    private static Dictionary<int, TreasureBox> TreasureBoxs;
    public static TreasureBox[] treasureBoxs;
    /// <summary>
    /// Order matters: GetRandomBox reads treasureBoxs[0..3] by position, so the table needs at
    /// least four rows in that order. A duplicate id makes Add throw in this static constructor.
    /// </summary>
    static TreasureBoxMng()
    {
        TreasureBoxs = new Dictionary<int, TreasureBox>();
        treasureBoxs = TabularDataMng.GetTreasureBox();
        foreach (var item in treasureBoxs)
        {
            TreasureBoxs.Add(item.id, item);
        }
    }

    /// <summary>
    /// 随机获得一个宝箱
    /// </summary>
    public static int GetRandomBox(int index)
    {
        // index picks a column of rop_probability, a "|" list of percentages per box. Only box 0's
        // length is checked.
        if (index >= treasureBoxs[0].rop_probability.GetParameterToInt().Length){
            Debug.LogError("数组越界");
            return treasureBoxs[0].id;
        }
        // Cumulative ranges over 0 to 99. With percentages 50|30|15, a roll of 0 to 49 gives box 0,
        // 50 to 79 box 1, 80 to 94 box 2, and anything above that box 3.
        int ran = UnityEngine.Random.Range(0, 100);
        if (ran < treasureBoxs[0].rop_probability.GetParameterToInt()[index]){
            return treasureBoxs[0].id;
        }else if (ran < treasureBoxs[0].rop_probability.GetParameterToInt()[index] 
            + treasureBoxs[1].rop_probability.GetParameterToInt()[index]){
            return treasureBoxs[1].id;
        }else if (ran < treasureBoxs[0].rop_probability.GetParameterToInt()[index] 
            + treasureBoxs[1].rop_probability.GetParameterToInt()[index] 
            + treasureBoxs[2].rop_probability.GetParameterToInt()[index])
        {
            return treasureBoxs[2].id;
        }
        return treasureBoxs[3].id;
    }

    public static TreasureBox GetTreasureBox(int id)
    {
        if (TreasureBoxs.ContainsKey(id)){
            return TreasureBoxs[id];
        }
        Debug.LogError("宝箱id不存在：" + id);
        return null;
    }

    //打开宝箱开
    public static BoxDebris OpenBox(int id)
    {
        // Indexer throws KeyNotFoundException for an unknown id, unlike GetTreasureBox.
        TreasureBox box = TreasureBoxs[id];
        BoxDebris boxDebris = new BoxDebris();
        boxDebris.gold_coin = box.gold_coin;
        int[] dia = box.diamonds.GetParameterToInt();
        // Min and max are both given: "10|20" yields 10 to 20, and "5|5" always yields 5.
        boxDebris.diamonds = UnityEngine.Random.Range(dia[0], dia[1] + 1);

       //普通卡牌随机
        int ordinaryNum =box.ordinary_fragment_number;
        float jilv = box.ordinary_debris_falling;
        int[] typeNums = box.ordinary_Drop_type.GetParameterToInt();
        int typeNum = UnityEngine.Random.Range(typeNums[0], typeNums[1] + 1);
        BoxDebris.Debris[] ordinary = RangeDice(ordinaryNum, jilv, typeNum, DiceInfoMng.ordinary);
        //稀有卡牌随机
        int rareNum = box.rare_fragment_number;
        jilv = box.rare_debris_falling;
        typeNums = box.rare_Drop_type.GetParameterToInt();
        typeNum = UnityEngine.Random.Range(typeNums[0], typeNums[1] + 1);
        BoxDebris.Debris[] rare = RangeDice(rareNum, jilv, typeNum, DiceInfoMng.rare);
        //史诗卡牌随机
        int epicNum = box.epic_fragment_number;
        jilv = box.epic_debris_falling;
        typeNums = box.epic_Drop_type.GetParameterToInt();
        typeNum = UnityEngine.Random.Range(typeNums[0], typeNums[1] + 1);
        BoxDebris.Debris[] epic = RangeDice(epicNum, jilv, typeNum, DiceInfoMng.epic);
        //传奇卡牌随机
        int[] legendNums = box.legend_fragment_number.GetParameterToInt();
        int legendNum = UnityEngine.Random.Range(legendNums[0], legendNums[1] + 1);
        jilv = box.legend_debris_falling;
        typeNums = box.legend_Drop_type.GetParameterToInt();
        typeNum = UnityEngine.Random.Range(typeNums[0], typeNums[1] + 1);
        BoxDebris.Debris[] legend = RangeDice(legendNum, jilv, typeNum, DiceInfoMng.legend);
        // Any rarity array may be null when it was skipped or failed its drop roll.
        boxDebris.ordinary = ordinary;
        boxDebris.rare_fragment = rare;
        boxDebris.epic_fragment = epic;
        boxDebris.legend_fragment = legend;
        return boxDebris;
    }

    /// <summary>
    /// num:卡牌数量  jilu：爆卡牌几率  typeNum:类型数量 dice:该品质的卡牌骰子
    /// </summary>
    private static BoxDebris.Debris[] RangeDice(int num, float jilu, int typeNum,List<DiceInfo> dice)
    {
        // A null result means no cards of this rarity: a zero count, chance or type number, or a
        // failed roll.
        if (num == 0 || jilu == 0 || typeNum == 0){
            return null;
        }
        // jilu is a percentage; the drop happens when the roll from 0 to 99 is below jilu, so a
        // value of 100 or more always drops.
        int ran = UnityEngine.Random.Range(0, 100);
        if (ran >= jilu){
            return null;
        }
        // Copying the list lets removals pick distinct cards without changing the shared list. The
        // list must hold at least typeNum cards, or the index goes out of range.
        List<DiceInfo> toDice = new List<DiceInfo>(dice);
        BoxDebris.Debris[] debrs = new BoxDebris.Debris[typeNum];
        // Each type starts with 1 card from Debris.num, and the remainder n is shared out. With
        // num 10 and typeNum 3, n is 7; the last type takes whatever is left, so the total is
        // always num.
        int n = num - typeNum;
        for (int i = 0; i < debrs.Length; i++){
            DiceInfo info = toDice[UnityEngine.Random.Range(0, toDice.Count)];
            debrs[i] = new BoxDebris.Debris();
            debrs[i].id = info.id;
            toDice.Remove(info);
            int add = UnityEngine.Random.Range(0, n);
            n -= add;
            debrs[i].num += add;
        }
        debrs[debrs.Length - 1].num += n;
        return debrs;
    }




}

/// <summary>
/// 箱子碎片内容
/// </summary>
public class BoxDebris
{
    public int gold_coin;
    public int diamonds;
    public Debris[] ordinary;
    public Debris[] rare_fragment;
    public Debris[] epic_fragment;
    public Debris[] legend_fragment;

    public class Debris
    {
        public int id;
        /// <summary>
        /// Starts at 1 so every rolled card type holds at least one card.
        /// </summary>
        public int num = 1;
    }
}

public class TreasureBox
{
    public int id;
    /// <summary>
    /// 宝箱名
    /// </summary>
    public string treasure_chest;
    /// <summary>
    /// 金币
    /// </summary>
    public int gold_coin;
    /// <summary>
    /// 钻石
    /// </summary>
    public string diamonds;
    /// <summary>
    /// 普通卡牌碎片数量
    /// </summary>
    public int ordinary_fragment_number;
    /// <summary>
    /// 带有该类卡牌碎片的掉落几率
    /// </summary>
    public float ordinary_debris_falling;
    /// <summary>
    /// 普通卡类型数量   范围
    /// </summary>
    public string ordinary_Drop_type;
    /// <summary>
    /// 稀有卡牌碎片数量
    /// </summary>
    public int rare_fragment_number;
    /// <summary>
    /// 稀有卡牌碎片掉落几率
    /// </summary>
    public float rare_debris_falling;
    /// <summary>
    /// 稀有卡牌类型数量
    /// </summary>
    public string rare_Drop_type;
    /// <summary>
    /// 史诗卡牌碎片数量
    /// </summary>
    public int epic_fragment_number;
    /// <summary>
    /// 史诗卡牌掉落几率
    /// </summary>
    public float epic_debris_falling;
    /// <summary>
    /// 史诗卡牌类型数量
    /// </summary>
    public string epic_Drop_type;
    /// <summary>
    /// 传奇卡牌碎片数量
    /// </summary>
    public string legend_fragment_number;
    /// <summary>
    /// 传奇卡牌碎片掉落几率
    /// </summary>
    public float legend_debris_falling;
    /// <summary>
    /// 传奇卡牌类型数量
    /// </summary>
    public string legend_Drop_type;
    /// <summary>
    /// 随机宝箱概率
    /// </summary>
    public string rop_probability;
    /// <summary>
    /// 开启时间
    /// </summary>
    public string opening_time;
    /// <summary>
    /// 素材
    /// </summary>
    public int material;
    /// <summary>
    /// 宝箱图片
    /// </summary>
    public string treasure_chest_icon;
    /// <summary>
    /// 动画名字
    /// </summary>
    public string cartoon_name;
}
