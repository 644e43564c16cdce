/*
 * Renders one achievement row and lets the player claim its reward. The controller passes data in
 * through SetItemData, which stores it and redraws. The claim button asks the proxy to redeem the
 * task, and the updated list arrives later through the proxy's refresh action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementTaskItem : MonoBehaviour
{
    public Text titleText;
    public Text contentText;
    public Text progressText;
    public Text goldNumText;
    public Text diamondNumText;
    public Slider progressSlider;
    public GameObject goldObj;
    public GameObject diamondObj;
    public GameObject completedObj;
    public Button takeBtn;
    public Action refreshList;

    public AchievementTaskItemResult data { get; private set; }
    public int index { get; private set; }

    private void Start()
    {
        takeBtn.onClick.AddListener(OnClickTake);
    }

    void OnClickTake()
    {
        // Rechecks completion even though the button is already disabled for incomplete tasks, and
        // shows a popup instead of sending the request.
        if (data.record < data.info.parameter)
        {
            PopPanl.Instance.OpenPanl("任务尚未完成");
            return;
        }
        GameTaskProxy.Instance.TakeRewardOfAchievementTask(data.id);
    }

    public void SetItemData(AchievementTaskItemResult data, int index)
    {
        this.data = data;
        this.index = index;
        UpdateView();
    }

    public void UpdateView()
    {
        AchievementTaskInfo taskInfo = data.info;
        titleText.text = taskInfo.task;
        contentText.text = taskInfo.task_txt;
        goldObj.SetActive(taskInfo.gold > 0);
        if (goldObj.activeSelf)
        {
            goldNumText.text = taskInfo.gold.ToString();
        }
        diamondObj.SetActive(taskInfo.diamond > 0);
        if (diamondObj.activeSelf)
        {
            diamondNumText.text = taskInfo.diamond.ToString();
        }
        // Example: a record of 7 against a parameter of 5 shows 5/5, while the slider is set to
        // 1.4, which a Slider with the default 0 to 1 range clamps to full.
        progressText.text = Mathf.Min(data.record, taskInfo.parameter) + "/" + taskInfo.parameter;
        progressSlider.value = (float)data.record / (float)taskInfo.parameter;
        completedObj.SetActive(data.is_receive == 1);
        // The button is claimable only while the task is both unclaimed and complete.
        takeBtn.interactable = data.is_receive == 0 && data.record >= data.info.parameter;
    }
}
