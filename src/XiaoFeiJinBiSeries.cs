using System;
using UnityEngine;
using Object = System.Object;

public class XiaoFeiJinBiSeries : TaskSeries
{
    public override void Init()
    {
        EventCenter.AddListener<int>((int)EGameEventID.GameEventPlaryGoldChange,Gold);
        type =typeof(JingBiXiaoFeiTask);
    }

    /// <summary>
    /// Only gold decreases are recorded, as the amount spent.
    /// </summary>
    private void Gold(int change)
    {
        if (change<0)
        {
            PlayerPrefsValue.AddTodayGoldNum(-change);
        }

    }
}
