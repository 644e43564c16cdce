/*
 * Counts owned dice whose goldGrade reaches parameters[0] or whose rarity is legend; the target is
 * 1, so one such dice completes the task.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class ChuanShuoTask : TaskBase
{
    public override int GetCompleteNum()
    {
        int num = 0;
        foreach (var item in ConfigMng.OwnDiceInfos.Values)
        {
            var info = DiceInfoMng.GetDiceInfo(item.id);
            if (item.goldGrade >=parameters[0]||info.rarity == DiceDasics.Equality.legend)
            {
                num++;
            }
        }
        return num;
    }

    public override int GetSum()
    {
        return 1;
    }
}
