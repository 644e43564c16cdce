using System;
using UnityEngine;
using Object = System.Object;


public class PveWinSeries : TaskSeries
{
    public override void Init()
    {
        EventCenter.AddListener<bool>((int)EGameEventID.PVPEnd,PvpWin);
        type = typeof(PveWinTask);
    }

    /// <summary>
    /// A win increments the stored count and a loss clears it.
    /// </summary>
    private void PvpWin(bool isWin)
    {
        if (isWin)
        {
            PlayerPrefsValue.AddPvpWinNum();
        }
        else
        {
            PlayerPrefsValue.PvpWinNumClean();
        }
    }
}
