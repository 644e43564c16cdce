/*
 * Task whose progress is the stored PvP win count, which PveWinSeries clears on a loss; complete
 * at 2.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class PveWinTask : TaskBase
{
    public override int GetCompleteNum()
    {
        return PlayerPrefsValue.GetPvpWinNum();
    }

    public override int GetSum()
    {
        return 2;
    }
}
