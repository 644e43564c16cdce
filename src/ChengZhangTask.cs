/*
 * Base task whose progress is the player's grade from PlayerPrefsValue.
 */
using System;
using UnityEngine;

using Object = System.Object;


public abstract class ChengZhangTask : TaskBase
{
    public override int GetCompleteNum()
    {
       return PlayerPrefsValue.GetPlayerGrade();
    }
}
