/*
 * Series whose Init sets PuTongTask as the type of its task rows.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class DicePuTongGradeTask : TaskSeries
{
    public override void Init()
    {
        type = typeof(PuTongTask);
    }

  
}
