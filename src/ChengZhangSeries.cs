/*
 * Task series that hooks an empty handler to the player-grade-change event and sets no task type.
 */
using System;
using UnityEngine;

using Object = System.Object;


public class ChengZhangSeries : TaskSeries
{
    public override void Init()
    {
        
        EventCenter.AddListener((int)EGameEventID.GameEvnetPlayGradeChange,PlayerGradeChange);
    }


    public void PlayerGradeChange()
    {

 
    }
    
}
