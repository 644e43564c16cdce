/*
 * Row of skill value strings for grades 2 to 15. GetSkill parses the column for the grade into
 * floats on every call, with no caching. Grade 1 returns an array of zeros sized like grade 2's
 * values. Grades outside 1 to 15 do the same after logging an error.
 */
using UnityEngine;

public class GoldSkillInfo
{
    public int id;
    public string skill_2;
    public string skill_3;
    public string skill_4;
    public string skill_5;
    public string skill_6;
    public string skill_7;
    public string skill_8;
    public string skill_9;
    public string skill_10;
    public string skill_11;
    public string skill_12;
    public string skill_13;
    public string skill_14;
    public string skill_15;

    public float[] GetSkill(int grade)
    {
        switch (grade)
        {
            case 1:
                // Grade 1 has no column; zeros keep the array length the same as at other grades.
                return GetNullFloat();
            case 2:
                return MyTools.GetParameterToFloat(skill_2);
            case 3:
                return MyTools.GetParameterToFloat(skill_3);
            case 4:
                return MyTools.GetParameterToFloat(skill_4);
            case 5:
                return MyTools.GetParameterToFloat(skill_5);
            case 6:
                return MyTools.GetParameterToFloat(skill_6);
            case 7:
                return MyTools.GetParameterToFloat(skill_7);
            case 8:
                return MyTools.GetParameterToFloat(skill_8);
            case 9:
                return MyTools.GetParameterToFloat(skill_9);
            case 10:
                return MyTools.GetParameterToFloat(skill_10);
            case 11:
                return MyTools.GetParameterToFloat(skill_11);
            case 12:
                return MyTools.GetParameterToFloat(skill_12);
            case 13:
                return MyTools.GetParameterToFloat(skill_13);
            case 14:
                return MyTools.GetParameterToFloat(skill_14);
            case 15:
                return MyTools.GetParameterToFloat(skill_15);
            default:
                Debug.LogError("获取金币攻速错误:" + grade);
                return GetNullFloat();
        }
    }

    private float[] GetNullFloat()
    {
        // skill_2 is parsed only for its length: if it yields three values, the result is three
        // zeros.
        return new float[MyTools.GetParameterToFloat(skill_2).Length];
    }
}
