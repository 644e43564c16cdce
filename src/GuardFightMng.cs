/*
 * Runs a wave-based defence level. Init caches UI references and the EndlessHP table, and
 * StartWave launches RoundCtrl. RoundCtrl shows the boss preview, then for each wave shows a
 * banner, spawns the wave through Round and waits for the field to clear. Round shuffles the
 * wave's monster types and releases them in batches over distinct random paths, with hit points
 * from GetHP, followed by an optional boss. FightEnd runs once, guarded by isEnd: a win posts two
 * reward requests whose response BackInfo turns into the reward list, and both outcomes wire the
 * end-panel buttons to scene loads.
 */
using DG.Tweening;
using JSONStruct;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every monster is attackable, SP depends on the monster's position index, and a single life lost
/// ends the level as a defeat.
/// </summary>
public class GuardFightMng : FightMng
{
    private Transform UIRoot;

    [HideInInspector]
    public GameObject BoCiPanl;

    [HideInInspector]
    public Text BoCiTxt;
    private Text UpBoutNum;
    private Text NumberPieces;

    private Image bossHaed;
    private Text bossTxt;
    private Image BossIcon;

    public int HP=1;
    /// <summary>
    /// Running count of normal monsters spawned over the whole level, starting at 1. It is only
    /// ever incremented, never reset between waves, so GetHP's random lower bound keeps rising as
    /// the level goes on.
    /// </summary>
    private int montersNum = 1;

    /// <summary>
    /// 是否结束
    /// </summary>
    bool isEnd;
    /// <summary>
    /// Base HP rows indexed by zero-based wave number in GetHP; filled in Init, so GetHP needs Init
    /// to have run first.
    /// </summary>
    private EndlessHP[] endlessHP;  
    protected override void Init()
    {
        endlessHP = TabularDataMng.GetEndlessHP();
        isEnd = false;
        GameInfo.pattern = EPattern.PVE;
        // Every later UI lookup, including those in FightEnd and BackInfo, is relative to this
        // root, so the scene must contain these exact child paths.
        UIRoot = GameObject.Find("Canvas/背景/UI").transform;
        bossHaed = UIRoot.Find("下一个Boss/Image").GetComponent<Image>();
        bossTxt = UIRoot.Find("下一个Boss/Text").GetComponent<Text>();
        BoCiPanl = UIRoot.Find("波次").gameObject;
        BoCiTxt = UIRoot.Find("波次/Text").GetComponent<Text>();
        BossIcon = UIRoot.Find("回合数/Boss").GetComponent<Image>();
        NumberPieces = UIRoot.Find("碎片数/Text").GetComponent<Text>();
        UpBoutNum = UIRoot.Find("回合数/Text").GetComponent<Text>();
        
    }
    /// <summary>
    /// The wave array must be non-empty, because ShowBoss reads its last element before any wave
    /// starts.
    /// </summary>
    public void StartWave(MonsterWave[] monsterWaves)
    {
        StartCoroutine(RoundCtrl(monsterWaves));
    }
    IEnumerator RoundCtrl(MonsterWave[] monsterWaves)
    {
        ShowBoss(monsterWaves);

        for (int i = 0; i < monsterWaves.Length; i++)
        {
            BoCiPanl.SetActive(true);
            BoCiTxt.text = "第" + (i+1) + "波";
            // The wave number passed is 1-based; OnBoutStart shows it as the round and one less as
            // the pieces count.
            OnBoutStart(i + 1);

            yield return new WaitForSeconds(2);

            BoCiPanl.SetActive(false);

            // Resumes only after every monster of this wave, and the boss if any, has been
            // created.
            yield return StartCoroutine(Round(i,monsterWaves[i]));
            // Waits for the field to clear, but at most 19 one-second waits: the 20th check breaks
            // out. If monsters remain after that, the next wave starts anyway and the waves
            // overlap.
            int flagNum = 20;
            while (IsHaveMonster())
            {
                if (--flagNum <= 0)
                    break;
                yield return new WaitForSeconds(1);
            }
        }
        // After the last wave there is no time limit; Complete is reached only once no monster is
        // left.
        while (IsHaveMonster())
        {
            yield return new WaitForSeconds(1);
        }
        Complete();
    }

