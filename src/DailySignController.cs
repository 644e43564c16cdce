/*
 * Shows a daily sign-in panel built from the sign data held by DailySignProxy. On start it binds
 * each child DailySignItem under layoutTf to a day number and click handlers, shows how many of
 * the first seven days are signed, and loads the chest icon for the eighth entry. Clicking an item
 * checks its state and make-up rules, then sends the claim request. The callback re-enables the
 * button, pops a gold or diamond reward tip and refreshes the clicked item, the last item and the
 * count.
 */
using KGFTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailySignController : MonoBehaviour
{
    public TextMeshProUGUI signedDayText;
    public Transform lightTf;
    public Transform layoutTf;
    public Image boxImage;
    public Button bgBtn;
    public Sprite goldSprite;
    public Sprite diamondSprite;
    /// <summary>
    /// Last child of layoutTf, set in Init and refreshed after every claim alongside the clicked
    /// item.
    /// </summary>
    DailySignItem dailySignItem8;
    void Start()
    {
        MainAutoTriggerController.FirstShowSign = true;
        GameInfo.accountInfo.RefreshBaseInfo(); // the make-up checks the diamonds held, which nothing else loads on entering Main
        bgBtn.onClick.AddListener(OnClickClose);
        Init();
    }

    private void Init()
    {
        // Child order fixes the day: child index i becomes day i + 1. Handlers read sign[day - 1],
        // so the sign array needs an entry for each child.
        for (int i = 0; i < layoutTf.childCount; i++)
        {
            DailySignItem dailySignItem = layoutTf.GetChild(i).GetComponent<DailySignItem>();
            dailySignItem.SetDay(i + 1);
            dailySignItem.clickAction = OnClickItemEvent;
            dailySignItem.clickInfoAction = OnClickItemInfo;

        }
        dailySignItem8 = layoutTf.GetChild(layoutTf.childCount - 1).GetComponent<DailySignItem>();
        UpdateView();
        // Chest of the entry at sign[7], the eighth day; its id string goes through int.Parse
        // before the lookup.
        TreasureBox treasureBox = TreasureBoxMng.GetTreasureBox(int.Parse(DailySignProxy.Instance.userSignInfo.sign[7].chest.id));
        boxImage.sprite = Resources.Load<Sprite>("宝箱/" + treasureBox.treasure_chest_icon);
        boxImage.SetNativeSize();
    }

    private void UpdateView()
    {
        DailySignInfo[] signs = DailySignProxy.Instance.userSignInfo.sign;
        int num = 0;
        // Counts only days 1 to 7 with sign_state 1. For example, states 1,1,0,1,0,0,0 show 3.
        for (int i = 1; i <= 7; i++)
        {
            if (signs[i - 1].sign_state == 1)
            {
                num++;
            }
        }
        signedDayText.text = num + "天";
    }

    private void OnClickItemInfo(DailySignItem item)
    {
        DailySignInfo info = DailySignProxy.Instance.userSignInfo.sign[item.day - 1];
        // Only days that carry a chest open the info popup, created under the parent so it sits
        // beside this panel.
        if (info.chest != null)
        {
            TreasureChestInfoController infoController = Instantiate(Resources.Load<TreasureChestInfoController>("DailySign/TreasureChestInfo"), transform.parent);
            infoController.SetData(info.chest);
        }
    }

    private void OnClickItemEvent(DailySignItem item)
    {
        Debug.Log("day=" + item.day);
        var userSignInfo = DailySignProxy.Instance.userSignInfo;
        DailySignInfo signInfo = userSignInfo.sign[item.day - 1];
        // A day already taken is not sent again.
        if (signInfo.sign_state == 1)
            return;
        // A visible resign marker (cost or ad look) means a missed day; only type 1 (diamond cost)
        // goes on to the request.
        if (item.resignObj.activeSelf || item.resign2Obj.activeSelf)
        {
            if (userSignInfo.repairSign.type == 1)
            {
                // Compares against the diamond count refreshed in Start.
                if (GameInfo.accountInfo.diamond < userSignInfo.repairSign.consume_num)
                {
                    PopPanl.Instance.OpenPanl("钻石不足");
                    return;
                }
            }
            else
            {
                PopPanl.Instance.OpenPanl("暂不支持观看广告");
                return;
            }
        }
        // Stays disabled until the callback runs, so the same day is not requested twice while a
        // request is pending.
        item.takeBtn.interactable = false;
        DailySignProxy.Instance.TakeSignReward(item.day, SignCallback);

        void SignCallback (DailySignResult dailySignResult)
        {
            // A destroyed item compares equal to null in Unity, so a late response touches
            // nothing.
            if (item != null)
            {
                item.takeBtn.interactable = true;
                if (dailySignResult != null)
                {
                    // Gold wins: if both amounts are positive, only the gold tip appears.
                    if (int.Parse(dailySignResult.gold) > 0)
                    {
                        Instantiate(Resources.Load<RewardTips>("DailySign/RewardTips"), transform.parent).SetData(goldSprite, int.Parse(dailySignResult.gold));
                    }
                    else if (int.Parse(dailySignResult.diamonds) > 0)
                    {
                        Instantiate(Resources.Load<RewardTips>("DailySign/RewardTips"), transform.parent).SetData(diamondSprite, int.Parse(dailySignResult.diamonds));
                    }
                }
                item.UpdateView();
                dailySignItem8.UpdateView();
                UpdateView();
            }
        }
    }

    void OnClickClose()
    {
        // Hides rather than destroys, so state and listeners remain, and Start does not run again
        // when the panel is shown.
        gameObject.SetActive(false);
    }
}
