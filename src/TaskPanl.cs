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
        // Both lists are shown while the rows are built (a row finds its reward texts among active
        // children), then the achievement list alone.
        ChengJiuPanl.gameObject.SetActive(true);
        DayPanl.gameObject.SetActive(true);
        CreateTask();
        OpenChengJiuPanl();
    }
    // Each tab shows its list and hides the other.
    public void OpenChengJiuPanl()
    {
        ChengJiuPanl.gameObject.SetActive(true);
        DayPanl.gameObject.SetActive(false);
    }
    public void OpenDayPanl()
    {
        DayPanl.gameObject.SetActive(true);
        ChengJiuPanl.gameObject.SetActive(false);
    }
    private void CreateTask()
    {
        foreach (Transform item in ChengJiuContent) Destroy(item.gameObject);
        foreach (Transform item in DayContent) Destroy(item.gameObject);
        // Achievement rows and daily rows use the same template; daily rows are filled with true,
        // so they stay once their series is all claimed.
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
            taskGrideUI.SetDate(item,true);
        }
    }
}