    /// <summary>
    /// 显示BOSS
    /// </summary>
    void ShowBoss(MonsterWave[] monsterWaves)
    {
        // Only the last wave's boss is previewed; a Boss value of 0 or below hides the whole
        // preview group instead.
        MonsterWave m_monsterWave = monsterWaves[monsterWaves.Length - 1];
        if (m_monsterWave.Boss <= 0)
        {
            bossHaed.transform.parent.gameObject.SetActive(false);
            return;
        }
        BossInfo bossInfo = BossInfoMng.GetBossInfo(m_monsterWave.Boss);
        bossHaed.sprite = bossInfo.GetSprite();

        // The label shows the total wave count, which is also the 1-based number of the wave
        // holding the boss.
        bossTxt.text = monsterWaves.Length.ToString();
        

    }

    /// <summary>
    /// 当完成
    /// </summary>
    private void Complete()
    {
        FightEnd(true);
    }

    /// <summary>
    /// 每波控制
    /// </summary>
    /// <param name="monsterWave"></param>
    /// <returns></returns>
    IEnumerator Round(int boci,MonsterWave monsterWave)
    {
        // 计算出普通怪的数量

        // 将所有数量放入一个集合中
        List<EMonsterType> monsterTypes = new List<EMonsterType>();
        // Each count field adds that many entries of its type. For example, Ordinary=3 and Speed=2
        // give five entries before shuffling.
        for (int i = 0; i < monsterWave.Ordinary; i++)
        {
            monsterTypes.Add(EMonsterType.Ordinary);
        }
        for (int i = 0; i < monsterWave.HP; i++)
        {
            monsterTypes.Add(EMonsterType.HP);
        }
        for (int i = 0; i < monsterWave.Speed; i++)
        {
            monsterTypes.Add(EMonsterType.Speed);
        }
        for (int i = 0; i < monsterWave.Split; i++)
        {
            monsterTypes.Add(EMonsterType.Split);
        }
        for (int i = 0; i < monsterWave.Shield; i++)
        {
            monsterTypes.Add(EMonsterType.Shield);
        }
        for (int i = 0; i < monsterWave.AddHP; i++)
        {
            monsterTypes.Add(EMonsterType.AddHP);
        }

        // Swaps each slot with a random slot anywhere in the list, so the types arrive mixed
        // rather than grouped by kind.
        for (int i = 0; i < monsterTypes.Count; i++)
        {
            EMonsterType eMonsterType = monsterTypes[i];
            int rand = UnityEngine.Random.Range(0, monsterTypes.Count);
            monsterTypes[i] = monsterTypes[rand];
            monsterTypes[rand] = eMonsterType;
        }

        // Each pass copies the path list and picks a batch size from 1 up to one less than the
        // path count, since integer Random.Range excludes its upper bound; 4 paths give batches of
        // 1 to 3. The counter i advances inside the inner loop, and one second passes between
        // batches.
        for (int i = 0; i < monsterTypes.Count;)
        {
            List<MonsterWay> monsterWaysList = new List<MonsterWay>(MonsterWayMng.Instance.monsterWays);
            int randNum= UnityEngine.Random.Range(1, monsterWaysList.Count);
            for (int j = 0; j < randNum&& i < monsterTypes.Count; j++)
            {
                MonsterWay monsterWay = monsterWaysList[UnityEngine.Random.Range(0, monsterWaysList.Count)];
                // Removing the chosen path from this pass's copy means no two monsters of one
                // batch share a path.
                monsterWaysList.Remove(monsterWay);
                MonsterCreate(GetHP(boci,montersNum), 15, 10, monsterTypes[i], monsterWay);
                montersNum++;
                i++;
            }
            yield return new WaitForSeconds(1);
        }
        if (monsterWave.Boss!=0)
        {
            BossInfo bossInfo = BossInfoMng.GetBossInfo(monsterWave.Boss);
            // The boss spawns after the last batch with ten times the HP of a normal monster at
            // that count, and it does not advance montersNum.
            BossCreate(GetHP(boci,montersNum)*10, 20, 10, bossInfo);
        }
    }

