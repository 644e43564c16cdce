/*
 * Table row of attack bonuses for grades 2 to 15. GetGggressivity maps a grade to its column.
 * Grade 1 returns 0, and any grade outside 1 to 15 logs an error and also returns 0, so a bad
 * grade and no bonus look the same to a caller.
 */
using UnityEngine;

public class GoldATKInfo
{
    public int id;
    public int aggressivity_2;
    public int aggressivity_3;
    public int aggressivity_4;
    public int aggressivity_5;
    public int aggressivity_6;
    public int aggressivity_7;
    public int aggressivity_8;
    public int aggressivity_9;
    public int aggressivity_10;
    public int aggressivity_11;
    public int aggressivity_12;
    public int aggressivity_13;
    public int aggressivity_14;
    public int aggressivity_15;

    public int GetGggressivity(int grade)
    {
        switch (grade)
        {
            // Grade 1 has no column and counts as no bonus.
            case 1:
                return 0;
            case 2:
                return aggressivity_2;
            case 3:
                return aggressivity_3;
            case 4:
                return aggressivity_4;
            case 5:
                return aggressivity_5;
            case 6:
                return aggressivity_6;
            case 7:
                return aggressivity_7;
            case 8:
                return aggressivity_8;
            case 9:
                return aggressivity_9;
            case 10:
                return aggressivity_10;
            case 11:
                return aggressivity_11;
            case 12:
                return aggressivity_12;
            case 13:
                return aggressivity_13;
            case 14:
                return aggressivity_14;
            case 15:
                return aggressivity_15;
            // Grades such as 0 or 16 land here and are logged rather than thrown.
            default:
                Debug.LogError("获取金币攻击力错误:" + grade);
                return 0;
        }
    }
}
