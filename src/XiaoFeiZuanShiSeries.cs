using System;
using UnityEngine;
using Object = System.Object;


public class XiaoFeiZuanShiSeries : TaskSeries
{
    public override void Init()
    {
        EventCenter.AddListener<int>((int)EGameEventID.GameEventPlaryDiamondChange,Diamond);
        type =typeof(ZuanShiXiaoFeiTask);
    }

    /// <summary>
    /// Only decreases (spending) are recorded, as the amount spent.
    /// </summary>
    private void Diamond(int change)
    {
        if (change<0)
        {
            PlayerPrefsValue.AddTodayZuanShiNum(-change);
        }

    }
}