    /// <summary>
    /// Base HP comes from the wave's row, or past the table's end from the last row's basics_HP
    /// times boci/100; a last row of 500 at boci 12 gives 60. A random bonus between
    /// boci+monsterNum and sqrt(hp/10) is then added.
    /// </summary>
    private int GetHP(int boci, int monsterNum)
    {
        int hp = 0;
        if (boci >= this.endlessHP.Length)
        {
            hp=(int)(this.endlessHP[this.endlessHP.Length - 1].basics_HP*boci/100.0f);
        }
        else
        {
            hp=this.endlessHP[boci].basics_HP;
        }
        float rand=UnityEngine.Random.Range(boci+monsterNum,Mathf.Sqrt(hp/10.0f));
        hp += (int)rand;
        // SceneIndex/7 is integer division, so scenes 0 to 6 add no percentage and scenes 7 to 13
        // add 5%. At scene 7, an hp of 200 gains 10 plus 35, returning 245.
        float oldHp = hp * (GameInfo.SceneIndex / 7 * 0.05f);
        oldHp += GameInfo.SceneIndex * 5;
        return hp+ (int)oldHp;

    }

    /// <summary>
    /// 获取可攻击的怪
    /// </summary>
    /// <param name="monsterCTRL"></param>
    /// <returns></returns>
    public override List<MonsterBase> GetCanAttackMonster(MonsterCTRL monsterCTRL)
    {
        // Returns a fresh list holding every monster of the controller, so callers may change the
        // list without altering monsterCTRL.Monsters.
        List<MonsterBase> monsterBases = new List<MonsterBase>();
        monsterBases.AddRange(monsterCTRL.Monsters);
        return monsterBases;
    }

    public override void AddSP(MonsterBase monsterBase)
    {
        // Monsters whose position index is above 1 give their own SpValue to m_Player. The others
        // give a flat 10 to the player of their own controller.
        if (monsterBase.GetPosIndex() > 1)
        {
            m_Player.AddSp(monsterBase.SpValue);
        }
        else
        {
            monsterBase.MonsterCTRL.Player.AddSp(10);
        }
        base.AddSP(monsterBase);
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    public void FightEnd(bool win)
    {
        // isEnd makes the end sequence run once; a later call from LessenHP or Complete returns at
        // once.
        if (isEnd)
        {
            return;
        }
        isEnd = true;
        UIRoot.Find("结束").gameObject.SetActive(true);

        if (win)
        {
            // The reward request posts the values in GameInfo.Award and reports to BackInfo. The
            // second request records the cleared level as SceneIndex+1 and has no callback.
            NetworkRequest<TreasureChestResult> networkRequest = new NetworkRequest<TreasureChestResult>("userapp/v1.Currency/addClearanceReward", BackInfo, false);
            networkRequest.AddKeyValue("quality_id", GameInfo.Award.boxID);
            networkRequest.AddKeyValue("pve_num", GameInfo.Award.boxDebris);
            networkRequest.AddKeyValue("block_number", GameInfo.Award.diceID);
            networkRequest.AddKeyValue("fragment_num", GameInfo.Award.diceNumber);
            networkRequest.AddKeyValue("gold", GameInfo.Award.glod);
            networkRequest.AddKeyValue("diamond", GameInfo.Award.diamond);
            NetworkMng.Instance.AddPOSTRequest(networkRequest,this);
            NetworkRequest<TreasureChestResult> networkRequest2 = new NetworkRequest<TreasureChestResult>("userapp/v1.Currency/addUserClearance", null, false);
            networkRequest2.AddKeyValue("level", GameInfo.SceneIndex + 1);
            NetworkMng.Instance.AddPOSTRequest(networkRequest2, this);

        }
        if (win)
        {
            UIRoot.Find("结束/成功").gameObject.SetActive(true);
            UIRoot.Find("结束/成功/退出").GetComponent<Button>().onClick.AddListener(delegate
            {
                SceneManager.LoadScene("Main");
            });
            // On the last scene the next-level button is hidden. Otherwise it increments
            // SceneIndex before loading the level scene, where SceneCreaet reads the new index.
            if (GameInfo.SceneIndex + 1 >= GameInfo.SceneList.sceneDatass.Length)
            {
                UIRoot.Find("结束/成功/下一关").gameObject.SetActive(false);
            }
            else
            {
                UIRoot.Find("结束/成功/下一关").GetComponent<Button>().onClick.AddListener(delegate
                {
                    GameInfo.SceneIndex++;
                    SceneManager.LoadScene("防守");
                });
            }
        }
        else
        {
            UIRoot.Find("结束/失败").gameObject.SetActive(true);
            UIRoot.Find("结束/失败/退出").GetComponent<Button>().onClick.AddListener(delegate
            {
                SceneManager.LoadScene("Main");
            });
            UIRoot.Find("结束/失败/重玩此关").GetComponent<Button>().onClick.AddListener(delegate
            {
                // Retry reloads without touching SceneIndex, so the same level is rebuilt.
                SceneManager.LoadScene("防守");
            });
        }
        // Stops RoundCtrl and any batch still spawning, so no later wave or Complete call follows
        // the end.
        StopAllCoroutines();
        EventCenter.Broadcast(EventTypeEnum.SHOW_CHALLENGE_BUTTON);
    }

    private void BackInfo(TreasureChestResult result, int code, string errMsg)
    {
        // The reward list and the fragment popup appear only when CodeAnalysis accepts the
        // response code.
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            ShowAward(GameInfo.Award, UIRoot.Find("结束/成功/奖励列表"));

            //判断是否给的碎片不为空,推送碎片领取情况
            if (result.fragment == null || result.fragment.Length == 0)
            {
                return;
            }
            else
            {
                //显示碎片弹窗
                BaoXiangPanl.Instance.Show(result);    
            }
        }
    }

