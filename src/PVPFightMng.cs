/*
 * Runs a player-versus-AI match in which each side starts with three lives. Init caches UI, wires
 * the surrender dialog and the result button, creates the PVPAppearCTRL and calls StartFlow.
 * StartFlow starts parallel coroutines: the appear routine, a half-second scheduler that turns due
 * timestamps in SelfTime and OtherTime into ordinary monsters, timed HP and speed spawns for both
 * sides, and a boss countdown. KillMonster feeds the scheduler by queuing spawns for the opposite
 * side, LessenHP removes a life and redraws the hearts, and FightEnd stops everything and shows
 * the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PVPFightMng : FightMng
{
    private PVPAppearCTRL pVPAppearCTRL;

    /// <summary>
    /// Time.time values at which an ordinary monster is due on the own side. KillMonster appends
    /// them, and CreateKillMonster removes each one once it is due.
    /// </summary>
    private List<float> SelfTime = new List<float>();
    private List<float> OtherTime = new List<float>();

    private Transform UIRoot;
    private Image[] SelfHPImg;
    private Image[] OtherHPImg;

    private Text SelfName;
    private Text OtherName;

    private Image[] SelfCrown;
    private Image[] OtherCrown;

    private GameObject SelfHuoSheng;
    private GameObject OtherHuoSheng;

    private GameObject BiSaiJeiGuo;
    private Button QueDing;
    //Boss
    public Image BossRangeImg;
    public Transform BossRangePanl;

    public Image BossInfoImg;
    public Text BossTimeTxt;
    /// <summary>
    /// Counted down by BossTimeShow every frame; the label turns blank once it reaches zero.
    /// </summary>
    public float BossTime;

    //投降相关
    private Button TouXiang;
    private Button QueDingBTN;
    private Button QuXiao;
    private GameObject TouXiangpanl;

    private Coroutine appearCoroutine;

    /// <summary>
    /// Lives per side; LessenHP lowers them, and the result panel shows one crown per life left.
    /// </summary>
    private int SelfHP = 3;
    private int OtherHP = 3;

    protected override void Init()
    {
        GameInfo.pattern = EPattern.PVP;
        UIRoot = GameObject.Find("Canvas/背景/UI").transform;
        SelfHPImg = UIRoot.Find("我方/血量").GetComponentsInChildren<Image>();
        OtherHPImg = UIRoot.Find("敌方/血量").GetComponentsInChildren<Image>();
        SelfName = UIRoot.Find("我方/名字/Text").GetComponent<Text>();
        OtherName = UIRoot.Find("敌方/名字/Text").GetComponent<Text>();
        SelfCrown = UIRoot.Find("比赛结果/我方/皇冠").GetComponentsInChildren<Image>(true);
        OtherCrown = UIRoot.Find("比赛结果/敌方/皇冠").GetComponentsInChildren<Image>(true);
        SelfHuoSheng = UIRoot.Find("比赛结果/我方/获胜").gameObject;
        OtherHuoSheng = UIRoot.Find("比赛结果/敌方/获胜").gameObject;
        BiSaiJeiGuo = UIRoot.Find("比赛结果").gameObject;
        QueDing = UIRoot.Find("比赛结果/确定").GetComponent<Button>();

        BossRangeImg = UIRoot.Find("Boss随机/Boss图标").GetComponent<Image>();
        BossRangePanl = UIRoot.Find("Boss随机");

        BossInfoImg = UIRoot.Find("Boss时间/Image").GetComponent<Image>();
        BossTimeTxt = UIRoot.Find("Boss时间/Text").GetComponent<Text>();

        Transform bg = GameObject.Find("Canvas/背景/交互UI").transform;
        TouXiang = bg.Find("投降").GetComponent<Button>();
        TouXiangpanl = GameObject.Find("Canvas/背景/投降面板");
        QueDingBTN = TouXiangpanl.transform.Find("确定").GetComponent<Button>();
        QuXiao = TouXiangpanl.transform.Find("取消").GetComponent<Button>();
        QuXiao.onClick.AddListener(delegate
        {
            TouXiangpanl.SetActive(false);
        });

        TouXiang.onClick.AddListener(delegate
        {
            TouXiangpanl.SetActive(true);
        });
        // Confirming surrender goes through TouXiangEvent; cancelling only hides the panel.
        QueDingBTN.onClick.AddListener(TouXiangEvent);

        OtherName.text = "AI";
        SelfName.text = ConfigMng.GetPlayerName();

        QueDing.onClick.AddListener(()=>
        {
            SceneManager.LoadScene("Main");
        });

        // The appear controller must exist before StartFlow, because every spawn routine reads its
        // HP and SP values.
        pVPAppearCTRL = new PVPAppearCTRL(this);
        StartFlow();
    }

    private void TouXiangEvent()
    {
        TouXiangpanl.SetActive(false);
        // Zeroing SelfHP before FightEnd leaves the player with no crowns on the result panel.
        SelfHP = 0;
        FightEnd(false);
    }

    /// <summary>
    /// Each routine loops forever and ends only through StopAllCoroutines in FightEnd.
    /// </summary>
    public void StartFlow()
    {
        appearCoroutine = StartCoroutine(pVPAppearCTRL.Appear());

        StartCoroutine(CreateKillMonster());

        StartCoroutine(CreateHPMonster());

        StartCoroutine(CreateSpeedMonster());

        StartCoroutine(BossTimeShow());
    }

    /// <summary>
    /// 显示Boss倒计时
    /// </summary>
    private IEnumerator BossTimeShow()
    {
        while (true)
        {
            yield return null;
            // The countdown keeps running below zero. Only positive values are shown, as two-digit
            // minutes and seconds; 125.4 seconds shows 02:05.
            BossTime -= Time.deltaTime;
            if (BossTime > 0)
            {
                int minute = (int)BossTime / 60;
                int sedond = (int)BossTime % 60;
                BossTimeTxt.text = "剩余时间 ：" + minute.ToString("d2") + ":" + sedond.ToString("d2");
            }
            else
            {
                BossTimeTxt.text = "";
            }

        }
    }

    /// <summary>
    /// 当杀死怪物创建怪物
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateKillMonster()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            // While a boss is active no queued spawn is released. Due entries stay in the lists
            // and are all released on the first pass after IsBoss turns false.
            if (!pVPAppearCTRL.IsBoss)
            {
                // Due entries are collected first and removed in a second pass, because a List
                // cannot be changed while it is being enumerated.
                List<float> keyValues = new List<float>();
                float time = Time.time;
                foreach (float keyValue in SelfTime)
                {
                    if (keyValue <= time)
                    {
                        keyValues.Add(keyValue);
                    }
                }
                foreach (float keyValue in keyValues)
                {
                    if (SelfTime.Contains(keyValue))
                    {
                        SelfTime.Remove(keyValue);
                    }

                    // One ordinary monster spawns per due timestamp; duplicate times each spawn
                    // one, since Remove takes out only one matching entry per iteration.
                    SelfCTRL.MonsterCreate(pVPAppearCTRL.MonsterHP, 20, pVPAppearCTRL.SP,EMonsterType.Ordinary,null);
                }

                keyValues.Clear();

                foreach (float keyValue in OtherTime)
                {
                    if (keyValue <= time)
                    {
                        keyValues.Add(keyValue);
                    }
                }
                foreach (float keyValue in keyValues)
                {
                    if (OtherTime.Contains(keyValue))
                    {
                        OtherTime.Remove(keyValue);
                    }
                    OtherCTRL.MonsterCreate(pVPAppearCTRL.MonsterHP, 20, pVPAppearCTRL.SP, EMonsterType.Ordinary, null);
                }
            }
        }

    }

    /// <summary>
    /// Every 20 seconds each side gets one HP monster, with HP and SP read separately for each
    /// side.
    /// </summary>
    private IEnumerator CreateHPMonster()
    {
        while (true)
        {
            yield return new WaitForSeconds(20);
            SelfCTRL.MonsterCreate(pVPAppearCTRL.GetHpMonsterHp(), 20, pVPAppearCTRL.GetHpSp(), EMonsterType.HP, null);
            OtherCTRL.MonsterCreate(pVPAppearCTRL.GetHpMonsterHp(), 20, pVPAppearCTRL.GetHpSp(), EMonsterType.HP, null);
        }
    }

    /// <summary>
    /// Every 15 seconds each side gets a speed monster, passing 10 where the other spawns pass 20.
    /// </summary>
    private IEnumerator CreateSpeedMonster()
    {
        while (true)
        {
            yield return new WaitForSeconds(15);
            SelfCTRL.MonsterCreate(pVPAppearCTRL.GetSpeedHp(), 10, pVPAppearCTRL.GetSpeedSp(), EMonsterType.Speed, null);
            OtherCTRL.MonsterCreate(pVPAppearCTRL.GetSpeedHp(), 10, pVPAppearCTRL.GetSpeedSp(), EMonsterType.Speed, null);
        }
    }

    public override List<MonsterBase> GetCanAttackMonster(MonsterCTRL monsterCTRL)
    {
        // A fresh list, so callers can change it without altering monsterCTRL.Monsters.
        List<MonsterBase> monsterBases = new List<MonsterBase>();
        monsterBases.AddRange(monsterCTRL.Monsters);
        return monsterBases;
    }

    public override void AddSP(MonsterBase monsterBase)
    {
        // The SP goes to the player of the controller the monster belongs to.
        monsterBase.MonsterCTRL.Player.AddSp(monsterBase.SpValue);
        base.AddSP(monsterBase);
    }

    /// <summary>
    ///  战斗结束
    /// </summary>
    /// <param name="IsSucceed">true胜利，反之失败</param>
    public void FightEnd(bool IsSucceed)
    {
        // Stopping the coroutines first keeps the spawn routines from adding monsters to the
        // controllers about to be cleared.
        StopAllCoroutines();
        SelfCTRL.Clear();
        OtherCTRL.Clear();
        BiSaiJeiGuo.SetActive(true);
        SetShengLiPanl(IsSucceed);
        EventCenter.Broadcast(EventTypeEnum.PVP_FIGHT_END, IsSucceed);
        // Stores +1 or -1. The point reward below reads the updated value, so this call must come
        // first.
        PlayerPrefsValue.AddVictoryDefeat(IsSucceed ? 1 : -1);
        if (IsSucceed)
        {
            // Points start at a random 25 to 34. A stored value of 2 or more adds Victory*2.5-4,
            // truncated, so 4 adds 6; a lower value subtracts a random 0 to 4.
            int Rang = UnityEngine.Random.Range(25, 35);
            int Victory = PlayerPrefsValue.GetVictoryDefeat();
            if (Victory >= 2)
            {
                Rang += (int)(Victory * 2.5f - 4);
            }
            else if (Victory <= 2)
            {
                Rang -= (UnityEngine.Random.Range(0,5));
            }
            PlayerPrefsValue.AddPVPIntegral(Rang); //增加积分
            int rand = 1;
            float probability = UnityEngine.Random.Range(0, 100);//概率
            DateTime dateTime = DateTime.Now;
            if (probability < 70)
            {
                rand = 1;
                dateTime = dateTime.AddHours(3);
            }
            else if (probability < 95)
            {
                rand = 2;
                dateTime = dateTime.AddHours(5);
            }
            else if (probability < 98.75)
            {
                rand = 3;
                dateTime = dateTime.AddHours(8);
            }
            else if (probability < 100)
            {
                rand = 4;
                dateTime = dateTime.AddHours(12);
            }
        }
    }

    public override void LessenHP(MonsterCTRL m_MonsterCTRL)
    {
        // All hearts are hidden and then the first SelfHP and OtherHP are shown again, so the
        // display always matches the counters; each image array needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            SelfHPImg[i].gameObject.SetActive(false);
            OtherHPImg[i].gameObject.SetActive(false);
        }
        // The side whose controller reported the loss loses the life.
        if (m_MonsterCTRL == SelfCTRL)
        {
            SelfHP--;
        }
        else
        {
            OtherHP--;
        }
        for (int i = 0; i < SelfHP && i >= 0; i++)
        {
            SelfHPImg[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < OtherHP && i >= 0; i++)
        {
            OtherHPImg[i].gameObject.SetActive(true);
        }
        // A side at zero ends the match, and the return skips the second check once FightEnd has
        // run.
        if (SelfHP == 0)
        {
            FightEnd(false);
            return;
        }
        if (OtherHP == 0)
        {
            FightEnd(true);
            return;
        }
    }

    /// <summary>
    /// Crowns show the remaining lives of both sides; the flag only picks which winner banner
    /// appears.
    /// </summary>
    public void SetShengLiPanl(bool self)
    {
        for (int i = 0; i < SelfHP && i >= 0; i++)
        {
            SelfCrown[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < OtherHP && i >= 0; i++)
        {
            OtherCrown[i].gameObject.SetActive(true);
        }
        if (!self)
        {
            OtherHuoSheng.SetActive(true);
        }
        else
        {
            SelfHuoSheng.SetActive(true);
        }
    }

    /// <summary>
    /// 杀死怪物
    /// </summary>
    /// <param name="monsterBase"></param>
    public override void KillMonster(MonsterBase monsterBase)
    {
        // Nothing is queued during a boss. A kill on one side queues spawns for the other side: a
        // speed monster queues one due at once, and any other type queues one at +2s or, with even
        // chance, two at +2s and +3.5s.
        if (!pVPAppearCTRL.IsBoss)
        {
            if (monsterBase.MonsterCTRL == SelfCTRL)
            {
                if (monsterBase.Type == EMonsterType.Speed)
                {
                    OtherTime.Add(Time.time);
                }
                else
                {           
                    //创建怪物
                    if (UnityEngine.Random.Range(0, 2) >= 1)
                    {
                        OtherTime.Add(Time.time + 2f);
                        OtherTime.Add(Time.time + 3.5f);
                    }
                    else
                    {
                        OtherTime.Add(Time.time + 2f);
                    }
                }
            }
            else
            {
                //如果杀死的怪物是速度怪，立即创建怪物
                if (monsterBase.Type == EMonsterType.Speed)
                {
                    SelfTime.Add(Time.time);
                }
                else
                {
                    //创建怪物
                    if (UnityEngine.Random.Range(0, 2) >= 1)
                    {
                        SelfTime.Add(Time.time + 2f);
                        SelfTime.Add(Time.time + 3.5f);
                    }
                    else
                    {
                        SelfTime.Add(Time.time + 2f);
                    }
                }
            }
        }
    }
}
