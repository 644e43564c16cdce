/*
 * Runs an endless PVE mode on top of FightMng, with rounds that never stop until the player runs
 * out of lives. Init, called at the end of the base Start, finds the UI, subscribes to monster
 * deaths and starts four coroutines. StartCtrate waits until the field is clear, shows a 3-second
 * round banner, then starts Round. Round spawns boci+20 monsters in one-second bursts over random
 * paths, and every fifth round adds the boss that BossPreview picked earlier. Score grows from
 * kills scaled by elapsed minutes and from a per-minute bonus. When LessenHP uses up five lives,
 * FightEnd stops everything, submits the score, picks a treasure box tier from it and posts box
 * and fragment requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using LitJson;
public class EndlessFightMng : FightMng
{
    [HideInInspector]
    public GameObject BoCiPanl;// 波次面板
    [HideInInspector]
    public Text BoCiTxt;// 波次
    [HideInInspector]
    public GameObject EndPanl;// 结束面板
    [HideInInspector]
    public Button EndBtn;// 结束面板的按钮
    Button rankingListBtn;
    Transform UIRoot;
    /// <summary>
    /// Lives left; LessenHP takes one per call and ends the game when this reaches zero.
    /// </summary>
    int HP = 5;
    /// <summary>
    /// Round number, set to 1 in StartCtrate and raised right after each round starts, so during a
    /// round it is already one ahead of that round.
    /// </summary>
    int boCi;//当前是第几波
    Text BoxNum;//宝箱碎片数量
    Text countDown;//倒计时
    /// <summary>
    /// Seconds left on the round countdown; UIUpDate sets it to 30 at each round start and Update
    /// counts it down.
    /// </summary>
    float countDownTime;//倒计时

    Text UpBoutNum;//回合数

    Text UpTimeNum;//时间计数

    Text NumberPieces;//碎片数量
    bool isEnd;
    EndlessHP[] endlessHP;// 基础血量
    EMonsterType[] specialMonsters;// 特殊怪物的预设伤害
    int score;//分数
    /// <summary>
    /// Whole minutes elapsed, counted by AddScore and used to scale kill rewards in OnMonsterDie.
    /// </summary>
    int minute;

    Image boxImg;

    Text scoreTxt;

    /// <summary>
    /// Boss头像
    /// </summary>
    Image bossHead;
    /// <summary>
    /// Boss未知
    /// </summary>
    Button bossBtn;
    /// <summary>
    /// Boss波次
    /// </summary>
    Text bossBoCi;

    /// <summary>
    /// 缓存下一个Boss信息
    /// </summary>
    BossInfo cacheBossInfo;

    /// <summary>
    /// Runs from FightMng.Start after the controllers and base UI exist, so m_Player and the spawn
    /// API are ready here.
    /// </summary>
    protected override void Init()
    {
        // 特殊怪物
        specialMonsters = new EMonsterType[]{ EMonsterType.Shield, EMonsterType.Split, EMonsterType.AddHP, EMonsterType.Speed, EMonsterType.HP };
        isEnd = false;
        GameInfo.pattern = EPattern.PVE;
        UIRoot = GameObject.Find("Canvas/背景/UI").transform;
        BoCiPanl = UIRoot.Find("波次").gameObject;
        BoCiTxt = UIRoot.Find("波次/Text").GetComponent<Text>();
        bossHead = UIRoot.Find("下一个Boss/Image").GetComponent<Image>();
        bossBoCi = UIRoot.Find("下一个Boss/Text").GetComponent<Text>();
        bossBtn = UIRoot.Find("下一个Boss").GetComponent<Button>();
        EndPanl = UIRoot.Find("结束").gameObject;
        EndBtn = UIRoot.Find("结束/确定").GetComponent<Button>();
        rankingListBtn = UIRoot.Find("结束/排行榜").GetComponent<Button>();
        BoxNum = UIRoot.Find("结束/宝箱碎片/Text").GetComponent<Text>();
        boxImg = UIRoot.Find("结束/宝箱/Image").GetComponent<Image>();
        scoreTxt = UIRoot.Find("结束/得分/得分").GetComponent<Text>();
        NumberPieces = UIRoot.Find("碎片数/Text").GetComponent<Text>();
        UpBoutNum = UIRoot.Find("回合数/Text").GetComponent<Text>();
        UpTimeNum = UIRoot.Find("回合数/时间").GetComponent<Text>();
        countDown = UIRoot.Find("波次倒计时/Text").GetComponent<Text>();

        EndBtn.onClick.AddListener(()=> SceneManager.LoadScene("Main"));

        bossBtn.onClick.AddListener(OpneMonsterDetailsPanl);


        endlessHP = TabularDataMng.GetEndlessHP();

        // FightEnd removes this subscription so kills after the game ends add no score.
        EventCenter.AddListener<MonsterBase>(EventCenter.EventKey.OnMonsterDie, OnMonsterDie); 

        // Must come after the UI lookups above, because the coroutines write to those texts
        // straight away.
        StartGame();
    }
    /// <summary>
    /// 获取接下来的Boss的信息并显示预览
    /// </summary>
    void BossPreview()
    {
        // Up to round 14, boss id 3 is rerolled until another boss comes up; from round 15 any
        // boss can be previewed.
        if (boCi <= 14)
        {
            do
            {
                cacheBossInfo = BossInfoMng.GetRandomBossInfo();
            } while (cacheBossInfo.id == 3); 
        }
        else
        {
            cacheBossInfo = BossInfoMng.GetRandomBossInfo();
        }
        bossHead.sprite = cacheBossInfo.GetSprite();

        // Next multiple of 5 above boCi: the first call runs before boCi is set, so 0 gives 5, and
        // after the round 5 boss boCi is 6, which gives 10.
        int boshu = ((boCi / 5) + 1) * 5;
        bossBoCi.text = boshu.ToString();
    }

    void OpneMonsterDetailsPanl()=> MonsterDetailsPanl.Instance.OpenPanl(cacheBossInfo.id);
    void OnMonsterDie(MonsterBase monster)
    {
        // Example at minute 2: an ordinary kill adds 10+60=70, a special kill 100+100=200 and a
        // boss 1000+200=1200.
        switch (monster.Type)
        {
            case EMonsterType.Ordinary:
                score += 10 + (minute * 30);
                break;
            case EMonsterType.HP:
            case EMonsterType.Speed:
            case EMonsterType.Split:
            case EMonsterType.Shield:
            case EMonsterType.AddHP:
                score += 100 + (minute * 50);
                break;
            case EMonsterType.Boss:
                score += 1000 + (minute * 100);
                break;
            default:
                break;
        }
    }

    IEnumerator AddScore()
    {
        minute = 0;
        while (true)
        {
            yield return new WaitForSeconds(60f);
            minute++;
            // The bonus grows each minute, so minute 1 adds 5000, minute 2 adds 10000, and three
            // minutes add 30000 in total.
            score += minute * 5000;
        }
    }

    public void StartGame()
    {
        StartCoroutine(StartCtrate());
        StartCoroutine(JiShi());
        StartCoroutine(AddScore());
        StartCoroutine(ChangeWay());
    }
    /// <summary>
    /// 每30秒丢一次飞刀
    /// </summary>
    /// <returns></returns>
    IEnumerator ChangeWay()
    {
        // Index passed to ChangeWays, starting at 1 and going up by one every 30 seconds.
        int hang = 1;
        while (true)
        {
            yield return new WaitForSeconds(30f);
            MonsterWayMng.Instance.ChangeWays(hang);
            hang++;
        }
    }

    IEnumerator JiShi()
    {
        float time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            // Elapsed time is cut to whole seconds; the mm format shows only the minutes part, so
            // hours do not appear.
            System.TimeSpan timeSpan= new System.TimeSpan(0, 0, (int)time);
            UpTimeNum.text = timeSpan.ToString(@"mm\:ss");
            yield return null;
        }
    }

    /// <summary>
    /// 回合
    /// </summary>
    /// <param name="boci">怪物的波次</param>
    /// <param name="montersNum">怪物会数量</param>
    /// <returns></returns>
    IEnumerator Round(int boci,int montersNum) 
    {
        UpBoutNum.text = boci.ToString();
        // 先生成空怪物
        EMonsterType[] monsterTypes = new EMonsterType[boci + 20];
        // Picks boci random slots, and a slot can be picked twice, so round 3 has at most 3
        // special monsters.
        for (int i = 0; i < boci; i++)
        {
            // 波次数量（sp怪，随机怪）
            monsterTypes[Random.Range(0, monsterTypes.Length)] = specialMonsters[Random.Range(0,specialMonsters.Length)];
        }
        // i runs across bursts and each burst waits 1 second, until every slot has been spawned.
        for (int wave = 0, i = 0; i < monsterTypes.Length; wave++)
        {
            // A fresh copy of the path list each burst, so no path is used twice in one burst.
            var ways = new List<MonsterWay>(MonsterWayMng.Instance.monsterWays);
            // 每波怪物数量
            var waveSize = Random.Range(1, ways.Count);
            for (int j = 0; j < waveSize && i < monsterTypes.Length; j++)
            {
                // 每波怪物数量
                var way = ways[Random.Range(0, ways.Count)];
                ways.Remove(way);
                // HP is rolled again for every monster; speed 15 and 10 SP are fixed.
                MonsterCreate(GetHP(boci, montersNum), 15, 10, monsterTypes[i], way);
                i++;
            }
            yield return new WaitForSeconds(1);
        }

        // The boss appears once all regular monsters have spawned, with ten times one HP roll.
        if(boci%5 == 0)
        {
            BossCreate(GetHP(boci, montersNum) * 10, 20, 10, cacheBossInfo);
            // Picks the next boss, since cacheBossInfo was just used for this one.
            BossPreview();
        }
    }
    /// <summary>
    /// 获取怪物血量
    /// </summary>
    /// <param name="boci"></param>
    /// <param name="monsterNum"></param>
    /// <returns></returns>
    int GetHP(int boci, int monsterNum)
    {
        int hp = 0;
        if (boci >= endlessHP.Length)
        {
            // Past the table, the last row is scaled by boci/100; for example, basics_HP 2000 at
            // round 50 gives 1000.
            hp = (int)(endlessHP[endlessHP.Length - 1].basics_HP * boci / 100f);
        }
        else
        {
            hp = endlessHP[boci].basics_HP;
        }
        // Adds a float roll between boci+monsterNum and sqrt(hp/10); for example, hp 1000 in round
        // 3 rolls between 4 and 10, then the decimals are dropped.
        var random = Random.Range(boci + monsterNum, Mathf.Sqrt(hp / 10f));
        hp += (int)random;
        return hp;
    }

    /// <summary>
    /// 游戏开始，回合控制
    /// </summary>
    IEnumerator StartCtrate()
    {
        // 先把接下来的那个怪物显示给玩家
        BossPreview();

        int monsterNum = 1; // 当前波次数量
        boCi = 1; // 波次号
        
        while (true)
        {
            // Checks once per frame and starts no new round while any own monster remains.
            if (IsHaveMonster()) yield return null;  // 看是否有怪
            else
            {
                // 过一轮刷一次新的
                BoCiPanl.SetActive(true);
                BoCiTxt.text = "第" + boCi + "回合";
                OnBoutStart(boCi);
                UIUpDate(boCi);
                // Three-second pause with the banner shown before spawning begins.
                yield return new WaitForSeconds(3);// 给玩家预留时间
                BoCiPanl.SetActive(false);
                // Round's first burst spawns right away inside StartCoroutine, so the next check
                // already sees monsters; monsterNum stays 1 here.
                StartCoroutine(Round(boCi, monsterNum));
                // 下一回合
                boCi++;
            }
        }
    }

    //时间控制
    public void Update()
    {
        countDownTime -= Time.deltaTime;
        // Only the lower bound matters, so the value stops at 0; "f0" shows whole seconds.
        countDownTime = Mathf.Clamp(countDownTime, 0, countDownTime);
        countDown.text = countDownTime.ToString("f0");
    }

    /// <summary>
    /// UI更新
    /// </summary>
    /// <param name="i">第几波</param>
    void UIUpDate(int i)
    {
        // Restarts the 30-second countdown at every round start.
        countDownTime = 30;
    }

    public override List<MonsterBase> GetCanAttackMonster(MonsterCTRL monsterCTRL)
    {
        // Only this side's monsters are targets; the new list lets callers change it without
        // changing Monsters.
        return new List<MonsterBase>(monsterCTRL.Monsters);
    }

    public override void AddSP(MonsterBase monsterBase)
    {
        // Monsters with a position index above 1 give their SpValue to both players; the rest give
        // a flat 10 to their controller's player.
        if(monsterBase.GetPosIndex() > 1){
            m_Player.AddSp(monsterBase.SpValue);
            m_OtherPlayer.AddSp(monsterBase.SpValue);
        }
        else
        {
            monsterBase.MonsterCTRL.Player.AddSp(10);
        }
        // The base call refreshes the SP text and broadcasts the dice level event.
        base.AddSP(monsterBase);
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    /// <param name="bout">进行了多少波次</param>
    public void FightEnd(int bout,int box)
    {
        Clean();
        // Clean runs on every call, but the guard makes sure the score is submitted and rewards
        // are requested only once.
        if(isEnd) return;//如果被调用了，就代表手动结束了，那么就不再继续结束了
        isEnd = true;
        EventCenter.RemoveListener<MonsterBase>(EventCenter.EventKey.OnMonsterDie, OnMonsterDie);
        // Stops spawning, the clock, the minute bonus and path changes.
        StopAllCoroutines();
        EndPanl.SetActive(true);
        scoreTxt.text = score.ToString();

        GameRankProxy.Instance.CommitScore(score);

        var random = Random.Range(0f, 100f);
        random = score;
        var treasureId = 1;
        var time = System.DateTime.Now - new System.TimeSpan(1, 0, 0, 0);
        // Tiers are below 10000 → 0, below 30000 → 1, below 50000 → 2, below 100000 → 3, below
        // 200000 → 4 and below 500000 → 5; for example, 42000 gives tier 2, and 500000 or more
        // keeps id 1.
        if (score < 10000)
        {
            treasureId = TreasureBoxMng.GetRandomBox(0);//随机给不同等级的宝箱
            time = time.AddHours(3);
        }
        else if (random < 30000)
        {
            treasureId = TreasureBoxMng.GetRandomBox(1);//随机给不同等级的宝箱
            time = time.AddHours(5);
        }else if (random < 50000)
        {
            treasureId = TreasureBoxMng.GetRandomBox(2);
            time = time.AddHours(8);
        }
        else if(random < 100000)
        {
            treasureId = TreasureBoxMng.GetRandomBox(3);
            time = time.AddHours(12);
        }else if(random < 200000)
        {
            treasureId = TreasureBoxMng.GetRandomBox(4);
            time = time.AddHours(12);
        }else if(random < 500000)
        {
            treasureId = TreasureBoxMng.GetRandomBox(5);
            time = time.AddHours(12);
        }
        // The box sprite is loaded from Resources under the 宝箱 folder by the box's icon name.
        var sprite = Resources.Load<Sprite>("宝箱/" + TreasureBoxMng.GetTreasureBox(treasureId).treasure_chest_icon);
        boxImg.sprite = sprite;

        // Queues two POST requests, one for the box id and one for the fragment count.
        NetworkRequest<int> request = new NetworkRequest<int>("userapp/v1.User_treasure_chest/addChest", null, false);
        request.AddKeyValue("box_id", treasureId);
        NetworkMng.Instance.AddPOSTRequest(request, this);

        NetworkRequest<int>
            request3 = new NetworkRequest<int>("userapp/v1.User_treasure_chest/addPveFragment", null, false);
        request3.AddKeyValue("number", box);
        NetworkMng.Instance.AddPOSTRequest(request3, this);

        EventCenter.Broadcast(EventCenter.EventKey.OnUpdateBar);

        // box comes from the caller; LessenHP passes boCi-1.
        BoxNum.text = "宝箱碎片 x" + box;
    }

    public override void LessenHP(MonsterCTRL m_MonsterCTRL)
    {
        // The base hit animation plays even after lives have run out.
        base.LessenHP(m_MonsterCTRL);
        // The checks on both sides of the decrement make FightEnd fire only on the change from 1
        // to 0.
        if (HP <= 0) return;
        HP--;
        if (HP <= 0)
        {
            // Losing during round 7 (boCi already 8) gives 7 fragments.
            FightEnd(boCi,boCi - 1);
        }
    }

    /// <summary>
    /// 回合开始
    /// </summary>
    public void OnBoutStart(int bout) 
    {
        SetBossIcon(bout);
        // Shows one fewer than the round number, matching the fragments that FightEnd would award.
        NumberPieces.text = (bout -1).ToString();
        UpBoutNum.text = bout.ToString();
    }

    void SetBossIcon(int bout)
    {
    }
}

/// <summary>
/// One row of the endless HP table; GetHP reads basics_HP by the row's position, not by id.
/// </summary>
[System.Serializable]
public class EndlessHP
{
    public int basics_HP;
    public int id;
}
