/*
 * Series whose Init sets XiYouTask as the type of its task rows.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class DiceXiYouGradeTask : TaskSeries
{
    public override void Init()
    {
      type = typeof(XiYouTask);
    }
}
