/*
 * Row of six text entries; GetText returns a new array with point_2 at index 0 and point_7 at
 * index 5.
 */
using UnityEngine;

public class GunTextInfo
{
    public int id;
    public string point_2;
    public string point_3;
    public string point_4;
    public string point_5;
    public string point_6;
    public string point_7;

    public string[] GetText()
    {
        return new string[] { point_2, point_3, point_4, point_5, point_6, point_7 };
    }
}
