/*
 * Table row of upgrade cost, with material and gold for each rarity. GetConsume looks up the
 * dice's goldGrade, uses it directly as an index into infos, and returns the material and gold
 * pair for the dice's rarity.
 */
using UnityEngine;

public class GoldGradeInfo
{
    public struct Consume
    {
        public int debris;
        public int gold;
    }

    public int id;
    public int common_level;
    public int common_material;
    public int common_gold;
    public int rare_level;
    public int rare_material;
    public int rare_gold;
    public int epic_level;
    public int epic_material;
    public int epic_gold;
    public int legend_level;
    public int legend_material;
    public int legend_gold;

    public static Consume GetConsume(int id, GoldGradeInfo[] infos)
    {
        DiceInfo diceInfo = DiceInfoMng.GetDiceInfo(id);
        int grade = diceInfo.goldGrade;

        // The grade is an array index, so infos[g] is the row used for grade g; a grade at or past
        // infos.Length throws.
        GoldGradeInfo info = infos[grade];
        // Both fields start at zero, so an unmatched rarity returns a cost of zero after logging.
        Consume consume = default(Consume);
        switch (diceInfo.rarity)
        {
            case DiceDasics.Equality.common:
                // Material count is returned in the debris field.
                consume.debris = info.common_material;
                consume.gold = info.common_gold;
                break;
            case DiceDasics.Equality.rare:
                consume.debris = info.rare_material;
                consume.gold = info.rare_gold;
                break;
            case DiceDasics.Equality.epic:
                consume.debris = info.epic_material;
                consume.gold = info.epic_gold;
                break;
            case DiceDasics.Equality.legend:
                consume.debris = info.legend_material;
                consume.gold = info.legend_gold;
                break;
            default:
                Debug.LogError("该枚举没有对应case:" + diceInfo.rarity);
                break;
        }
        return consume;
    }
}
