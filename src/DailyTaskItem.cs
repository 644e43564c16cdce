/*
 * Renders one daily task row with its rewards and progress and lets the player claim it.
 * SetItemData stores the task and redraws. A claim goes through the proxy, which marks the shared
 * task object as received, re-sorts the list and raises the refresh that redraws the rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskItem : MonoBehaviour
{
    public Text titleText;
    public Text contentText;
    public Text progressText;
    public Text goldNumText;
    public Text diamondNumText;
    public Text expNumText;
    public Slider progressSlider;
    public GameObject goldObj;
    public GameObject diamondObj;
    public GameObject expObj;
    public GameObject completedObj;
    public Button takeBtn;

    public DailyTaskInfo data { get; private set; }
    public int index { get; private set; }

    private void Start()
    {
        takeBtn.onClick.AddListener(OnClickTake);
    }

    void OnClickTake()
    {
        if (data.progress < data.parameter)
        {
            PopPanl.Instance.OpenPanl("任务尚未完成");
            return;
        }
        GameTaskProxy.Instance.TakeRewardOfDailyTask(data.id);
    }

    public void SetItemData(DailyTaskInfo data, int index)
    {
        this.data = data;
        this.index = index;
        UpdateView();
    }

    public void UpdateView()
    {
        titleText.text = data.name;
        contentText.text = data.txt;
        goldObj.SetActive(data.gold > 0);
        if (goldObj.activeSelf)
        {
            goldNumText.text = data.gold.ToString();
        }
        diamondObj.SetActive(data.diamond > 0);
        if (diamondObj.activeSelf)
        {
            diamondNumText.text = data.diamond.ToString();
        }
        // The exp slot shows task_points; the experience field is not displayed.
        expObj.SetActive(data.task_points > 0);
        if (expObj.activeSelf)
        {
            expNumText.text = data.task_points.ToString();
        }
        // The progress text is capped at the target, so progress 4 of 3 reads 3/3.
        progressText.text = Mathf.Min(data.progress, data.parameter) + "/" + data.parameter;
        progressSlider.value = (float)data.progress / (float)data.parameter;
        completedObj.SetActive(data.is_receive == 1);
        // The button is enabled only for an unclaimed task whose progress has reached its
        // parameter; OnClickTake still guards the incomplete case.
        takeBtn.interactable = data.is_receive == 0 && data.progress >= data.parameter;
    }
}
