using UnityEngine;


/// <summary>
/// One row of task table data.
/// </summary>
public class TaskInfo 
{
    public int id ;//ID	
    public string task;//任务	
    public string task_txt;//任务文字	
    /// <summary>
    /// Parsed into TaskBase.parameters as ints.
    /// </summary>
    public string parameter;//公式	
    public string series;//事件系列	
    public int gold;//奖励金币数量	
    public int diamond;//奖励钻石数量	
    public int experience;//奖励经验值	
    public int task_points;//获得成就点数

}
