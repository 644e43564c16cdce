/*
 * Counts owned dice whose goldGrade reaches parameters[0] or whose rarity is epic; either test
 * alone counts a dice, and the target is 5.
 */
using System;
using UnityEngine;
using Object = System.Object;


public class PuTongTask : TaskBase
{
    public override int GetCompleteNum()
    {
        int num = 0;
        foreach (var item in ConfigMng.OwnDiceInfos.Values)
        {
            var info = DiceInfoMng.GetDiceInfo(item.id);
            if (item.goldGrade >=parameters[0]||info.rarity == DiceDasics.Equality.epic)
            {
                num++;
            }
        }
        return num;
    }

    public override int GetSum()
    {
        return 5;
    }
}
