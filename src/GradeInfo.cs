/*
 * One row of the grade table, plus the lookup from experience to grade.
 */
using UnityEngine;

public class GradeInfo
{
    public int id;
    public int level;
    public int gold;
    public int diamond;
    public int treasure_chest;
    public int experience;
    /// <summary>
    /// (2级下标是1)通过经验拿取等级
    /// </summary>
    /// <param name="exp"></param>
    /// <returns></returns>
    public static int GetGrade(int exp)
    {
        GradeInfo[] infos = TabularDataMng.GetGradeInfo();
        for (int i = 0; i < infos.Length; i++)
        {
            // Thresholds 100 and 300 give grade 1 for exp 50, 2 for 150 and 3 for 400.
            if (exp < infos[i].experience) return i + 1;
        }

        return infos.Length + 1;
    }
}
