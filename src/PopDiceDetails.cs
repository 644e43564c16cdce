/*
 * Shows one dice's details in a Unity panel and lets the player upgrade or use it. OpenPanl stores
 * the dice id, calls Init to find the child widgets and wire the buttons, and fills the static
 * stats from DiceInfoMng. For an owned dice it also posts a request whose reply, BackData, sets
 * the level and the upgrade button. The upgrade button posts a second request; its reply,
 * CallBack, updates gold and fragments and asks for the dice info again. Two label-toggled buttons
 * switch between the point-upgrade panel and an SP preview that highlights stats, and OnDisable
 * clears that preview.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 骰子详情UI
/// </summary>
public class PopDiceDetails : MonoBehaviour
{
    /// <summary>
    /// 高亮颜色
    /// </summary>
    public Color highlight;
    /// <summary>
    /// 常规颜色
    /// </summary>
    public Color normal;
    /// <summary>
    /// 骰子炮口属性界面
    /// </summary>
    public Text[] gunTxt;

    /// <summary>
    /// 选择骰子界面
    /// </summary>
    public SelectDicePanl selectDicePanl;

    /// <summary>
    /// 炮口Id
    /// </summary>
    private int id;

    /// <summary>
    /// 骰子Img
    /// </summary>
    private Image DiceImg;

    /// <summary>
    /// 升级需要碎片
    /// </summary>
    private PiecesProgress piecesProgress;
    
    /// <summary>
    /// 升级按钮
    /// </summary>
    private Button GoldUpgradeBtn;
    /// <summary>
    /// 升级消耗
    /// </summary>
    private Text GoldUpgradeTxt;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private Button MaxCloseBtn,CloseBtn;
    /// <summary>
    /// 点数提升
    /// </summary>
    private Button DianShuTiSheng;
    /// <summary>
    /// SP科技
    /// </summary>
    private Button SPTiSheng;
    /// <summary>
    /// 点数提升面板
    /// </summary>
    private GameObject DianShuPanl;
    /// <summary>
    /// 背景
    /// </summary>
    private Transform UI;
    /// <summary>
    /// 骰子名称Txt
    /// </summary>
    private Text DiceName;
    /// <summary>
    /// 骰子品质Txt
    /// </summary>
    private Text DicePingZhi;
    /// <summary>
    /// 骰子简介Txt
    /// </summary>
    private Text DiceJeiShao;
    /// <summary>
    /// 级别Txt
    /// </summary>
    private Text JiBeiTxt;
    /// <summary>
    /// 说明Txt
    /// </summary>
    private Text ShuoMing;
    /// <summary>
    /// 攻击特效
    /// </summary>
    
    private Text GongJiTeXiao;
    /// <summary>
    /// 攻击力Txt
    /// </summary>
    private Text GongJiLi;
    /// <summary>
    /// 攻击速度Txt
    /// </summary>
    private Text GongJiSuDu;
    /// <summary>
    /// 目标Txt
    /// </summary>
    private Text MuBiao;
    /// <summary>
    /// 攻击力增量Txt
    /// </summary>
    private Text GongJiLiZL;
    /// <summary>
    /// 攻击速度增量Txt
    /// </summary>
    private Text GongJiSuDuZL;
    /// <summary>
    /// 技能1Txt
    /// </summary>
    private Text JiNeng1Txt;
    /// <summary>
    /// 技能1数值
    /// </summary>
    private Text LeiRong1;

    /// <summary>
    /// 增量1Txt
    /// </summary>
    private Text ZengLiang1;
    /// <summary>
    /// 技能2Txt
    /// </summary>
    private Text JiNeng2Txt;
    /// <summary>
    /// 技能2数值
    /// </summary>
    private Text leiRong2;
    /// <summary>
    /// 增量2
    /// </summary>
    private Text ZengLiang2;

    /// <summary>
    /// 攻击力Img
    /// </summary>
    private Image GongJiLiImg;

    /// <summary>
    /// 攻击速度Img
    /// </summary>
    private Image GongJiSuDuImg;

    /// <summary>
    /// 技能1Img
    /// </summary>
    private Image JiNeng1;
    /// <summary>
    /// 技能2Img
    /// </summary>
    private Image JiNeng2;

    /// <summary>
    /// 技能1图标
    /// </summary>
    private Image JiNeng1Img;
    /// <summary>
    /// 技能2图标
    /// </summary>
    private Image JiNeng2Img;

    /// <summary>
    /// 骰子基础数据
    /// </summary>
    private DiceInfo dasics;
    /// <summary>
    /// 使用按钮
    /// </summary>
    private Button useBtn;

    /// <summary>
    /// OpenPanl also calls Init, so the widgets are ready whichever of the two runs first.
    /// </summary>
    public void Start()
    {
        Init();
    }

    //初始化
    private void Init()
    {
        // UI is set early in Init, so a non-null UI means this already ran; returning here keeps
        // each button from gaining a second listener, which would run its handler twice per click.
        if (UI)
            return;
        // Inactive children are included because OpenPanl hides the progress bar for dice the
        // player does not own.
        piecesProgress = GetComponentInChildren<PiecesProgress>(true);
        // The lookups below use hierarchy paths under 背景. A path that does not match makes Find
        // return null, and the GetComponent call on it then throws.
        UI = transform.Find("背景");
        DiceImg = UI.Find("上部UI/骰子Img").GetComponent<Image>();
        // This close button sits on the root transform, not under the background. It and CloseBtn
        // both call Close.
        MaxCloseBtn = transform.Find("关闭").GetComponent<Button>();
        DiceName = UI.transform.Find("上部UI/信息/名字").GetComponent<Text>();
        DicePingZhi = UI.transform.Find("上部UI/信息/品质").GetComponent<Text>();
        JiBeiTxt = UI.transform.Find("上部UI/信息/级别").GetComponent<Text>();
        ShuoMing = UI.transform.Find("上部UI/信息/说明").GetComponent<Text>();
        GongJiTeXiao = UI.transform.Find("中部UI/详情/攻击特效/Text").GetComponent<Text>();
        GongJiLi = UI.transform.Find("中部UI/详情/攻击力/Text").GetComponent<Text>();
        GongJiSuDu = UI.transform.Find("中部UI/详情/攻击速度/Text").GetComponent<Text>();
        MuBiao = UI.transform.Find("中部UI/详情/目标/Text").GetComponent<Text>();

        GongJiLiZL = UI.transform.Find("中部UI/详情/攻击力/增量").GetComponent<Text>();
        GongJiSuDuZL = UI.transform.Find("中部UI/详情/攻击速度/增量").GetComponent<Text>();

        JiNeng1Txt = UI.transform.Find("中部UI/详情/1/标题").GetComponent<Text>();
        LeiRong1 = UI.transform.Find("中部UI/详情/1/Text").GetComponent<Text>();
        ZengLiang1 = UI.transform.Find("中部UI/详情/1/增量").GetComponent<Text>();
        JiNeng2Txt = UI.transform.Find("中部UI/详情/2/标题").GetComponent<Text>();
        leiRong2 = UI.transform.Find("中部UI/详情/2/Text").GetComponent<Text>();
        ZengLiang2 = UI.transform.Find("中部UI/详情/2/增量").GetComponent<Text>();
        CloseBtn = UI.transform.Find("关闭").GetComponent<Button>();
        DianShuTiSheng = UI.transform.Find("上部UI/点数提升Btn").GetComponent<Button>();
        SPTiSheng = UI.transform.Find("上部UI/SP科技Btn").GetComponent<Button>();
        DianShuPanl = UI.transform.Find("中部UI/点数提升").gameObject;
        GongJiLiImg = UI.transform.Find("中部UI/详情/攻击力").GetComponent<Image>();
        GongJiSuDuImg = UI.transform.Find("中部UI/详情/攻击速度").GetComponent<Image>();
        JiNeng1 = UI.transform.Find("中部UI/详情/1").GetComponent<Image>();
        JiNeng2 = UI.transform.Find("中部UI/详情/2").GetComponent<Image>();

        JiNeng1Img = UI.transform.Find("中部UI/详情/1/1/Image").GetComponent<Image>();
        JiNeng2Img = UI.transform.Find("中部UI/详情/2/1/Image").GetComponent<Image>();

        GoldUpgradeBtn = UI.transform.Find("底部UI/升级使用/升级").GetComponent<Button>();
        useBtn = UI.transform.Find("底部UI/升级使用/使用").GetComponent<Button>();
        // The cost label is a child of the upgrade button, so it is found from the button rather
        // than from UI.
        GoldUpgradeTxt = GoldUpgradeBtn.transform.Find("消耗").GetComponent<Text>();

        // Each button gets exactly one listener, because the early return above stops Init from
        // running twice.
        DianShuTiSheng.onClick.AddListener(ShowPaoKou);
        SPTiSheng.onClick.AddListener(SpBtnEvn);
        CloseBtn.onClick.AddListener(Close);
        MaxCloseBtn.onClick.AddListener(Close);
        GoldUpgradeBtn.onClick.AddListener(GoldUpgrade);
        useBtn.onClick.AddListener(ShiYong);
    }

    /// <summary>
    /// 使用骰子
    /// </summary>
    private void ShiYong()
    {
        // The stored id is handed to the selection panel, and then this panel hides itself.
        selectDicePanl.StartUseDice(id);
        Close();
    }
    /// <summary>
    /// 骰子升级
    /// </summary>
    private void GoldUpgrade()
    {
        // The button is disabled before the request goes out, so repeat clicks cannot queue more
        // upgrades. Only the success path in CallBack can enable it again.
        GoldUpgradeBtn.interactable = false;
        NetworkRequest<UpInfo> request = new NetworkRequest<UpInfo>("userapp/v1.User_block/getBlockUpgrade", CallBack, true);
        // The server names dice by block_id, which is looked up from the local id in the cache.
        int block_id= GameInfo.cacheData.GetBlock_id(id);
        request.AddKeyValue("block_id", block_id);
        NetworkMng.Instance.AddPOSTRequest(request,this);
    }
    /// <summary>
    /// 升级回调
    /// </summary>
    /// <param name="upInfo"></param>
    /// <param name="code"></param>
    /// <param name="errMsg"></param>
    private void CallBack(UpInfo upInfo, int code, string errMsg)
    {
        // When CodeAnalysis returns false, nothing below runs and the upgrade button stays
        // disabled.
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            // Other listeners get the dice id and the full reply, so they can refresh their own
            // views of this dice.
            EventCenter.Broadcast(EventType.SINGLEDICE_UP, id, upInfo);
            // The gold value from the reply is passed on to the account info.
            GameInfo.accountInfo.RefreshBaseInfo(upInfo.gold);
            // the new level and next cost come from the dice's own info
            UpDataDiceInfo();
            // This three-argument form takes the fragment counts from the reply. OpenPanl uses the
            // overload that takes only the id.
            piecesProgress.Show(upInfo.debris_num, upInfo.expend_debris, upInfo.is_have);
            // Both resources must cover the next cost. For example, gold 500 against a cost of 300
            // passes, but 10 fragments against 20 needed fails, so the button is disabled.
            if (upInfo.gold >= upInfo.expend_gold && upInfo.debris_num >= upInfo.expend_debris)
            {
                GoldUpgradeBtn.interactable = true;
            }
            else
            {
                GoldUpgradeBtn.interactable = false;
            }
            // Each successful upgrade adds one to the matching daily task.
            GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.ShenJiFangKuai, 1);
        }

    }

    /// <summary>
    /// 数据回调
    /// </summary>
    /// <param name="diceInfo"></param>
    /// <param name="code"></param>
    /// <param name="errMsg"></param>
    public void BackData(SingleDiceInfo diceInfo, int code, string errMsg)
    {
        // This level from the server replaces the cached level that OpenPanl wrote.
        JiBeiTxt.text = diceInfo.level +"级";
        // An upgrade_state of 0 hides the whole upgrade button and returns before the cost label
        // is set. OpenPanl shows the button again the next time an owned dice opens.
        if (diceInfo.upgrade_state == 0)
        {
            GoldUpgradeBtn.gameObject.SetActive(false);
            return;
        }
        // The server's cost replaces the local-table cost that OpenPanl showed.
        GoldUpgradeTxt.text = diceInfo.expend_gold.ToString();
        // All three tests must hold. For example, 12 fragments for a cost of 10, 1000 gold for a
        // cost of 800, and state 1 enable the button. Any other nonzero state leaves the button
        // visible but disabled.
        if (diceInfo.debris_num >= diceInfo.expend_debris && GameInfo.accountInfo.gold >= diceInfo.expend_gold && diceInfo.upgrade_state == 1)
        {
            GoldUpgradeBtn.interactable = true;
        }
        else
        {
            GoldUpgradeBtn.interactable = false;
        }
    }
    //请求骰子某一信息
    private void UpDataDiceInfo()
    {
        // The same id-to-block_id mapping as in GoldUpgrade.
        int block_id = GameInfo.cacheData.GetBlock_id(id);
        // The reply goes to BackData, for both the opening request and the refresh after an
        // upgrade.
        NetworkRequest<SingleDiceInfo> request = new NetworkRequest<SingleDiceInfo>("userapp/v1.User_block/getUserBlockOnes", BackData,isDebug:false);
        request.AddKeyValue("block_id", block_id);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }
    /// <summary>
    /// 打开炮口详情
    /// </summary>
    /// <param name="id"></param>
    public void OpenPanl(int id)
    {
        // The id is stored before anything else because ShiYong, GoldUpgrade and UpDataDiceInfo
        // all read it later.
        this.id = id;
        Init();
        // The button starts disabled, and only BackData or CallBack can enable it once a reply
        // arrives.
        GoldUpgradeBtn.interactable = false;
        if (GameInfo.cacheData.IsHaveDice(id))
        {
            GoldUpgradeBtn.gameObject.SetActive(true);
            useBtn.gameObject.SetActive(true);
            piecesProgress.gameObject.SetActive(true);
            // This overload takes only the dice id. After an upgrade, CallBack uses the
            // three-argument form with counts from the server.
            piecesProgress.Show(id);
            // BackData weighs the cost against the account's gold: it is loaded first (requests run in order).
            GameInfo.accountInfo.RefreshBaseInfo();
            UpDataDiceInfo();
        }
        else
        {
            piecesProgress.gameObject.SetActive(false);
            useBtn.gameObject.SetActive(false);
        }
        // The panel is activated before its texts are filled, but all of this happens within the
        // same call.
        gameObject.SetActive(true);
        // Until BackData arrives, the cost shown comes from the local table.
        GoldUpgradeTxt.text = DiceInfoMng.GetGoldConsume(id).gold.ToString();
        dasics = DiceInfoMng.GetDiceInfo(id);
        DiceImg.sprite = dasics.GetDiceSprite();
        DiceName.text = dasics.name;
        DicePingZhi.text = dasics.GetRarity();
        JiBeiTxt.text= GameInfo.cacheData.GetLevel(id) + "级" ;
        ShuoMing.text = dasics.txt;
        GongJiTeXiao.text = $"{dasics.attack_effect}";
        // A value of 0 from GetATK(1) is shown as "---", not as a zero. Attack speed and both
        // skills below follow the same rule.
        if (dasics.GetATK(1) == 0)
        {
            GongJiLi.text = "---";
        }
        else
        {
            GongJiLi.text =$"{dasics.GetATK(1)}";
        }
        if (dasics.GetATKSpeed(1) == 0)
        {
            GongJiSuDu.text = "---";
        }
        else
        {
            GongJiSuDu.text = $"{dasics.GetATKSpeed(1)}";
        }
        MuBiao.text = $"{dasics.GetTargetString()}";
        // Each of skill_txt, the GetSkill(1) result and the parsed unit list is indexed at 0 and
        // 1, so each needs at least two entries.
        string[] str = dasics.skill_txt;
        float[] level = dasics.GetSkill(1);
        JiNeng1Txt.text = str[0];
        if (level[0] == 0)
        {
            LeiRong1.text = "---";
        }
        else
        {
            LeiRong1.text = $"{level[0]}";
            // When the first unit parameter is "%", the value is scaled by 100 with one decimal
            // place. For example, 0.25 becomes "25.0%".
            if (MyTools.GetParameter(dasics.diceDasicss.unit)[0]=="%")
            {
                LeiRong1.text = $"{level[0]*100:f1}%";
            }
        }
        JiNeng2Txt.text = str[1];
        if (level[1] == 0)
        {
            leiRong2.text = "---";
        }
        else
        {
            leiRong2.text = $"{level[1]}";
            if (MyTools.GetParameter(dasics.diceDasicss.unit)[1] == "%")
            {
                // The second skill is scaled by 100 without a format string. For example, 0.25
                // becomes "25%", with no fixed decimal place.
                leiRong2.text = $"{level[1]*100}%";
            }
        }
        // The loop is bounded by gunTxt, so dasics.gunText must have at least as many entries as
        // gunTxt.
        for (int i = 0; i < gunTxt.Length; i++)
        {
            gunTxt[i].text = dasics.gunText[i];
        }
        JiNeng1Img.sprite = dasics.Getskill1Sprite();
        JiNeng2Img.sprite = dasics.Getskill2Sprite();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Hiding the object makes Unity call OnDisable, which clears the SP preview.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点数提升
    /// </summary>
    private void ShowPaoKou()
    {
        // The button's own label holds the toggle state. "点数提升" means the panel is closed, and
        // "取消查看" means it is open.
        Text text =DianShuTiSheng.GetComponentInChildren<Text>();
        if (text.text.Equals("点数提升"))
        {
            Text text2 = SPTiSheng.GetComponentInChildren<Text>();
            text2.text = "SP科技";
            // Opening the point panel also ends the SP preview and resets the SP label, so only
            // one view is shown at a time.
            SpSet(false);
            DianShuPanl.SetActive(true);
            text.text = "取消查看";
        }
        else
        {
            // This branch runs when the label reads anything other than "点数提升", and it closes the
            // panel.
            DianShuPanl.SetActive(false);
            text.text = "点数提升";
        }
    }
    /// <summary>
    /// sp科技
    /// </summary>
    private void SpBtnEvn()
    {
        // This uses the same label-as-state pattern, with "SP科技" meaning the preview is off.
        Text text = SPTiSheng.GetComponentInChildren<Text>();
        if (text.text.Equals("SP科技"))
        {
            DianShuPanl.SetActive(false);
            Text text2 = DianShuTiSheng.GetComponentInChildren<Text>();
            text2.text = "点数提升";
            text.text = "取消查看";
            // The point panel is hidden and its label reset above before the preview is drawn.
            SpYuLan();
        }
        else
        {
            text.text = "SP科技";
            SpSet(false);
        }
    }

    /// <summary>
    /// SP预览
    /// </summary>
    private void SpYuLan()
    {
        // All four increment labels are shown first, and then each one whose value is 0 is hidden
        // again. Each getter is called with the argument 2.
        SpSet(true);
        float speed = dasics.sPGradeInfoTable.GetSpSpeed(2);
        int atk = dasics.sPGradeInfoTable.GetSpAtk(2);
        float[] skill = dasics.sPGradeInfoTable.GetSkill(2);

        // For example, a speed of 0.2 gives the highlight color and "+0.2". A speed of 0 hides the
        // label, and the row keeps the normal color that SpSet(false) set earlier.
        if (speed!=0)
        {
            GongJiSuDuImg.color = highlight;
            GongJiSuDuZL.text = string.Concat("+", speed);
        }
        else
        {
            GongJiSuDuZL.gameObject.SetActive(false);
        }

        if (atk!=0)
        {
            GongJiLiImg.color = highlight;
            GongJiLiZL.text = string.Concat("+", atk);
        }
        else
        {
            GongJiLiZL.gameObject.SetActive(false);
        }

        if (skill[0] != 0)
        {
            JiNeng1.color = highlight;
            ZengLiang1.text = string.Concat("+", skill[0]);
        }
        else
        {
            ZengLiang1.gameObject.SetActive(false);
        }

        if (skill[1]!=0)
        {
            JiNeng2.color = highlight;
            ZengLiang2.text = string.Concat("+", skill[1]);
        }
        else
        {
            ZengLiang2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sp展示
    /// </summary>
    /// <param name="isOn"></param>
    private void SpSet(bool isOn)
    {
        // With true, this only shows the labels, and SpYuLan sets the colors. With false, it also
        // puts all four rows back to the normal color.
        GongJiSuDuZL.gameObject.SetActive(isOn);
        GongJiLiZL.gameObject.SetActive(isOn);
        ZengLiang1.gameObject.SetActive(isOn);
        ZengLiang2.gameObject.SetActive(isOn);
        if (!isOn)
        {
            GongJiSuDuImg.color = normal;
            GongJiLiImg.color = normal;
            JiNeng1.color = normal;
            JiNeng2.color = normal;
        }
    }

    /// <summary>
    /// Only the SP preview and its label are reset here. The point-upgrade panel and its button
    /// label keep their state until they are toggled again.
    /// </summary>
    private void OnDisable()
    {
        // Inactive children are included because this runs while the object is being disabled.
        Text text = SPTiSheng.GetComponentInChildren<Text>(true);
        SpSet(false);
        text.text = "SP科技";
    }

    /// <summary>
    /// 升级回馈
    /// </summary>
    public class UpInfo
    {
        /// <summary>
        /// 金币数量
        /// </summary>
        public int gold;
        /// <summary>
        /// 金币消耗
        /// </summary>
        public int expend_gold;
        /// <summary>
        /// 碎片数量
        /// </summary>
        public int debris_num;
        /// <summary>
        /// 碎片消耗
        /// </summary>
        public int expend_debris;
        /// <summary>
        /// 是否拥有
        /// </summary>
        public int is_have;
    }
}
