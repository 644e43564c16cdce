/*
 * Drives monster spawning for three battle modes and wraps bullet pooling. GuardAppearCTRL and
 * PVEAppearCTRL run the same wave coroutine over TabularDataMng.GetPVERounds. Each wave waits for
 * the field to clear, shows a banner, then spawns HP, ordinary and speed monsters one per second
 * and an optional boss. HP and speed are derived from the wave number and from counters SY and SZ
 * that grow across waves. PVPAppearCTRL runs six stages, each opened by a random boss pick,
 * mirroring every spawn onto FightMng.Instance and its OtherCTRL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guard-mode spawner; Appear must run as a coroutine, and onWaveStart can be subscribed before it
/// starts.
/// </summary>
public class GuardAppearCTRL
{
    public int Sn;//回合
    public int Su;//monster数值
    /// <summary>
    /// SY and SZ are never reset in this class, so they carry over between waves and keep raising
    /// the speed and boss formulas for the whole run.
    /// </summary>
    public int SY;//体力怪嫉妒值
    public int SZ;//boss嫉妒值


    private UnityEngine.UI.Text boutText;
    private GuardFightMng guardFightMng;
    public Round[] rounds;
    /// <summary>
    /// 波次开始回调
    /// </summary>
    public System.Action<int> onWaveStart;
    public GuardAppearCTRL(GuardFightMng guardFightMng)
    {
        this.guardFightMng = guardFightMng;
    }
    void UIUpDate(int i)
    {
        guardFightMng.BoCiPanl.SetActive(true);
        guardFightMng.BoCiTxt.text = string.Format("第{0}波", i);
    }
    //计算玩家n值
    private int CalculateMn()
    {
        // Rounds the wave number up to a multiple of 10: Sn 1 to 10 gives 10, Sn 15 gives 20; Sn 0
        // or below gives 10, and above 60 nothing matches and 0 is returned.
        int n = 0;
        if (Sn <= 10)
        {
            n = 10;
        }
        else if (Sn <= 20)
        {
            n = 20;
        }
        else if (Sn <= 30)
        {
            n = 30;
        }
        else if (Sn <= 40)
        {
            n = 40;
        }
        else if (Sn <= 50)
        {
            n = 50;
        }
        else if (Sn <= 60)
        {
            n = 60;
        }
        return n;
    }

    //明嫉怪速度
    int MJSP()
    {
        // Truncated to int; Sn 5 gives n 10, and with SY 2 the speed is 10 × (3.5 + 30) = 335.
        return (int)(CalculateMn() * (3.5f + 15 * SY));
    }
    //体力怪的速度
    int TLSP()
    {
        return (int)(CalculateMn() * (3.5f + 15 * SY));
    }
    //Boss的速度
    int BossSP()
    {
        // n 10 and SZ 1 give 10 × (8.5 + 1.5) = 100.
        return (int)(CalculateMn() * (8.5f + 1.5f * SZ));

    }
    public IEnumerator Appear()
    {
        rounds = TabularDataMng.GetPVERounds();
        // i is the 1-based wave number, so each row is read as rounds[i - 1].
        for (int i = 1; i <= rounds.Length; i++)
        {
            float countDown = 30;
            // Waits until no monster remains or 30 seconds of frame time have passed, whichever
            // comes first, so a wave can start while earlier monsters are still alive.
            while (FightMng.Instance.IsHaveMonster() && countDown > 0)
            {
                countDown -= Time.deltaTime;
                yield return 0;
            }
            guardFightMng.OnBoutStart(i);
            Sn = i;
            // MNum starts at 1 and rises before every spawn of all three kinds, so the first
            // monster of a wave uses 2, and ordinary HP keeps climbing after the HP group: with
            // two HP monsters, the first ordinary one gets MNum 4.
            int MNum = 1;

            onWaveStart?.Invoke(i);

            UIUpDate(i);
            // The banner stays up for three seconds before spawning begins.
            yield return new WaitForSeconds(3);
            guardFightMng.BoCiPanl.SetActive(false);
            //体力怪
            int hpMNum = rounds[i - 1].hp_quantity;
            for (int j = 1; j <= hpMNum; j++)
            {
                MNum++;
                SY++;
                // HP monsters scale with their position j in this group, not with MNum:
                // basic_health 100 and j 1 give 100 × (3.5 + 1.5) = 500.
                int hp = GetTiliGuaiHp(rounds[i - 1].basic_health, j);
                FightMng.Instance.MonsterCreate(hp, rounds[i - 1].hp_MS, TLSP(), EMonsterType.HP);
                yield return new WaitForSeconds(1f);
            }

            //普通怪
            int PNum = rounds[i - 1].m_quantity;
            for (int j = 1; j <= PNum; j++)
            {
                MNum++;
                int hp = GetPuTongHP(i, rounds[i - 1].basic_health, MNum);
                // Ordinary monsters take the rounded wave value n itself as their speed.
                FightMng.Instance.MonsterCreate(hp, rounds[i - 1].m_MS, CalculateMn(), EMonsterType.Ordinary);
                yield return new WaitForSeconds(1f);
            }

            //明嫉怪
            int MJNum = rounds[i - 1].s_quantity;
            for (int j = 1; j <= MJNum; j++)
            {
                MNum++;
                int hp = GetMingjeiHP(i, rounds[i - 1].basic_health, MNum);
                FightMng.Instance.MonsterCreate(hp, rounds[i - 1].s_MS, MJSP(), EMonsterType.Speed);
                yield return new WaitForSeconds(1f);
            }

            //Boss怪
            int BossId = rounds[i - 1].BOSS;
            // BOSS 0 means this wave has no boss; otherwise SZ grows first, so the first boss of a
            // run uses SZ 1, and nothing is awaited after it before the next wave's clear check.
            if (BossId != 0)
            {
                SZ++;
                int hp = GetBossHp(rounds[i - 1].basic_health, SZ);
                BossInfo bossInfo = BossInfoMng.GetBossInfo(BossId);
                FightMng.Instance.BossCreate(hp, 20, BossSP(), bossInfo);
            }
        }
    }

    /// <summary>
    /// 普通怪HP
    /// </summary>
    /// <param name="boCi"></param>
    /// <param name="x"></param>
    /// <param name="m"></param>
    /// <returns></returns>
    int GetPuTongHP(int boCi, int x, int m)
    {
        int y = GetPVEValueU(boCi);
        // Wave 15, basic_health 50 and m 3 give U 200 and HP 50 + 200 × 2 = 450.
        return x + y * (m - 1);
    }
    /// <summary>
    /// 体力怪血量
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    int GetTiliGuaiHp(int x, int y)
    {
        return (int)(x * (3.5f + 1.5f * y));
    }
    int GetMingjeiHP(int n, int x, int m)
    {
        // Integer division truncates, so 451 becomes 225.
        return GetPuTongHP(n, x, m) / 2;
    }
    int GetBossHp(int x, int z)
    {
        // basic_health 100 and z 1 give 100 × 10 = 1000.
        return (int)(x * (8.5f + 1.5f * z));
    }

    int GetPVEValueU(int boCi)
    {
        int n = boCi;
        int y = -1;
        // Piecewise linear, steeper every 10 waves: wave 5 gives 50, wave 15 gives 100 + 20 × 5 =
        // 200, wave 60 gives 2100; above 60 nothing matches, so the error is logged and -1
        // returned.
        if (n <= 10)
        {
            y = 10 * n;
        }
        else if (n <= 20 && n > 10)
        {
            y = 100 + 20 * (n - 10);
        }
        else if (n <= 30 && n > 20)
        {
            y = 300 + 30 * (n - 20);
        }
        else if (n <= 40 && n > 30)
        {
            y = 600 + 40 * (n - 30);
        }
        else if (n <= 50 && n > 40)
        {
            y = 1000 + 50 * (n - 40);
        }
        else if (n <= 60 && n > 50)
        {
            y = 1500 + 60 * (n - 50);
        }
        if (y == -1)
            Debug.LogError("数值U计算错误:n为" + n);
        return y;
    }

}
/// <summary>
/// Same spawning and formulas as GuardAppearCTRL, except that Appear waits for the field to clear
/// without a time limit and raises no wave callback.
/// </summary>
public class PVEAppearCTRL
{
    public int Sn;//回合
    public int Su;//monster数值
    public int SY;//体力怪嫉妒值
    public int SZ;//boss嫉妒值


    private UnityEngine.UI.Text boutText;
    private PVEFightMng pVEFightMng;
    public Round[] rounds;
    public PVEAppearCTRL(PVEFightMng pVEFightMng)
    {
        this.pVEFightMng = pVEFightMng;
          
    }
    void UIUpDate(int i)
    {
        pVEFightMng.BoCiPanl.SetActive(true);
        pVEFightMng.BoCiTxt.text = string.Format("第{0}波", i);
    }
    //计算玩家n值
    private int CalculateMn()
    {
        int n=0;
        if (Sn<=10)
        {
            n = 10;
        }
        else if(Sn <= 20)
        {
            n = 20;
        }
        else if (Sn <= 30)
        {
            n = 30;
        }
        else if (Sn <= 40)
        {
            n = 40;
        }
        else if (Sn <= 50)
        {
            n = 50;
        }
        else if (Sn <= 60)
        {
            n = 60;
        }
        return n;
    }

    //明嫉怪速度
    int MJSP()
    {
        return (int)(CalculateMn()* (3.5f + 15 * SY));
    }
    //体力怪的速度
    int TLSP()
    {
        return (int)(CalculateMn() * (3.5f + 15 * SY));
    }
    //Boss的速度
    int BossSP()
    {
        return (int)(CalculateMn() *(8.5f + 1.5f*SZ));
       
    }
    public IEnumerator Appear()
    {
        rounds = TabularDataMng.GetPVERounds();
        for (int i = 1; i <= rounds.Length; i++)
        {
            // No timeout: the next wave starts only once IsHaveMonster reports nothing left.
            while (FightMng.Instance.IsHaveMonster())
            {
                yield return 0;
            }
            pVEFightMng.OnBoutStart(i);
            Sn = i;
            int MNum = 1;
            UIUpDate(i);
            yield return new WaitForSeconds(3);
            pVEFightMng.BoCiPanl.SetActive(false);
            //体力怪
            int hpMNum = rounds[i - 1].hp_quantity;
            for (int j = 1;j<= hpMNum;j++)
            {
                MNum++;
                SY++;
                int hp = GetTiliGuaiHp(rounds[i - 1].basic_health, j);
                FightMng.Instance.MonsterCreate(hp, rounds[i-1].hp_MS, TLSP(), EMonsterType.HP);
                yield return new WaitForSeconds(1f);
            }

            //普通怪
            int PNum = rounds[i - 1].m_quantity;
            for (int j = 1; j <= PNum; j++)
            {
                MNum++;
                int hp = GetPuTongHP(i, rounds[i - 1].basic_health, MNum);
                FightMng.Instance.MonsterCreate(hp, rounds[i - 1].m_MS, CalculateMn(), EMonsterType.Ordinary);
                yield return new WaitForSeconds(1f);
            }

            //明嫉怪
            int MJNum = rounds[i - 1].s_quantity;
            for (int j = 1; j <= MJNum; j++)
            {
                MNum++;
                int hp = GetMingjeiHP(i, rounds[i - 1].basic_health, MNum);
                FightMng.Instance.MonsterCreate(hp, rounds[i - 1].s_MS, MJSP(), EMonsterType.Speed);
                yield return new WaitForSeconds(1f);
            }

            //Boss怪
            int BossId = rounds[i - 1].BOSS;
            if (BossId != 0)
            {
                SZ++;
                int hp = GetBossHp(rounds[i - 1].basic_health, SZ);
                BossInfo bossInfo = BossInfoMng.GetBossInfo(BossId);
                FightMng.Instance.BossCreate(hp, 20, BossSP(), bossInfo);
            }
        }
    }

    /// <summary>
    /// 普通怪HP
    /// </summary>
    /// <param name="boCi"></param>
    /// <param name="x"></param>
    /// <param name="m"></param>
    /// <returns></returns>
    int GetPuTongHP(int boCi,int x,int m)
    {
        int y = GetPVEValueU(boCi);
        return x + y*(m - 1);
    }
    /// <summary>
    /// 体力怪血量
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    int GetTiliGuaiHp(int x,int y)
    {
        return (int)(x * (3.5f + 1.5f * y));
    }
    int GetMingjeiHP(int n,int x, int m)
    {
        return GetPuTongHP(n,x,m)/2;
    }
    int GetBossHp(int x, int z)
    {
        return (int)(x * (8.5f + 1.5f * z));
    }

    int GetPVEValueU(int boCi)
    {
        int n = boCi;
        int y = -1;
        if (n<=10)
        {
            y=10*n;
        }
        else if(n <= 20 && n > 10)
        {
            y=100 + 20* (n-10);
        }
        else if (n <= 30 && n > 20)
        {
            y= 300 + 30 * (n - 20);
        }
        else if (n <= 40 && n > 30)
        {
            y = 600 + 40 * (n - 30);
        }
        else if (n <= 50 && n > 40)
        {
            y = 1000 + 50 * (n - 40);
        }
        else if (n <= 60 && n > 50)
        {
            y = 1500 + 60 * (n - 50);
        }
        if (y==-1)
            Debug.LogError("数值U计算错误:n为" + n);
        return y;
    }
    
}
/// <summary>
/// Six-stage PVP spawner; MonsterHP holds the current row's base HP and SP the stage speed, and the
/// Get helpers below derive from them.
/// </summary>
public class PVPAppearCTRL
{
    public int MonsterHP;
    public int SP;
    public PVPFightMng pVPFightMng;
    public bool IsBoss;
    public BossInfo bossInfo;
    public PVPAppearCTRL(PVPFightMng pVPFightMng)
    {
        this.pVPFightMng = pVPFightMng;
    }
    public int GetHpMonsterHp()
    {
        // MonsterHP 40 gives 200.
        return 5 * MonsterHP;
    }
    public int GetSpeedHp()
    {
        // Truncated: MonsterHP 41 gives 20.
        return MonsterHP /2;
    }

    public int GetBossHp(MonsterCTRL monsterCTRL)
    {
        // Half the summed HP of every monster in the given controller, plus the base HP: 300 in
        // total and MonsterHP 40 give 150 + 40 = 190.
        int AllHP = 0;
        foreach (MonsterBase M in monsterCTRL.Monsters)
        {
            AllHP += M.HP;
        }
        AllHP /= 2;
        AllHP += MonsterHP;
        return AllHP;
    }
    public int GetHpSp()
    {
        return SP * 5;
    }
    public int GetSpeedSp()
    {
        return SP * 5;
    }
    public int GetBossSp()
    {
        // Twice the HP and speed monster rate; SP 10 in the first stage gives 100.
        return SP * 10;
    }
    void AppearOperation(PVPAppearInfo[] appearInfos,int hp,int i)
    {
        // The last row of a stage is its boss wave: every monster on both sides is removed and the
        // same boss, HP and speed are spawned on both; every other row spawns one ordinary monster
        // per side at speed SP.
        if(i == appearInfos.Length - 1)
        {
            IsBoss = true;
            // Iterates copies of the Monsters lists, so the loop does not rely on the live lists
            // staying unchanged while each Vanish runs.
            foreach(MonsterBase monster in new List<MonsterBase>(FightMng.Instance.SelfCTRL.Monsters))
            {
                monster.Vanish();
            }
            foreach(MonsterBase monster in new List<MonsterBase>(FightMng.Instance.OtherCTRL.Monsters))
            {
                monster.Vanish();
            }
            FightMng.Instance.BossCreate(hp, 20f, GetBossSp(), bossInfo);
            FightMng.Instance.OtherCTRL.BossCreate(hp, 20f, GetBossSp(), bossInfo);
        }
        else
        {
            IsBoss = false;
            FightMng.Instance.MonsterCreate(hp, 20f, SP, EMonsterType.Ordinary);
            FightMng.Instance.OtherCTRL.MonsterCreate(hp, 20f, SP, EMonsterType.Ordinary);
        }
      
    }
    IEnumerator RangeBoss()
    {
        BossInfo[] infos = BossInfoMng.infos;
        pVPFightMng.BossRangePanl.gameObject.SetActive(true);
        // Ten frames 0.2 seconds apart cycle through the boss sprites, wrapping by modulo; infos
        // must hold at least one entry or the modulo throws.
        for (int i = 0; i < 10; i++)
        {
            int index = i % infos.Length;
            pVPFightMng.BossRangeImg.sprite = infos[index].GetSprite();
            yield return new WaitForSeconds(0.2f);
        }
        // The integer Random.Range excludes its upper bound, so every index of infos can be picked
        // and none past the end.
        int id = Random.Range(0, infos.Length);
        bossInfo = infos[id];
        pVPFightMng.BossRangeImg.sprite = infos[id].GetSprite();
        yield return new WaitForSeconds(2);
        pVPFightMng.BossRangePanl.gameObject.SetActive(false);
        // The pick stays on screen for two seconds, and bossInfo is already set before the panel
        // closes.
        pVPFightMng.BossInfoImg.sprite = infos[id].GetSprite();
    }
    public IEnumerator Appear() 
    {
        PVPAppearInfo[] appearInfos = TabularDataMng.GetPVPRounds();
        MonsterHP = 0;
        SP = 10;
        // The boss must be chosen before the first wave, because AppearOperation passes bossInfo to
        // BossCreate.
        yield return pVPFightMng.StartCoroutine(RangeBoss());
        // Every stage repeats this pattern with faster settings: BossTime 120, 100.2, 79.2, 60,
        // 39.6 and 19.8; gaps between ordinary rows 10, 8.35, 6.6, 5, 3.3 and 1.65 seconds; SP 10
        // to 60 in steps of 10.
        pVPFightMng.BossTime = 60*2;
        for (int i = 0; i < appearInfos.Length; i++)
        {
            // Stage k reads column monster_HP_level_k of the same row.
            MonsterHP = appearInfos[i].monster_HP_level_1;
            AppearOperation(appearInfos, MonsterHP, i);
            if (IsBoss)
            {
                // After a boss wave the next stage starts only once IsHaveMonster reports nothing
                // left.
                while (FightMng.Instance.IsHaveMonster())
                {
                    yield return 0;
                }
            }
            else
            {
                yield return new WaitForSeconds(10);
            }
        }
        yield return pVPFightMng.StartCoroutine(RangeBoss());
        pVPFightMng.BossTime = 60*1.67f;
        SP = 20;
        for (int i = 0; i < appearInfos.Length; i++)
        {
            MonsterHP = appearInfos[i].monster_HP_level_2;
            AppearOperation(appearInfos, MonsterHP, i);
            if (IsBoss)
            {
                while (FightMng.Instance.IsHaveMonster())
                {
                    yield return 0;
                }
            }
            else
            {
                yield return new WaitForSeconds(8.35f);
            }
        }
        yield return pVPFightMng.StartCoroutine(RangeBoss());
        pVPFightMng.BossTime = 60 * 1.32f;
        SP = 30;
        for (int i = 0; i < appearInfos.Length; i++)
        {
            MonsterHP = appearInfos[i].monster_HP_level_3;
            AppearOperation(appearInfos, MonsterHP, i);
            if (IsBoss)
            {
                while (FightMng.Instance.IsHaveMonster())
                {
                    yield return 0;
                }
            }
            else
            {
                yield return new WaitForSeconds(6.6f);
            }
        }
        yield return pVPFightMng.StartCoroutine(RangeBoss());
        pVPFightMng.BossTime = 60;
        SP = 40;
        for (int i = 0; i < appearInfos.Length; i++)
        {
            MonsterHP = appearInfos[i].monster_HP_level_4;
            AppearOperation(appearInfos, MonsterHP, i);
            if (IsBoss)
            {
                while (FightMng.Instance.IsHaveMonster())
                {
                    yield return 0;
                }
            }
            else
            {
                yield return new WaitForSeconds(5);
            }
        }
        yield return pVPFightMng.StartCoroutine(RangeBoss());
        pVPFightMng.BossTime = 60 * 0.66f;
        SP = 50;
        for (int i = 0; i < appearInfos.Length; i++)
        {
            MonsterHP = appearInfos[i].monster_HP_level_5;
            AppearOperation(appearInfos, MonsterHP, i);
            if (IsBoss)
            {
                while (FightMng.Instance.IsHaveMonster())
                {
                    yield return 0;
                }
            }
            else
            {
                yield return new WaitForSeconds(3.3f);
            }
        }
        yield return pVPFightMng.StartCoroutine(RangeBoss());
        pVPFightMng.BossTime = 60 * 0.33f;
        SP = 60;
        for (int i = 0; i < appearInfos.Length; i++)
        {
            MonsterHP = appearInfos[i].monster_HP_level_6;
            AppearOperation(appearInfos, MonsterHP, i);
            if (IsBoss)
            {
                // In the last stage the boss wave ends the fight instead; the other side is
                // checked first, so if both sides empty in the same frame FightEnd(false) is
                // called.
                while (true)
                {
                    if (!FightMng.Instance.IsHaveOtherMonster())
                    {
                        pVPFightMng.FightEnd(false);
                        yield break;
                    }
                    else if (!FightMng.Instance.IsHaveSelfMonster())
                    {
                        pVPFightMng.FightEnd(true);
                        yield break;
                    }
                    yield return 0;
                }
            }
            else
            {
                yield return new WaitForSeconds(1.65f);
            }
        }
    }
}
/// <summary>
/// One spawn row: the last row of the array is the boss wave, and stage k reads monster_HP_level_k.
/// </summary>
public class PVPAppearInfo
{
    public int id;
    public int monster_HP_level_1;
    public int monster_HP_level_2;
    public int monster_HP_level_3;
    public int monster_HP_level_4;
    public int monster_HP_level_5;
    public int monster_HP_level_6;
}


public class PoolMng
{
    /// <summary>
    /// Parent for every bullet pool, found by scene path on first use and found again once the
    /// cached object is destroyed, since a destroyed Unity object compares equal to null.
    /// </summary>
    private static Transform bulletPool;
    public static void CreateBulletPool(GameObject prefab,string name, params object[] vs)
    {
        if (bulletPool == null)
        {
            bulletPool = GameObject.Find("2D场景/子弹池").transform;
        }
        // A pool name is created once with 200 elements; later calls with the same name only do
        // the lookup above.
        if (!PoolsManage.Instance.IsHave(name))
        {
            int amount = 200;
            PoolsManage.Instance.CreatePool(name, prefab, amount, bulletPool, vs);
        }
    }

    public static bool IsHave(string poolName)
    {
        return PoolsManage.Instance.IsHave(poolName);
    }


    public static Transform GetBullet(string id)
    {
        return PoolsManage.Instance.GetElement(id).transform;
    }
    public static void BulletGiveBack(Transform transform)
    {
        PoolsManage.Instance.GiveBack(transform.gameObject);
    }
}
