/*
 * Series whose Init sets ChuanShuoTask as the type of its task rows.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class DiceChuanShuoGradeTask : TaskSeries
{
    public override void Init()
    {
        type = typeof(ChuanShuoTask);
    }
   
    
}
