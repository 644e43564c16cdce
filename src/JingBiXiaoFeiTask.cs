/*
 * Task whose progress is today's gold count from PlayerPrefsValue, complete at 1000.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class JingBiXiaoFeiTask : TaskBase
{
    public override int GetCompleteNum()
    {
        return PlayerPrefsValue.GetTodayGoldNum();
    }

    public override int GetSum()
    {
        return 1000;
    }
}
