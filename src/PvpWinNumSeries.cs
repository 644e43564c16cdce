/*
 * Series of PveWinNumTask rows that adds to today's win count on each PVPEnd event reporting a
 * win; losses change nothing.
 */
using System;
using UnityEngine;
using Object = System.Object;


public class PvpWinNumSeries : TaskSeries
{
    public override void Init()
    {
        EventCenter.AddListener<bool>((int)EGameEventID.PVPEnd,PvpWin);
        type = typeof(PveWinNumTask);
    }

    private void PvpWin(bool isWin)
    {
        if (isWin)
        {
            PlayerPrefsValue.AddToDayWinNum();
        }
    }
}
