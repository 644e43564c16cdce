/*
 * Runs the battle menu. Each enable requests PVE fragment progress and rebuilds the dice team
 * slots. Start hooks the chest panel's open callback and loads the chest list into the child
 * BaoXiangKaiQI slots. The progress reply sets isOpenBox, which OpenBox passes on to enable or
 * disable the chest panel's open button. After each opened chest, GetBoxInfo reloads both progress
 * and the chest list.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.SceneManagement;

public class FightPanl : MonoBehaviour
{
    public Text PveDebrisTxt;
    public Button PvpBtn;
    public Button PveBtn;
    public Button PveBoxBtn;
    public Image[] DiceTeamImg;
    public Button[] DiceTeamBtn;
    public Text[] DiceTeaGradeTxt;
    public PopWindowFight PopWindow;
    public Image JingDuTiao;
    public PopDiceDetails popDiceDetails;
    public PopPanl popPanl;

    BaoXiangKaiQI[] baoXiangKaiQIs;
    public void JingqingQiDai()
    {
        PopPanl.Instance.OpenPanl("敬请期待");
    }

    private void OnEnable()
    {
        GetBoxNum();
        SetDiceTeam();
    }
    bool isOpenBox = false;
    private void GetBoxNum()
    {
        // Cleared before each request, so the open button stays disabled until a reply shows
        // enough fragments.
        isOpenBox = false;
        NetworkRequest<PveBoxInfo> networkRequest = new NetworkRequest<PveBoxInfo>("userapp/v1.User_treasure_chest/getPveFragment", PveBoxInfoBack, false);
        NetworkMng.Instance.AddPOSTRequest(networkRequest,this);

    }

    private void PveBoxInfoBack(PveBoxInfo pveBoxInfo, int code, string errMsg)
    {
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            PveDebrisTxt.text = pveBoxInfo.pve_number + "/" + pveBoxInfo.pve_consume;
            // Float division. Example: 3 and 10 give the label 3/10 and a 0.3 fill.
            JingDuTiao.fillAmount = (float)pveBoxInfo.pve_number / (float)pveBoxInfo.pve_consume;
            if (pveBoxInfo.pve_number >= pveBoxInfo.pve_consume)
            {
                isOpenBox = true;
            }
        }
    }

    public class PveBoxInfo
    {
        public int pve_number;
        public int pve_consume;
    }

    private void Awake()
    {
        // Slots are gathered once, in child order. BackBoxInfo fills them in that order.
        baoXiangKaiQIs = transform.Find("已有宝箱").GetComponentsInChildren<BaoXiangKaiQI>();
        PveBtn.onClick.AddListener(() =>
        {
            PopWindow.OpenPanl("无尽模式", "无尽模式");
            AudioMng.Instance?.PlayPanlClick();

        });
        PvpBtn.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("选择关卡");
            AudioMng.Instance?.PlayPanlClick();
        });
        PveBoxBtn.onClick.AddListener(OpenBox);
        // Every 2.5 seconds both labels shrink to 0.9 over one second. TetAnimSmall then grows
        // them back over one more second.
        InvokeRepeating("TxtAnim", 0, 2.5f);
    }

    private void Start()
    {
        // Overwrites any previous handler, so this panel alone counts the daily task for an
        // opened chest and refreshes after it.
        BaoXiangPanl.Instance.OnOpenBox = () =>
        {
            GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.KaiHeZuoBaoXiang, 1);
            GetBoxInfo();
        };
        // This progress request comes on top of the one OnEnable sends.
        GetBoxInfo();
    }

    void TxtAnim()
    {
        transform.Find("PVP/Txt").DOScale(0.9f, 1);
        transform.Find("PVE/Txt").DOScale(0.9f, 1).OnComplete(TetAnimSmall);
    }

    void TetAnimSmall()
    {
        transform.Find("PVP/Txt").DOScale(1, 1);
        transform.Find("PVE/Txt").DOScale(1, 1);
    }

    private void OpenBox()
    {
        // Opens the chest panel with id 0 and quality 9. The open button is enabled only if the
        // last progress reply showed enough fragments.
        BaoXiangPanl.Instance.OpenBoxPanl(0, 9, "userapp/v1.User_treasure_chest/openPveChest",isOpenBox);
    }

    /// <summary>
    /// Every slot is reset and hidden before the request, so slots with no server entry stay
    /// hidden.
    /// </summary>
    private void GetBoxInfo()
    {
        GetBoxNum();
        foreach (var item in baoXiangKaiQIs)
        {
            item.Init();
            item.HideBox();
        }

        NetworkRequest<BoxBackInfo[]> request = new NetworkRequest<BoxBackInfo[]>("userapp/v1.User_treasure_chest/chestList", BackBoxInfo, false);
        NetworkMng.Instance.AddPOSTRequest(request,this);
    }

    public class BoxBackInfo
    {
        public int id;
        public int treasure_chest_id;
        public int is_countdown;
        public int count_down;
        public int quality_id;
    }

    private void BackBoxInfo(BoxBackInfo[] boxes, int code, string errMsg)
    {
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            // Entries pair with slots by index. Anything past the shorter of the two lengths is
            // ignored.
            for (int i = 0; i < boxes.Length && i < baoXiangKaiQIs.Length; i++)
            {
                baoXiangKaiQIs[i].ShowBox(boxes[i]);
            }
        }
    }

    //设置我的骰子组
    private void SetDiceTeam()
    {
        // Takes the team from the config entry at SelectDicePanl.indexTeam. Each index i must
        // exist in all three UI arrays.
        GameInfo.DiceTeam = ConfigMng.GetDiceItems()[SelectDicePanl.indexTeam];
        for (int i = 0; i < GameInfo.DiceTeam.Length; i++)
        {
            DiceInfo info = DiceInfoMng.GetDiceInfo(GameInfo.DiceTeam[i]);

            DiceTeamImg[i].sprite = info.GetDiceSprite();
            DiceTeaGradeTxt[i].text = "等级" + info.goldGrade.ToString();
            // Cleared first, so one click opens the details once however often the panel is
            // enabled.
            DiceTeamBtn[i].onClick.RemoveAllListeners();
            // info is a fresh local on each pass, so each listener captures its own dice id.
            DiceTeamBtn[i].onClick.AddListener(() => { popDiceDetails.OpenPanl(info.id); });
        }
    }
}
