/*
 * Shows the timed special gift chest with its name, cost, icon and countdown. It redraws on the
 * proxy's refresh event and once a second. When the countdown reaches zero, Update asks ShopProxy
 * for new gift data. A click checks the diamonds held, then opens the chest panel, whose callback
 * buys the gift.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem_Gift : ShopItemBase
{
    public GameObject frameObj;
    public Text cdText;
    public Text titleText;
    public Image chestIconImage;
    public Text costNumText;
    public Button frameBtn;

    private float totalTime;

	private void Start() {
        frameBtn.onClick.AddListener(OnClickFrameBtn);
	}

	private void OnEnable()
	{
        ShopProxy.Instance.refreshSpecialGiftInfoAction += UpdateView;
    }

    private void OnDisable()
    {
        ShopProxy.Instance.refreshSpecialGiftInfoAction -= UpdateView;
    }

	private void OnClickFrameBtn()
	{
        var info = ShopProxy.Instance.specialGiftInfoResult;
        if (info == null) {
            return;
        }
        if (GameInfo.accountInfo.diamond < info.diamond) {
            PopPanl.Instance.OpenPanl("钻石不足");
            return;
        }
        
        // The callback captures info, so it buys the gift that was shown at click time even if the
        // proxy's data changes meanwhile.
        BaoXiangPanl.Instance.OpenBoxPanl(info.quality_id, true, () => {
            ShopProxy.Instance.TakeSpecialGift(info.quality_id);
        });
	}

    public override void UpdateView()
	{
        var info = ShopProxy.Instance.specialGiftInfoResult;
        frameObj.SetActive(info != null);
        if (frameObj.activeSelf) {
            titleText.text = info.name;
            costNumText.text = "x" + info.diamond;
            var config = TreasureBoxMng.GetTreasureBox(info.quality_id);
            // The icon sprite is loaded from the Resources folder under the chest folder, using
            // the configured icon name.
            chestIconImage.sprite = Resources.Load<Sprite>("宝箱/" + config.treasure_chest_icon);
            int surplus_time = info.surplus_time - (int)(Time.realtimeSinceStartup - info.realtimeSinceStartup);
            if (surplus_time < 0) {
                // Clamped so the display stops at 00:00:00 instead of going negative.
                surplus_time = 0;
            }
            int hour = surplus_time / 3600; // 小时数
			// For example, 3725 seconds gives 1 hour, (3725 − 3600) / 60 = 2 minutes and 3725 % 60
			// = 5 seconds, shown as "01:02:05".
			int minute = (surplus_time - hour * 3600) /60; // 分钟数
			int second = surplus_time % 60; // 秒数
			cdText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
    }

    private void Update() {
        totalTime += Time.deltaTime;
        if (totalTime < 1) {
            return;
        }
        var info = ShopProxy.Instance.specialGiftInfoResult;
        // The refresh is requested on each one-second tick for as long as the stored data stays
        // expired.
        if (info != null && info.surplus_time - (int)(Time.realtimeSinceStartup - info.realtimeSinceStartup) <= 0) {
            ShopProxy.Instance.RefreshSpecialGiftInfo();
        }
        UpdateView();
        totalTime = 0;
    }
}
