/*
 * Counts owned dice that both reach goldGrade parameters[0] and have epic rarity; unlike the other
 * dice tasks, both tests must hold, and the target is 2.
 */
using System;
using UnityEngine;
using Object = System.Object;


public class ShiShiTask : TaskBase
{
    public override int GetCompleteNum()
    {
        int num = 0;
        foreach (var item in ConfigMng.OwnDiceInfos.Values)
        {
            var info = DiceInfoMng.GetDiceInfo(item.id);
            if (item.goldGrade >=parameters[0] && info.rarity == DiceDasics.Equality.epic)
            {
                num++;
            }
        }
        return num;
    }

    public override int GetSum()
    {
        return 2;
    }
}
