/*
 * Shows the free diamond reward and its countdown, redrawn on the proxy's refresh event and once a
 * second by Update. A click either reports the time left or claims the reward through ShopProxy.
 * The countdown is computed locally from surplus_time and the stored time stamp.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem_FreeDiamond : ShopItemBase
{
    public GameObject frameObj;
    public Text diamondNumText;
    public Text cdText;
    public Button refreshBtn;

    private float totalTime;

	private void Start() {
        refreshBtn.onClick.AddListener(OnClickRefreshBtn);
	}

	private void OnEnable()
	{
		ShopProxy.Instance.refreshFreeDiamondInfoAction += UpdateView;
	}

    private void OnDisable()
    {
        ShopProxy.Instance.refreshFreeDiamondInfoAction -= UpdateView;
    }

    private void OnClickRefreshBtn()
    {
        if (ShopProxy.Instance.freeDiamondInfoResult.is_receive == 1)
        {
            // The message reuses the countdown text last drawn by UpdateView.
            PopPanl.Instance.OpenPanl("还剩" + cdText.text + "可以领取");
        }
        else
        {
            ShopProxy.Instance.TakeFreeDiamond();
        }
    }

    public override void UpdateView()
	{
        frameObj.SetActive(ShopProxy.Instance.freeDiamondInfoResult != null);
        if (frameObj.activeSelf) {
            var info = ShopProxy.Instance.freeDiamondInfoResult;
            diamondNumText.text = info.diamond.ToString();
            // For example, surplus_time 125 with 5 seconds elapsed leaves 120, which is shown as
            // "02:00".
            int surplus_time = info.surplus_time - (int)(Time.realtimeSinceStartup - info.realtimeSinceStartup);
            if (surplus_time <= 0) {
                // Once the time is up, the reward is marked claimable on the local copy, so the
                // next click claims it.
                info.is_receive = 0;
            }
            if (info.is_receive == 1) {
                cdText.text = string.Format("{0:D2}:{1:D2}", surplus_time / 60, surplus_time % 60);
            }
            else {
                cdText.text = "00:00";
            }
        }
	}

	private void Update()
	{
        totalTime += Time.deltaTime;
        // Redraws at most once per second; the partial second left over is dropped when the total
        // is reset.
        if (totalTime < 1) {
            return;
        }
        UpdateView();
        totalTime = 0;
    }
}
