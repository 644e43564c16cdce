/*
 * Drives the chest panel. OpenBoxPanl fills the chest preview from the TreasureBox table and
 * stores the url, box id and quality. The open button posts to that url, and a successful reply
 * runs OnOpenBox and then Show, which plays the chest animation and starts SingleShow after three
 * seconds. SingleShow reveals one fragment per click, skipping dice that are unknown or already
 * owned. When the fragments run out, ListPanl builds the full reward list. A separate toggle
 * fetches the chest's dice pool by quality once per opening of the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Reached by other panels through Instance. Awake finds some parts by child path; the public
/// fields must be set in the inspector.
/// </summary>
public class BaoXiangPanl : MonoBehaviour
{
    /// <summary>
    /// Runs on each successful open reply, before Show starts the reveal.
    /// </summary>
    public Action OnOpenBox;
    /// <summary>
    /// Assigned in Awake, so callers must not use it before this object has woken.
    /// </summary>
    public static BaoXiangPanl Instance;
    private Transform RootPanl;
    private GameObject SingleShowPanl;
    private GameObject DiceListPanl;
    private GameObject BoxPanl;
    private Button CloseBtn;
    private Button MaxCloseBtn;
    private PiecesProgress piecesProgress;
    private Image BaoXiangImag;
    /// <summary>
    /// Indexed 0 to 3. Each Text's parent object is hidden when its count is zero.
    /// </summary>
    public Text[] NumberTxt;//[普通，稀有，史诗,传说]
    public Text Goldtex;
    public Button OpenBoxBtn;
    public SkeletonGraphic BoxGraphic;

    public Image SingleDiceImg;
    public Button NextDiceBtn;
    public Button EscapeBtn;
    public Text TextSingle;
    public Text NumberSingle;


    //骰子列表
    public GameObject DiceInstanc;
    public Button CloseBtnDiceListPanl;
    public Transform DiceListParent;
    public Text ListGold;
    public Text ListDiamond;

    private Button lookDicePoolBtn;
    private Transform dicePoolInstance;
    private Transform content;
    private Transform dicePoolPanl;
    private bool poolOpened;


    /// <summary>
    /// Quality of the chest last given to OpenBoxPanl. It selects both the pool request and the
    /// chest animation.
    /// </summary>
    private int quality_id = 0;
    /// <summary>
    /// Sent as box_id with the open request.
    /// </summary>
    private int NowID = 0;
    /// <summary>
    /// Index of the next fragment SingleShow will look at. Show resets it to 0.
    /// </summary>
    private int ShowIndex = 0;
    private FragmentResult[] fragments;
    private TreasureChestResult backResult;
    /// <summary>
    /// When empty, the open button closes the panel instead of sending a request.
    /// </summary>
    private string boxUrl;
    /// <summary>
    /// Runs at the start of every open-button press. The four-argument OpenBoxPanl clears it, and
    /// only the three-argument overload sets it.
    /// </summary>
    private Action onHitOK;
    /// <summary>
    /// A missing child path throws here. The open button reads boxUrl when clicked rather than when
    /// registered, so later OpenBoxPanl calls take effect.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        RootPanl = transform.Find("背景");
        SingleShowPanl = RootPanl.Find("开启后面板/单个展示").gameObject;
        DiceListPanl = RootPanl.Find("开启后面板/骰子列表").gameObject;
        BoxPanl = RootPanl.Find("宝箱").gameObject;
        CloseBtn = RootPanl.Find("宝箱/关闭").GetComponent<Button>();
        // The background's own Button also closes the panel.
        MaxCloseBtn = RootPanl.GetComponent<Button>();
        piecesProgress = RootPanl.Find("开启后面板/单个展示/碎片进度").GetComponent<PiecesProgress>();
        BaoXiangImag = RootPanl.Find("宝箱/宝箱/宝箱img").GetComponent<Image>();
        OpenBoxBtn.onClick.AddListener(() =>
        {
            OpenBox(boxUrl);
        });
        NextDiceBtn.onClick.AddListener(SingleShow);
        EscapeBtn.onClick.AddListener(ListPanl);
        CloseBtnDiceListPanl.onClick.AddListener(CloseDiceListPanl);
        CloseBtn.onClick.AddListener(ClosePanl);
        MaxCloseBtn.onClick.AddListener(ClosePanl);
        content = BoxPanl.transform.Find("宝箱/卡池/Scroll View/Viewport/Content");
        dicePoolInstance = content.Find("Image");
        lookDicePoolBtn = BoxPanl.transform.Find("宝箱/普通骰子 (3)/Button").GetComponent<Button>();
        dicePoolPanl = BoxPanl.transform.Find("宝箱/卡池");
        lookDicePoolBtn.onClick.AddListener(LookDicePool);
    }

    /// <summary>
    /// Hides the root and chest view and resets poolOpened so the pool is fetched again next time.
    /// It leaves the single and list views as they are.
    /// </summary>
    private void ClosePanl()
    {
        AudioMng.Instance?.PlayWindowClick();
        RootPanl.gameObject.SetActive(false);
        BoxPanl.SetActive(false);
        poolOpened = false;
        dicePoolPanl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pool entries made by BackDicePool. They are destroyed before each refetch.
    /// </summary>
    private List<GameObject> diceImg = new List<GameObject>();
    /// <summary>
    /// Works as a toggle: clicking while the pool is shown only hides it.
    /// </summary>
    private void LookDicePool()
    {
        if (dicePoolPanl.gameObject.activeSelf)
        {
            dicePoolPanl.gameObject.SetActive(false);
            return;
        }
        dicePoolPanl.gameObject.SetActive(true);
        // The pool is fetched once per opening of the panel. Each way of closing the panel resets
        // poolOpened, which makes the next opening refetch.
        if (poolOpened) return;
        foreach (GameObject item in diceImg)
        {
            // Deactivated as well as destroyed, because Destroy takes effect only at the end of
            // the frame.
            item.SetActive(false);
            Destroy(item);
        }
        diceImg.Clear();
        // Disabled until the reply arrives, so another click cannot send a duplicate request.
        lookDicePoolBtn.interactable = false;
        NetworkRequest<DicePoolInfo[]> request = new NetworkRequest<DicePoolInfo[]>("userapp/v1.User_treasure_chest/getJackpot",BackDicePool,true);
        request.AddKeyValue("quality_id", quality_id);
        NetworkMng.Instance.AddPOSTRequest(request,this);
        // Set before the reply arrives. A failed request still counts as fetched until the panel
        // closes.
        poolOpened = true;
    }

    /// <summary>
    /// Re-enables the button on any reply. Entries are added only when code is 1. Each one clones
    /// the template under content and takes its name and sprite from DiceInfoMng by the entry's
    /// number.
    /// </summary>
    private void BackDicePool(DicePoolInfo[] dicePool, int code, string errMsg)
    {
        lookDicePoolBtn.interactable = true;
        if(code == 1)
        {
            foreach (var item in dicePool)
            {
                Transform ins = Instantiate(dicePoolInstance, content);
                DiceInfo info = DiceInfoMng.GetDiceInfo(item.number);
                ins.GetComponentInChildren<Text>().text = info.name;
                ins.GetComponent<Image>().sprite = info.GetDiceSprite();
                ins.gameObject.SetActive(true);
                diceImg.Add(ins.gameObject);
            }
        }
    }

    private class DicePoolInfo
    {
        public int number;
    }

    /// <summary>
    /// 查看获得骰子列表
    /// </summary>
    /// <param name="result"></param>
    public void Show(TreasureChestResult result)
    {
        // Counts one daily chest opening and pushes the reply's gold and diamond totals to the
        // account before anything is shown.
        GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.KaiBaoXiang, 1);
        GameInfo.accountInfo.RefreshBaseInfo(result.user_gold, result.user_diamonds);
        RootPanl.gameObject.SetActive(true);
        RootPanl.transform.SetAsLastSibling();
        // Stays disabled through the reveal and list. Only OpenBoxPanl sets it again.
        OpenBoxBtn.interactable = false;
        BoxGraphic.gameObject.SetActive(true);
        // A failure to set the animation is only logged, so the reveal still goes on.
        try
        {
            BoxGraphic.AnimationState.SetAnimation(0, IDToAnimName(), false);
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
        }
        
        BoxPanl.SetActive(false);
        ShowIndex = 0;
        fragments = result.fragment;
        backResult = result;
        // Started by name after 3 seconds, which leaves time for the chest animation. fragments
        // must be non-null, because SingleShow reads its Length.
        Invoke("SingleShow",3);
    }

    //逐步展示拿到的方块
    private void SingleShow()
    {
        // First reached from the Invoke in Show, then from each NextDiceBtn click.
        BoxGraphic.gameObject.SetActive(false);
        // Once every fragment has been looked at, the list view takes over from the single view.
        if(ShowIndex >= fragments.Length)
        {
            ListPanl();
            return;
        }
        FragmentResult result = fragments[ShowIndex];
        DiceInfo info = DiceInfoMng.GetDiceInfo(GameInfo.cacheData.GetDiceID(result.block_id));
        // Advanced before the skip check so the recursive call moves on. Example: with fragments
        // [A owned, B new], the first call skips A, shows B and leaves ShowIndex at 2; the next
        // click goes to ListPanl.
        ShowIndex += 1;
        // Only dice the player does not yet own get a single reveal. Ids with no DiceInfo are
        // skipped too.
        if (info == null || GameInfo.cacheData.IsHaveDice(GameInfo.cacheData.GetDiceID(result.block_id)))
        {
            SingleShow();
            return;
        }
        SingleShowPanl.SetActive(true);
        SingleDiceImg.sprite = info.GetDiceSprite();
        TextSingle.text = info.name;
        NumberSingle.text = "x" + result.number.ToString();
    }
    private void OpenBox(string url)
    {
        // Runs before the url check, so it fires even when the button only closes the panel.
        onHitOK?.Invoke();
        // An empty url hides the chest view and pool as ClosePanl does, but without the click
        // sound.
        if (string.IsNullOrEmpty(url))
        {
            BoxPanl.SetActive(false);
            RootPanl.gameObject.SetActive(false);
            poolOpened = false;
            dicePoolPanl.gameObject.SetActive(false);
            return;
        }
        // Show keeps it disabled, so it stays off until the next OpenBoxPanl, whatever the reply.
        OpenBoxBtn.interactable = false;
        NetworkRequest<TreasureChestResult> request = new NetworkRequest<TreasureChestResult>(url, BackBoxResult,true);
        request.AddKeyValue("box_id", NowID);
        NetworkMng.Instance.AddPOSTRequest(request,this);
    }
    private void BackBoxResult(TreasureChestResult result, int code, string errMsg)
    {
        // OnOpenBox runs before Show, so its listener acts before the reveal begins.
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            OnOpenBox?.Invoke();
            Show(result);
        }
    }
    private void TextBox()
    {
        NowID = 1;
        RootPanl.gameObject.SetActive(true);
        BoxPanl.SetActive(true);
        TreasureChestResult result = new TreasureChestResult();
        result.diamonds = 100;
        result.gold = 99;
        FragmentResult[] fragmentResults = new FragmentResult[2];
        FragmentResult fragmentResult1 =  new FragmentResult{block_id =1001,number = 10,quality = 1,block_name = "8845"};
        FragmentResult fragmentResult2 =  new FragmentResult{block_id =1002,number = 10,quality = 1,block_name = "998"};
        fragmentResults[0] = fragmentResult1;
        fragmentResults[1] = fragmentResult2;
        result.fragment = fragmentResults;
        BackBoxResult(result,1,"");
    }
    /// <summary>
    /// Reached from SingleShow when the fragments run out, or from EscapeBtn, which skips the
    /// remaining reveals. Both paths need an earlier Show, because backResult and fragments come
    /// from it.
    /// </summary>
    private void ListPanl()
    {
        AudioMng.Instance?.PlayWindowClick();
        SingleShowPanl.SetActive(false);
        DiceListPanl.SetActive(true);
        ListGold.text = backResult.gold.ToString();
        ListDiamond.text = backResult.diamonds.ToString();
        // Only active children are removed, which leaves any inactive template in place.
        foreach (Transform item in DiceListParent)
        {
            if (item.gameObject.activeSelf)
            {
                Destroy(item.gameObject);
                item.gameObject.SetActive(false);
            }
        }
        // Unlike SingleShow, this lists owned dice as well, with their new marker hidden.
        foreach (FragmentResult item in fragments)
        {
            DiceInfo info = DiceInfoMng.GetDiceInfo(GameInfo.cacheData.GetDiceID(item.block_id));
            if (info != null)
            {
                GameObject go = GameObject.Instantiate(DiceInstanc);
                go.transform.SetParent(DiceInstanc.transform.parent, false);
                go.SetActive(true);
                go.transform.Find("数量").GetComponent<Text>().text = "x" + item.number;
                go.transform.Find("名字").GetComponent<Text>().text = info.name;
                go.GetComponent<Image>().sprite = info.GetDiceSprite();
                if (GameInfo.cacheData.IsHaveDice(info.id))
                {
                    go.transform.Find("new").gameObject.SetActive(false);
                }
            }
        }
        // Counts fragment entries, not the sum of their numbers. Example: two entries of x10
        // commit 2.
        GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.ShouJiFangKuai, fragments.Length);
    }

    public void OpenBoxPanl(int quality_id,bool isEnough, Action onHitOK)
    {
        // Box id 0 and an empty url mean the open button only runs onHitOK and closes the panel.
        // onHitOK is stored after the call because the other overload clears it.
        OpenBoxPanl(0, quality_id,"",isEnough);
        this.onHitOK = onHitOK;
    }


    /// <summary>
    /// Resets the single and list views, then stores id, quality and url for the later open
    /// request. isEnough defaults to true.
    /// </summary>
    public void OpenBoxPanl(int id, int quality_id,string url,bool isEnough = true)
    {
        SingleShowPanl.SetActive(false);
        onHitOK = null;
        DiceListPanl.SetActive(false);
        boxUrl = url;
        RootPanl.gameObject.SetActive(true);
        BoxPanl.SetActive(true);
        NowID = id;
        this.quality_id = quality_id;
        TreasureBox treasure = TreasureBoxMng.GetTreasureBox(quality_id);
        Goldtex.text = treasure.gold_coin.ToString();
        RootPanl.transform.Find("宝箱/宝箱名字").GetComponent<Text>().text = treasure.treasure_chest;
        NumberTxt[0].text = "X" + treasure.ordinary_fragment_number;
        if (treasure.ordinary_fragment_number == 0)
        {
            NumberTxt[0].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            NumberTxt[0].transform.parent.gameObject.SetActive(true);
        }
        NumberTxt[1].text = "X" + treasure.rare_fragment_number;
        if (treasure.rare_fragment_number == 0)
        {
            NumberTxt[1].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            NumberTxt[1].transform.parent.gameObject.SetActive(true);
        }

        NumberTxt[2].text = "X" + treasure.epic_fragment_number;
        if (treasure.epic_fragment_number == 0)
        {
            NumberTxt[2].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            NumberTxt[2].transform.parent.gameObject.SetActive(true);
        }
        // Row visibility follows the second part of the legend parameter. The label shows one
        // number when both parts match and a range otherwise. Example: parts 1 and 3 give X1-3,
        // while 2 and 2 give X2.
        string[] legend_number = MyTools.GetParameter(treasure.legend_fragment_number);
        if (MyTools.ToInt(legend_number[1]) == 0)
        {
            NumberTxt[3].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            NumberTxt[3].transform.parent.gameObject.SetActive(true);
        }
        string text;
        if (legend_number[0] == legend_number[1])
            text = "X" + legend_number[0];
        else
            text = "X" + legend_number[0] + "-" + legend_number[1];
        NumberTxt[3].text = text;
        // The sprite is loaded from Resources by the table's icon name.
        BaoXiangImag.sprite = Resources.Load<Sprite>("宝箱/" + treasure.treasure_chest_icon);
        //判断骰子数量是否足够。如果不足够就置灰不可点击
        OpenBoxBtn.interactable = isEnough;
    }
    private void OpenBox(int id)
    {
        AudioMng.Instance?.PlayBoxOpen();
    }

    /// <summary>
    /// Falls back to the first table entry's animation when no box matches quality_id.
    /// </summary>
    private string IDToAnimName()
    {
        TreasureBox box = TreasureBoxMng.GetTreasureBox(quality_id);
        if (box != null)
            return box.cartoon_name;
        else
            return TreasureBoxMng.treasureBoxs[0].cartoon_name;
    }

    /// <summary>
    /// Closes every view at once, including the single and list views that ClosePanl leaves alone,
    /// and resets poolOpened.
    /// </summary>
    private void CloseDiceListPanl()
    {
        AudioMng.Instance?.PlayWindowClick();
        RootPanl.gameObject.SetActive(false);
        SingleShowPanl.gameObject.SetActive(false);
        DiceListPanl.SetActive(false);
        BoxPanl.SetActive(false);
        poolOpened = false;
        dicePoolPanl.gameObject.SetActive(false);
    }
}
