/*
 * Base battle manager and singleton for the dice defense fight. Awake sets Instance; Start builds
 * this side's MonsterCTRL and PlayerCTRL from the 2D scene, wires the dice buttons and, when a
 * second board exists, builds an opponent run by AIPlayer. Start then subscribes UIUpdate to
 * OnDiceLevelUpdate and calls the virtual Init last, for game modes. Spawning and monster queries
 * go through m_SelfCTRL, and modes override the hooks GetCanAttackMonster, AddSP, KillMonster and
 * LessenHP. After any SP or dice change, broadcasting OnDiceLevelUpdate refreshes the price, SP
 * and level texts through UIUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class FightMng : MonoBehaviour
{
    #region 数据
    /// <summary>
    /// 持有的怪物控制器
    /// </summary>
    protected MonsterCTRL m_SelfCTRL;
    public MonsterCTRL SelfCTRL { get { return m_SelfCTRL; } }
    /// <summary>
    /// 对方的怪物控制器
    /// </summary>
    protected MonsterCTRL m_OtherCTRL;
    public MonsterCTRL OtherCTRL { get { return m_OtherCTRL; } }
    /// <summary>
    /// 持有的玩家控制器
    /// </summary>
    public PlayerCTRL m_Player;

    /// <summary>
    /// AIPlayer
    /// </summary>
    public AIPlayer AIPlayer;

    /// <summary>
    /// 对方的玩家控制器
    /// </summary>
    protected PlayerCTRL m_OtherPlayer;

    /// <summary>
    /// Set in Awake, so it is available before any Start runs; the last FightMng awoken wins.
    /// </summary>
    public static FightMng Instance;

    public PopDiceDetails diceDetailsPanl;

    /// <summary>
    /// 2D场景根物体
    /// </summary>
    protected Transform Map2DRoot;

    /// <summary>
    /// 场景内生成物体的父物体
    /// </summary>
    public Transform SceneObject;

    /// <summary>
    /// 造成的伤害值
    /// </summary>
    public static float StrikeHarm;
    #endregion

    #region 出击控制
    Button CreateDiceBtn;// 召唤骰子的按钮
    Button[] DiceBtn;// 骰子按钮

    /// <summary>
    /// sp升级等级
    /// </summary>
    Text[] SpGradeTexts;
    Text[] SpUpgradeTxt;

    /// <summary>
    /// 骰子的价格
    /// </summary>
    Text DicePriceTxt;
    /// <summary>
    /// 持有的SP值
    /// </summary>
    Text HoldSp;
    /// <summary>
    /// 对方宠物的等级文本，//其他玩家的SP等级
    /// </summary>
    Text[] OtherGradeTexts;
    /// <summary>
    /// The opponent's four dice ids, 0 unless filled in; the second PlayerCTRL and its icons use
    /// them.
    /// </summary>
    public int[] OtherDices = new int[4];//其他玩家的骰子
    #endregion

    private void Awake()
    {
        Instance = this;
        StrikeHarm = GameInfo.StrikeHarm;
    }
    protected virtual void Init()
    {

    }
    private void Start()
    {
        // Order matters here: the player is built before m_SelfCTRL.Init, which needs it, and
        // before UICtrlInit, which reads its SelfDices.
        Map2DRoot = GameObject.Find("2D场景").transform;
        // 设置骰子详情弹窗
        diceDetailsPanl = GameObject.Find("Canvas").transform.Find("骰子详情弹窗").GetComponent<PopDiceDetails>();
        Transform UIRoot = GameObject.Find("Canvas/背景").transform;

        // 怪物控制器初始化
        m_SelfCTRL = new MonsterCTRL();

        m_Player = new PlayerCTRL(Map2DRoot.Find("我方格子合集"), GameInfo.DiceTeam, m_SelfCTRL);
        
        m_SelfCTRL.Init(Map2DRoot.Find("怪物池"), m_Player);

        SceneObject = Map2DRoot.Find("场景生成物");

        UICtrlInit(UIRoot.Find("交互UI"));//交互UI初始化

        // 对方: 有第二个棋盘的场景由AIPlayer操作
        var otherRoot = GameObject.Find("对方2D场景");
        // Without this scene object, m_OtherCTRL and m_OtherPlayer stay null and AIPlayer is never
        // turned on.
        if (otherRoot)
        {
            m_OtherCTRL = new MonsterCTRL();
            m_OtherPlayer = new PlayerCTRL(otherRoot.transform.Find("我方格子合集"), OtherDices, m_OtherCTRL);
            m_OtherCTRL.Init(otherRoot.transform.Find("怪物池"), m_OtherPlayer);
            AIPlayer.playerCTRL = m_OtherPlayer;
            AIPlayer.gameObject.SetActive(true);
            OtherUIInit(UIRoot.Find("UI/对方"));
            OtherLevneText();
        }

        EventCenter.AddListener(EventCenter.EventKey.OnDiceLevelUpdate, UIUpdate);
        // Runs last, so subclasses see every controller and UI reference.
        Init();

    }
    protected void Clean()
    {
        // Clears only this side's player.
        m_Player.Clean();

    }

    /// <summary>
    /// 交互UI初始化
    /// </summary>
    /// <param name="uiRoot"></param>
    void UICtrlInit(Transform uiRoot)
    {
        CreateDiceBtn = uiRoot.Find("出击").GetComponent<Button>();

        CnaCreateDiceBtn = CreateDiceBtn.transform.Find("可出击").gameObject;

        DicePriceTxt = uiRoot.Find("出击/骰子价格").GetComponent<Text>();
        HoldSp = uiRoot.Find("SP背景/持有的SP").GetComponent<Text>();


        // 骰子等级升级按钮
        var Buttons = uiRoot.Find("可选骰子");
        // Arrays are sized from the 可选骰子 children, while the loop below runs over SelfDices, so
        // there must be at least as many children as dice.
        DiceBtn = new Button[Buttons.childCount];
        SpUpgradeTxt = new Text[DiceBtn.Length];

        CreateDiceBtn.onClick.AddListener(CreateDice);//给骰子出击按钮添加事件

        // 获取四个按钮
        int index = 0;
        foreach (Transform child in Buttons)
        {
            DiceBtn[index] = child.GetComponent<Button>();
            index++;
        }
        //给四个按钮添加图片和事件
        SpGradeTexts = new Text[DiceBtn.Length];
        for (int i = 0; i < m_Player.SelfDices.Length; i++)
        {
            var info = DiceInfoMng.GetDiceInfo(m_Player.SelfDices[i]);
            info.ResourceLoad();
            DiceBtn[i].image.sprite = info.GetDiceSprite();
            // Copies the id into a local so each button's lambda keeps its own id rather than the
            // shared loop variable.
            int id =  m_Player.SelfDices[i];
            SpGradeTexts[i] = DiceBtn[i].transform.Find("Text").GetComponent<Text>();
            SpUpgradeTxt[i] = DiceBtn[i].transform.Find("SP升级量/Text").GetComponent<Text>();

            // 骰子详情按钮
            DiceBtn[i].transform.Find("骰子详情").GetComponent<Button>().onClick.AddListener(()=>diceDetailsPanl.OpenPanl(id));//点击四个骰子,打开详情弹窗

            DiceBtn[i].onClick.AddListener(()=>m_Player.SpUpgrade(id));

            // 加载sp表
            SpGradeTexts[i].text = "LV." + m_Player.IDAmdSPGrade[id].ToString();
            //升级的sp
            SpUpgradeTxt[i].text = m_Player.GetUpgradeSp(id).ToString();

            // Sets the same price and SP texts on every pass of the loop.
            DicePriceTxt.text = m_Player.DicePrice.ToString();
            HoldSp.text = m_Player.SP.ToString();
        }
    }
    /// <summary>
    /// 获取我方或对方玩家
    /// </summary>
    /// <param name="player">我方玩家</param>
    /// <returns></returns>
    public PlayerCTRL GetFaceDice(PlayerCTRL player)
    {
        // Returns the other side; with no second board, passing m_Player returns null.
        if (player == m_Player) return m_OtherPlayer;
        return m_Player;
    }

    /// <summary>
    /// Goes up only in the two first-time branches below, so it stops at 2.
    /// </summary>
    int createNumber;//创建骰子的数量
    GameObject CnaCreateDiceBtn;
    /// <summary>
    /// 出击按钮的点击处理方式
    /// </summary>
    void CreateDice()
    {
        //设置前两次出击生成固定位置的骰子
        if (createNumber == 0 && PlayerPrefs.GetInt("初次") <= 0)
        {
            m_Player.CreatePosDiceUnit(m_Player.DiceGrids[6]);

            createNumber++;

            //骰子的当前价格赋值
            DicePriceTxt.text = m_Player.DicePrice.ToString();
            HoldSp.text = m_Player.SP.ToString();
            EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);

            return;
        }
        if (createNumber == 1  && PlayerPrefs.GetInt("初次") <= 0)
        {
            m_Player.CreatePosDiceUnit(m_Player.DiceGrids[7]);//第二次出击生成的骰子
            PlayerPrefs.SetInt("初次", 1);
            DicePriceTxt.text = m_Player.DicePrice.ToString();
            HoldSp.text = m_Player.SP.ToString();

            createNumber++;
            EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);
            return;
        }
        m_Player.CreateRandomPosDiceUnit();

        DicePriceTxt.text = m_Player.DicePrice.ToString();
        HoldSp.text = m_Player.SP.ToString();

        AudioMng.Instance?.PlayPanlClick();
        EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);
    }

    /// <summary>
    /// 双方UI初始化
    /// </summary>
    void OtherUIInit(Transform uiRoot)
    {

        Image[] images = uiRoot.transform.Find("骰子小图标").GetComponentsInChildren<Image>();
        OtherGradeTexts = new Text[images.Length];
        // Loops over OtherDices (4 entries), so at least four child Images are needed.
        for (int i = 0; i < OtherDices.Length; i++)
        {
            var info = DiceInfoMng.GetDiceInfo(OtherDices[i]);
            images[i].sprite = info.GetThumbnail();
            OtherGradeTexts[i] = images[i].transform.Find("SP等级").GetComponent<Text>();
        }
    }

    public void OtherLevneText()
    {
        for (int i = 0; i < OtherDices.Length; i++)
        {
            var sp = m_OtherPlayer.IDAmdSPGrade[OtherDices[i]];
            // The opponent's level 7 is shown as LV.MAX.
            if (sp == 7) OtherGradeTexts[i].text = "LV.MAX";
            else OtherGradeTexts[i].text = "LV." + sp;
        }
    }

    #region API
    /// <summary>
    /// 怪物生成 
    /// </summary>
    /// <param name="hp">生命值</param>
    /// <param name="speed">移动速度</param>
    /// <param name="sp">击杀获得的sp数量</param>
    /// <returns></returns>
    public MonsterBase MonsterCreate(int hp, float speed, int sp, EMonsterType monsterType, MonsterWay way = null)
    {
        return m_SelfCTRL.MonsterCreate(hp, speed, sp, monsterType, way);
    }
    /// <summary>
    /// 生成BOSS
    /// </summary>
    /// <param name="hp"></param>
    /// <param name="speed"></param>
    /// <param name="sp"></param>
    /// <param name="info"></param>
    public void BossCreate(int hp, float speed, int sp, BossInfo info)
    {
        m_SelfCTRL.BossCreate(hp, speed, sp, info);
    }
    /// <summary>
    /// 是否存在怪物
    /// </summary>
    /// <returns></returns>
    public bool IsHaveMonster()
    {
        // Same check as IsHaveSelfMonster, on this side's controller only.
        if (m_SelfCTRL.Monsters.Count <= 0) return false;
        return true;
    }

    //打开详情面板
    public void OpenDiceDetailsPanl(int id)
    {
        diceDetailsPanl.OpenPanl(id);
    }

    public bool IsHaveSelfMonster()
    {
        if (m_SelfCTRL.Monsters.Count <= 0) return false;
        return true;
    }
    public bool IsHaveOtherMonster()
    {
        // Needs the second board; otherwise m_OtherCTRL is null.
        if (m_OtherCTRL.Monsters.Count <= 0) return false;
        return true;
    }
    #endregion


    /// <summary>
    /// 获取可攻击目标 子类实现
    /// </summary>
    /// <param name="monsterCTRL"></param>
    /// <returns></returns>
    public virtual List<MonsterBase> GetCanAttackMonster(MonsterCTRL monsterCTRL) => null;
    /// <summary>
    /// 击杀带来的sp处理方式
    /// </summary>
    /// <param name="monsterBase"></param>
    public virtual void AddSP(MonsterBase monsterBase)
    {
        // The base adds no SP; overrides add SP first and then call this to refresh the text and
        // dice UI.
        HoldSp.text = m_Player.SP.ToString();

        //这里进行2DOtp骰子升级文本刷新
        EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);
    }
    public virtual void AddSP(int sp)
    {
        // Adds straight to this side's player, unlike the MonsterBase overload.
        m_Player.SP += sp;
        HoldSp.text = m_Player.SP.ToString();

        //这里进行2DOtp骰子升级文本刷新
        EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);
    }

    /// <summary>
    /// 击杀怪物 子类实现
    /// </summary>
    /// <param name="monsterBase"></param>
    public virtual void KillMonster(MonsterBase monsterBase)
    {

    }

    /// <summary>
    /// 血量减少方式
    /// </summary>
    public virtual void LessenHP(MonsterCTRL m_MonsterCTRL)
    {
        // Every dice unit plays its hit animation on each life lost.
        foreach (var item in m_Player.AllDiceUnit)
        {
            item.PlayHitAnim();
        }
    }
    #region UI管理
    public void UIUpdate()
    {
        DicePriceTxt.text = m_Player.DicePrice.ToString();
        HoldSp.text = m_Player.SP.ToString();
        // The 可出击 indicator shows only when the player can afford the next dice.
        if (m_Player.DicePrice <= m_Player.SP)
            CnaCreateDiceBtn.SetActive(true);
        else
            CnaCreateDiceBtn.SetActive(false);

        for (int i = 0; i < m_Player.SelfDices.Length; i++)
        {
            var up = m_Player.GetUpgradeSp(m_Player.SelfDices[i]);
            // GetUpgradeSp returns -1 at max level, which is shown as MAX.
            if (up == -1) SpUpgradeTxt[i].text = "MAX";
            else SpUpgradeTxt[i].text = up.ToString();       

            // The upgrade button is disabled while the cost is above the SP held.
            if (up > m_Player.SP)
            {
                DiceBtn[i].interactable = false;
            }
            else
            {
                DiceBtn[i].interactable = true;
            }

            // 加载sp表
            if (m_Player.IDAmdSPGrade[m_Player.SelfDices[i]] == 5)
                SpGradeTexts[i].text = "LV.MAX";
            else
                SpGradeTexts[i].text = "LV." + m_Player.IDAmdSPGrade[m_Player.SelfDices[i]].ToString();
        }
    }
    #endregion

    public virtual void OnDestroy()
    {
        // Stops the event from calling UIUpdate on this component after it is destroyed.
        EventCenter.RemoveListener(EventCenter.EventKey.OnDiceLevelUpdate, UIUpdate);
    }
}
