/*
 * Shows the daily score chest: its icon, name, quality, points progress and claimed state, all
 * read from GameTaskProxy.dailyTaskScoreChestInfo. Clicking the chest claims it through the proxy
 * once enough points are held. The proxy's score chest action triggers a redraw both after a
 * refresh and after a claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskScoreRewardItem : MonoBehaviour
{
    public Text nameText;
    public Text gradeNumText;
    public Text progressText;
    public Slider progressSlider;
    public Image chestIconImage;
    public Button chestBtn;
    public Button questionBtn;
    public GameObject completedObj;
    public GameObject frameObj;

    private void Start()
    {
        // The question button is hidden, and its handler does nothing.
        questionBtn.gameObject.SetActive(false);
        chestBtn.onClick.AddListener(OnClickChest);
        questionBtn.onClick.AddListener(OnClickQuestion);
        UpdateView();
    }

    void OnClickQuestion()
    {

    }

    void OnClickChest()
    {
        // The points earned must reach the required integral before any request is sent; otherwise
        // a popup is shown.
        if (GameTaskProxy.Instance.dailyTaskScoreChestInfo.task_points < GameTaskProxy.Instance.dailyTaskScoreChestInfo.integral)
        {
            PopPanl.Instance.OpenPanl("积分不足，无法领取");
            return;
        }
        GameTaskProxy.Instance.TakeRewardDailyTaskScoreChest();
    }

    private void OnEnable()
    {
        GameTaskProxy.Instance.refreshDailyTaskScoreChestAction += OnFreshDailyTaskScoreChest;
    }

    private void OnDisable()
    {
        GameTaskProxy.Instance.refreshDailyTaskScoreChestAction -= OnFreshDailyTaskScoreChest;
    }

    void OnFreshDailyTaskScoreChest()
    {
        UpdateView();
    }

    void UpdateView()
    {
        DailyTaskScoreChestInfo info = GameTaskProxy.Instance.dailyTaskScoreChestInfo;
        if (info != null)
        {
            frameObj.SetActive(true);
            TreasureBox box = TreasureBoxMng.GetTreasureBox(info.box_id);
            chestIconImage.sprite = Resources.Load<Sprite>("宝箱/" + box.treasure_chest_icon);
            chestIconImage.SetNativeSize();
            nameText.text = box.treasure_chest;
            gradeNumText.text = info.quality_id.ToString();
            progressText.text = Mathf.Min(info.task_points, info.integral) + "/" + info.integral;
            // Example: 30 points toward 100 shows 30/100 and sets the slider to 0.3.
            progressSlider.value = (float)info.task_points / (float)info.integral;
            completedObj.SetActive(info.is_receive == 1);
        }
        else
        {
            // With no chest info, both the frame and the claimed mark are hidden.
            frameObj.SetActive(false);
            completedObj.SetActive(false);
        }
    }
}
