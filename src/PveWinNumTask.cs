/*
 * Task whose progress is today's win count from PlayerPrefsValue, complete at 2.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class PveWinNumTask : TaskBase
{
    public override int GetCompleteNum()
    {
        return PlayerPrefsValue.GetToDayWinNum();
    }

    public override int GetSum()
    {
        return 2;
    }
}
