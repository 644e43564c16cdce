/*
 * Builds the achievement and daily task series once, in the static constructor, from the two task
 * tables. Init groups rows by their series string. For each group it then creates the TaskSeries
 * subclass named by that string and calls the series' Init so it sets its task type. Only after
 * that does the series build its tasks from the group.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AchievementMng
{
    #region 成就
    //用于获取全部成就
   public static Dictionary<string,List<TaskInfo>> ChengJiuallTask =new Dictionary<string, List<TaskInfo>>();
    //用于生成的类
  public static List<TaskSeries> ChengJiutaskSeriess=new List<TaskSeries>();
    #endregion

    #region 日常
    public static Dictionary<string,List<TaskInfo>> toDayllTask=new Dictionary<string, List<TaskInfo>>();
    //用于生成的类
    public static List<TaskSeries> toDaytaskSeriess=new List<TaskSeries>();
    #endregion

    static AchievementMng()
    {
       
        Init(ChengJiuallTask, ChengJiutaskSeriess,TabularDataMng.GetTaskInfo());
        Init(toDayllTask, toDaytaskSeriess,TabularDataMng.GetTodayTaskInfo());
       
    }

    public static void Init(Dictionary<string, List<TaskInfo>> allTask, List<TaskSeries> taskSeriess,
        TaskInfo[] taskInfos)
    {
        foreach (var item in taskInfos)
        {
            // Rows keep table order within a group; for example, series A, B, A give A with rows
            // one and three and B with row two.
            if (allTask.ContainsKey(item.series))
            {
                allTask[item.series].Add(item);
            }
            else
            {
                var list = new List<TaskInfo>();
                list.Add(item);
                allTask.Add(item.series,list);
            }
        }

        foreach (var item in allTask.Values)
        {
            var series = (TaskSeries)Activator.CreateInstance( Type.GetType(item[0].series));
            series.Init();
            series.CreateTaskList(item);
            taskSeriess.Add(series);
        }
    }
}
