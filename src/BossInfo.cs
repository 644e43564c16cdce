using System.Globalization;
using UnityEngine;

public class BossInfo
{
    public int id;           //编号
    public string name;      //名称
    public float ms;         //移速
    public string skillparameters;//技能参数
    public string txt;        //描述
    public string txt2;       //描述2
    public string code;       //代码名称
    public string icon;       //大图标

    public Sprite GetSprite()
    {
        return Resources.Load<Sprite>("Bossicon/"+icon);
    }

    /// <summary>
    /// Parameters are separated by '|', for example "3|0.5" gives {3, 0.5}. Any entry that is not a
    /// number throws.
    /// </summary>
    public float[] GetSkill()
    {
        var str = skillparameters.Split('|');
        float[] datas = new float[str.Length];
        for (int i = 0; i < str.Length; i++)
        {
            // The table writes decimals with a point, whatever the device's locale.
            datas[i] = float.Parse(str[i], CultureInfo.InvariantCulture);
        }

        return datas;
    }
}
