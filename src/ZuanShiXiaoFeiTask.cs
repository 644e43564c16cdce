/*
 * Task whose progress is today's diamond count from PlayerPrefsValue, complete at 50.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class ZuanShiXiaoFeiTask : TaskBase
{
    public override int GetCompleteNum()
    {
        return PlayerPrefsValue.GetTodayZuanShiNum();
    }

    public override int GetSum()
    {
        return 50;
    }
}
