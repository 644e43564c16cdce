using UnityEngine;

/// <summary>
/// Task panel that fills the achievement and daily lists with one row per task series.
/// </summary>
public class TaskPanl : MonoBehaviour
{
    private TaskGrideUI grideUI;
    private Transform ChengJiuPanl;
    private Transform ChengJiuContent;
    private Transform DayPanl;
    private Transform DayContent;
    // Built each time the board opens, so it shows the progress made meanwhile
    void OnEnable()
    {
        // A hidden template row that is cloned for each task and then activated.
        grideUI = transform.Find("成就表格").GetComponent<TaskGrideUI>();
        ChengJiuPanl = transform.Find("背景/成就");
        ChengJiuContent = transform.Find("背景/成就/Viewport/Content");
        DayPanl = transform.Find("背景/每日任务");
        DayContent = transform.Find("背景/每日任务/Viewport/Content");
        OpenChengJiuPanl();
        CreateTask();
    }
    public void OpenChengJiuPanl()
    {
        // Only shows this list and never hides the other, so both can end up visible.
        ChengJiuPanl.gameObject.SetActive(true);
    }
    public void OpenDayPanl()
    {
        DayPanl.gameObject.SetActive(true);
    }
    private void CreateTask()
    {
        foreach (Transform item in ChengJiuContent) Destroy(item.gameObject);
        foreach (Transform item in DayContent) Destroy(item.gameObject);
        // Achievement rows and daily rows use the same template and are both filled with false.
        foreach (var item in AchievementMng.ChengJiutaskSeriess)
        {
            TaskGrideUI taskGrideUI = Instantiate(grideUI);
            taskGrideUI.transform.SetParent(ChengJiuContent, false);
            taskGrideUI.gameObject.SetActive(true);
            taskGrideUI.SetDate(item,false);
        }
        foreach (var item in AchievementMng.toDaytaskSeriess)
        {
            TaskGrideUI taskGrideUI = Instantiate(grideUI);
            taskGrideUI.transform.SetParent(DayContent, false);
            taskGrideUI.gameObject.SetActive(true);
            taskGrideUI.SetDate(item,false);
        }
    }
}
