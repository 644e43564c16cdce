/*
 * Polyline route that maps progress from 0 to 1 to a position by arc length. The constructor
 * stores cumulative segment lengths. For points (0,0), (3,0), (3,4), LengthSegs is [0,3,7] and the
 * total is 7. GetPos(0.5) gives length 3.5, which is first reached at index 2, so it lerps from
 * (3,0) to (3,4) by 0.5/4, giving (3,0.5).
 */
using System.Collections.Generic;
using UnityEngine;

//怪物路线
public class MonsterWay
{
    private Vector3[] m_Points;

    //路线总长
    private float m_TotalLenght = 0;

    //路线分段计算，应用：根据百分比计算处在哪个点与点之间
    private List<float> LengthSegs = new List<float>();

    /// <summary>
    /// Segment index from the last GetPos call made with isSetIndex true.
    /// </summary>
    public int PosIndex = 0;

    public MonsterWay(Vector3[] poss)
    {
        // With fewer than two points it logs and leaves the route without points.
        if (poss.Length <= 1)
        {
            Debug.LogError("路径点小于2");
            return;
        }

        LengthSegs.Add(0);

        m_Points = poss;
        for (int i = 0; i < m_Points.Length - 1; i++)
        {
            float distance = (m_Points[i] - m_Points[i + 1]).magnitude;
            m_TotalLenght += distance;
            LengthSegs.Add(m_TotalLenght);
        }
    }

    //获取RC记录的路线
    public static MonsterWay GetMonsterWay(Transform[] poss)
    {
        List<Vector3> pos = new List<Vector3>();
        foreach (var point in poss)
        {
            pos.Add(point.position);
        }

        return new MonsterWay(pos.ToArray());
    }

    //获取在路线上的点
    public Vector3 GetPos(float progress,bool isSetIndex = true)
    {
        // Progress is clamped first; exact endpoints return the first or last point directly.
        progress = Mathf.Clamp01(progress);
        if (progress == 0)
        {
            return m_Points[0];
        }
        else if (progress == 1)
        {
            return m_Points[m_Points.Length - 1];
        }
        var lenth = progress * m_TotalLenght;
        int index = -1;
        Vector3 p1, p2;//起点终点pos
        float dis, ratio;

        for (int i = 0; i < LengthSegs.Count; i++)
        {
            // Finds the first cumulative length at or beyond the target, which is the end of the
            // segment containing it.
            if (lenth <= LengthSegs[i])
            {
                index = i;
                break;
            }
        }

        if (index == -1)
        {
            Debug.LogError("未找到路径点:"+ progress);
        }

        if (isSetIndex)
        {
            PosIndex = index;
        }

        p1 = m_Points[index - 1];
        p2 = m_Points[index];
        dis = LengthSegs[index] - LengthSegs[index - 1];
        ratio = (lenth - LengthSegs[index - 1]) / dis;

        return Vector3.Lerp(p1, p2, ratio);

    }
}
