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
    /// A win clears the stored count and a loss increments it.
    /// </summary>
    private void PvpWin(bool isWin)
    {
        if (isWin)
        {
            PlayerPrefsValue.PvpWinNumClean();
        }
        else
        {
            PlayerPrefsValue.AddPvpWinNum();
        }
    }
}