    /// <summary>
    /// Each reward row is shown only for a non-zero value. The die-piece row needs both an id and a
    /// count and takes its icon from the row's second Image, with ?. leaving the sprite null when
    /// GetDiceInfo returns null.
    /// </summary>
    private void ShowAward(AwardInfo award, Transform awardList)
    {
        Transform item = awardList.Find("方块碎片");
        if (award.diceNumber != 0 && award.diceID != 0)
        {
            item.gameObject.SetActive(true);
            item.GetComponentsInChildren<Image>()[1].sprite = DiceInfoMng.GetDiceInfo(award.diceID)?.GetDiceSprite();
            item.GetComponentInChildren<Text>().text = "x" + award.diceNumber;
        }
        else
        {
            item.gameObject.SetActive(false);
        }
        item = awardList.Find("钻石");
        if (award.diamond != 0)
        {
            item.gameObject.SetActive(true);
            item.GetComponentInChildren<Text>().text = "x" + award.diamond;
        }
        else
        {
            item.gameObject.SetActive(false);
        }
        item = awardList.Find("金币");
        if (award.glod != 0)
        {
            item.gameObject.SetActive(true);
            item.GetComponentInChildren<Text>().text = "x" + award.glod;
        }
        else
        {
            item.gameObject.SetActive(false);
        }
        item = awardList.Find("宝箱碎片");
        if (award.boxDebris != 0)
        {
            item.gameObject.SetActive(true);
            item.GetComponentInChildren<Text>().text = "x" + award.boxDebris;
        }
        else
        {
            item.gameObject.SetActive(false);
        }
        item = awardList.Find("宝箱");
        // The chest row only toggles visibility and shows no count.
        if (award.boxID != 0)
        {
            item.gameObject.SetActive(true);
        }
        else
        {
            item.gameObject.SetActive(false);
        }
    }

    public override void LessenHP(MonsterCTRL m_MonsterCTRL)
    {
        // Any life lost ends the level as a defeat; the controller argument is not used.
        FightEnd(false);
    }

    public void OnBoutStart(int bout)
    {
        // The pieces label shows the number of completed waves, one less than the current wave.
        NumberPieces.text = (bout-1).ToString();
        UpBoutNum.text = bout.ToString();
    }

}
