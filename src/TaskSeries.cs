/*
 * Holds one series of tasks of a single type, built from table rows, and hands out the first one
 * not yet claimed.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Object = System.Object;

public abstract class TaskSeries
{
    /// <summary>
    /// Set by each subclass's Init and used by CreateTaskList to create every task; it must name a
    /// TaskBase subclass with a parameterless constructor.
    /// </summary>
    protected System.Type type;
    public abstract void Init();
    public List<TaskBase> taskBases = new List<TaskBase>();
    public TaskBase GetTask()
    {
        // List order decides which task is current; null means every task is claimed.
        foreach (var item in taskBases)
        {
            if (!PlayerPrefsValue.IsGetTake(item.ID))
            {
                return item;
            }
        }

        return null;
    }

    public void CreateTaskList(List<TaskInfo> tasks)
    {
        foreach (var item in tasks)
        {
            // A series with no task type (ChengZhangSeries) logs and stays empty.
            if (type==null)
            {
                Debug.LogError(ToString());
                return;
                
            }
            
            
            var t = (TaskBase)Activator.CreateInstance(type);
            t.Init(item.task,item.task_txt,item.id,MyTools.GetParameterToInt(item.parameter),item.diamond,item.experience
                ,item.task_points,item.gold);
            taskBases.Add(t);
        }
    }
}
