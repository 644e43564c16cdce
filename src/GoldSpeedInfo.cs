/*
 * Row of attack speed values for grades 2 to 15. GetSpeed returns the column for a grade. Grade 1
 * returns 0, and grades outside 1 to 15 log an error and also return 0.
 */
using UnityEngine;

public class GoldSpeedInfo
{
    public int id;
    public float attack_speed_2;
    public float attack_speed_3;
    public float attack_speed_4;
    public float attack_speed_5;
    public float attack_speed_6;
    public float attack_speed_7;
    public float attack_speed_8;
    public float attack_speed_9;
    public float attack_speed_10;
    public float attack_speed_11;
    public float attack_speed_12;
    public float attack_speed_13;
    public float attack_speed_14;
    public float attack_speed_15;

    public float GetSpeed(int grade)
    {
        switch (grade)
        {
            case 1:
                // Grade 1 has no column and counts as no bonus.
                return 0;
            case 2:
                return attack_speed_2;
            case 3:
                return attack_speed_3;
            case 4:
                return attack_speed_4;
            case 5:
                return attack_speed_5;
            case 6:
                return attack_speed_6;
            case 7:
                return attack_speed_7;
            case 8:
                return attack_speed_8;
            case 9:
                return attack_speed_9;
            case 10:
                return attack_speed_10;
            case 11:
                return attack_speed_11;
            case 12:
                return attack_speed_12;
            case 13:
                return attack_speed_13;
            case 14:
                return attack_speed_14;
            case 15:
                return attack_speed_15;
            // Grades such as 0 or 16 land here and are logged rather than thrown.
            default:
                Debug.LogError("获取金币攻速错误:" + grade);
                return 0;
        }
    }

}
