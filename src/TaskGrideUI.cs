/*
 * Shows one task row. SetDate records whether the row is daily, finds the row's child widgets and
 * wires the claim button. UpDateUI then shows the series' first unclaimed task: its name, text and
 * progress, plus only its nonzero rewards.
 */
using UnityEngine;

using UnityEngine.UI;

public class TaskGrideUI : MonoBehaviour
{
    private Button AwardBtn;

    private Text TaskNameTxt;
    private Text IntroduceTxt;
    private Text JingDuTxt;

    private Text ChengJiuDianShu;
    private Image JingDuTiaoImg;
    private GameObject TaskComplete;
    private TaskSeries taskSeries;
    /// <summary>
    /// Holds the award button's first three children in child order, which UpDateUI fills as gold,
    /// diamond, then experience.
    /// </summary>
    Transform[] JiangLi = new Transform[3];
    TaskBase taskBase;

    /// <summary>
    /// Decides, once every task is claimed, between removing the row and keeping it.
    /// </summary>
    bool IsDay;
    private void Init()
    {
        TaskNameTxt = transform.Find("任务名").GetComponent<Text>();
        IntroduceTxt = transform.Find("任务介绍").GetComponent<Text>();
        JingDuTxt = transform.Find("进度条/进度Txt").GetComponent<Text>();
        JingDuTiaoImg = transform.Find("进度条/进度").GetComponent<Image>();
        AwardBtn = transform.Find("奖励").GetComponent<Button>();
        ChengJiuDianShu = transform.Find("成就点数").GetComponent<Text>();
        TaskComplete = transform.Find("任务完成").gameObject;
        AwardBtn.onClick.AddListener(BtnEvn);
        int num = 0;
        // Each child of the award button takes the next slot and starts hidden; the button needs
        // at most three children, one per slot.
        foreach (Transform item in AwardBtn.transform)
        {
            JiangLi[num] = item;
            num++;
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks the task claimed and adds its experience, then refreshes, which moves on to the next task in the series.
    /// </summary>
    public void BtnEvn()
    {
        PlayerPrefsValue.SetGetTake(taskBase.ID);
        PlayerPrefsValue.AddExP(taskBase.experience);
        UpDateUI();
    }
    public  void SetDate(TaskSeries taskSeries,bool isDay = false)
    {
        IsDay = isDay;
        // Init must run before UpDateUI, which writes to the widgets Init looks up.
        Init();
        this.taskSeries = taskSeries;
        UpDateUI();
    }

    void UpDateUI()
    {
        
         // The current task is read again on every refresh, so a claim or new progress shows up
         // here.
         taskBase = taskSeries.GetTask();
        // When everything is claimed, achievement rows remove themselves; daily rows stay and keep
        // their last content, with the claim button off.
        if (taskBase == null)
        {
            if (!IsDay)
            {
                GameObject.Destroy(this.gameObject);
            }
            // Nothing is left to claim in the row.
            AwardBtn.interactable = false;
            return;
            
            
        }
        
        
       
        
        TaskNameTxt.text = taskBase.name;
        IntroduceTxt.text = taskBase.explain;
        int sum = taskBase.GetSum();
        int num = taskBase.GetCompleteNum();
        JingDuTxt.text = num+"/"+sum;
        // Progress reads as num/sum; for example, 3 of 5 gives a bar of 0.6 and a disabled button,
        // and the button enables only once num reaches sum.
        JingDuTiaoImg.fillAmount = num * 1f / sum;
        if (num*1f/sum>=1)
        {
            AwardBtn.interactable = true;
        }
        else
        {
            AwardBtn.interactable = false;
        }


        // Every reward slot is hidden first so slots from a previous task don't linger; each
        // nonzero reward is then shown with its amount.
        foreach (var item in JiangLi)
        {
            item.gameObject.SetActive(false);
        }

        ChengJiuDianShu.gameObject.SetActive(false);
        if (taskBase.diamond!=0)
        {
            JiangLi[1].gameObject.SetActive(true);
            JiangLi[1].GetComponentInChildren<Text>().text = taskBase.diamond.ToString();
        }
        if (taskBase.experience != 0)
        {
            JiangLi[2].gameObject.SetActive(true);
            JiangLi[2].GetComponentInChildren<Text>().text = taskBase.experience.ToString();
        }

        if (taskBase.task_points!=0)
        {
            ChengJiuDianShu.gameObject.SetActive(true);
            ChengJiuDianShu.text = taskBase.task_points.ToString();
        }
        if (taskBase.gold != 0)
        {
            JiangLi[0].gameObject.SetActive(true);
            JiangLi[0].GetComponentInChildren<Text>().text = taskBase.gold.ToString();
        }
    }
   
}
