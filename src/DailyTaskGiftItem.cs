/*
 * Shows the daily gift header with three separately claimable rewards: gold, diamonds and a
 * treasure chest. All of its state comes from GameTaskProxy.dailyTaskGiftInfo. Each button sends a
 * claim request for its reward. After a successful claim, the proxy sets the claimed flag and
 * raises its gift action, and this component answers by redrawing. Until the gift info has
 * arrived, all three reward groups stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskGiftItem : MonoBehaviour
{
    public GameObject goldGreyObj;
    public GameObject diamondGreyObj;
    public GameObject chestGreyObj;
    public Text titleText;
    public Text goldNumText;
    public Text diamondNumText;
    public Image chestIconImage;
    public Button goldBtn;
    public Button diamondBtn;
    public Button chestBtn;
    public GameObject goldObj;
    public GameObject diamondObj;
    public GameObject chestObj;

    private void Start()
    {
        goldBtn.onClick.AddListener(OnClickGold);
        diamondBtn.onClick.AddListener(OnClickDiamond);
        chestBtn.onClick.AddListener(OnClickChest);
        // Draws once at start so the row reflects any gift info that is already loaded, because
        // the refresh action fires only on later changes.
        UpdateView();
    }

    private void OnEnable()
    {
        GameTaskProxy.Instance.refreshDailyTaskGiftAction += OnFreshDailyTaskGift;
    }

    private void OnDisable()
    {
        GameTaskProxy.Instance.refreshDailyTaskGiftAction -= OnFreshDailyTaskGift;
    }

    void OnFreshDailyTaskGift()
    {
        UpdateView();
    }

    void OnClickGold()
    {
        // Sends the amount from the current cached gift info as the claimed number.
        GameTaskProxy.Instance.TakeRewardDailyTaskGiftForGold(GameTaskProxy.Instance.dailyTaskGiftInfo.gold);
    }

    void OnClickDiamond()
    {
        GameTaskProxy.Instance.TakeRewardDailyTaskGiftForDiamond(GameTaskProxy.Instance.dailyTaskGiftInfo.diamond);
    }

    void OnClickChest()
    {
        GameTaskProxy.Instance.TakeRewardDailyTaskGiftForChest(GameTaskProxy.Instance.dailyTaskGiftInfo.box_id);
    }

    public void UpdateView()
    {
        DailyTaskGiftInfo info = GameTaskProxy.Instance.dailyTaskGiftInfo;
        if (info != null)
        {
            goldObj.SetActive(true);
            diamondObj.SetActive(true);
            chestObj.SetActive(true);
            goldNumText.text = info.gold.ToString();
            diamondNumText.text = info.diamond.ToString();
            TreasureBox box = TreasureBoxMng.GetTreasureBox(info.box_id);
            // Loads the chest icon sprite from a Resources subfolder, using the icon name of the
            // treasure box looked up by box_id.
            chestIconImage.sprite = Resources.Load<Sprite>("宝箱/" + box.treasure_chest_icon);
            chestIconImage.SetNativeSize();

            // A grey overlay covers each reward whose flag is 1, meaning it has already been
            // claimed.
            goldGreyObj.SetActive(info.is_gold == 1);
            diamondGreyObj.SetActive(info.is_diamond == 1);
            chestGreyObj.SetActive(info.is_chest == 1);
        }
        else
        {
            goldObj.SetActive(false);
            diamondObj.SetActive(false);
            chestObj.SetActive(false);
        }
    }
}
