/*
 * Holds one player's dice board state: free grid slots, live dice units, equipped dice IDs, each
 * ID's SP grade, SP and a rising dice price. Creating a unit takes its slot out of DiceGrids and
 * adds it to AllDiceUnit; DestroyDiceUnit returns the slot and drops the unit. Buying through
 * CreateRandomPosDiceUnit() or CreatePosDiceUnit spends the current price and then raises it.
 * SpUpgrade spends SP to lift an ID's grade and pushes that grade to every live unit with the ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCTRL
{
    public MonsterCTRL monsterCTRL;
    private List<Transform> m_DiceGrids = new List<Transform>();
    private List<DiceUnitBase> m_AllDiceUnit = new List<DiceUnitBase>();
    
    public List<DiceUnitBase> AllDiceUnit => m_AllDiceUnit;
    //骰子价格
    public int DicePrice => m_DicePrice;

    //sp
    public int SP
    {
        get => m_SP;
        set
        {
            m_SP = value;
            // Writes through this setter broadcast OnDiceLevelUpdate; the buying methods change
            // m_SP directly and send nothing.
            EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);
        }
    }

    /// <summary>
    /// 骰子槽位可用列表
    /// </summary>
    public List<Transform> DiceGrids => m_DiceGrids;
    /// <summary>
    /// 自身装备骰子
    /// </summary>
    public int[] SelfDices => m_SelfDices;
    
    /// <summary>
    /// 骰子等级
    /// </summary>
    public Dictionary<int, int> IDAmdSPGrade => m_IDAmdSPGrade;
    public PlayerCTRL(Transform chessboard, int[] SelfDices, MonsterCTRL selfCTRL)
    {
        monsterCTRL = selfCTRL;
        m_SelfDices = SelfDices;

        foreach (Transform t in chessboard)
        {
            DiceGrids.Add(t);
        }

        // Each equipped ID starts at grade 1; Dictionary.Add throws on a repeated key, so
        // SelfDices must hold distinct IDs.
        foreach (var t in m_SelfDices)
        {
            m_IDAmdSPGrade.Add(t,1);
        }
    }

    /// <summary>
    /// 清除棋牌
    /// </summary>
    public void Clean()
    {
        // Index 0 is re-read each pass because the loop ends only when DestroySelf takes the unit
        // out of m_AllDiceUnit, which a foreach would not allow.
        while (m_AllDiceUnit.Count>0)
        {
            m_AllDiceUnit[0].DestroySelf();
        }    
    }
    
    /// <summary>
    /// 获取周围骰子单位
    /// </summary>
    /// <param name="dice"></param>
    /// <returns></returns>
    public List<DiceUnitBase> GetRoundDice(DiceUnitBase dice )
    {
        var list = new List<DiceUnitBase>();

        foreach (DiceUnitBase v in m_AllDiceUnit)
        {
            if (v != dice)
            {
                // Distance is measured between the units' parent slots; 2.25 is 1.5 squared, so
                // offsets of 1 (1) or 1,1 (2) count as neighbours and an offset of 2 (4) does not.
                if (!((dice.transform.parent.position - v.transform.parent.position).sqrMagnitude > 2.25f))
                {
                    list.Add(v);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// 获取可以攻击的怪物
    /// </summary>
    /// <returns></returns>
    public List<MonsterBase> GetCanAttackMonster()
    {
        return FightMng.Instance.GetCanAttackMonster(monsterCTRL);
    }

    /// <summary>
    /// 骰子序列
    /// </summary>
    private Dictionary<int,int> m_IDAmdSPGrade = new Dictionary<int,int>();
    /// <summary>
    /// 创建骰子
    /// </summary>
    public void CreateRandomPosDiceUnit()
    {
        // Price is checked before spending and then rises by 10, so starting from 100 SP four
        // purchases cost 10, 20, 30 and 40, leaving 0.
        if (IsCanCreateDice() )
        {
            CreateRandomPosDiceUnit(1);
            m_SP -= m_DicePrice;
            m_DicePrice += 10;
        }
    }

    public void CreatePosDiceUnit(Transform t)
    {
        if (IsCanCreateDice())
        {
            // This path always places GameInfo.DiceTeam[0], not a random equipped ID, at the given
            // slot.
            CreateTargetPosgradeDiceUnit(1, t,GameInfo.DiceTeam[0]);
            m_SP -= m_DicePrice;
            m_DicePrice += 10;
        }
        
    }

    public void CreateRandomPosDiceUnit(int grade)
    {
        var diceUnit = CreateDiceUnit(RangeDiceID());
        if (diceUnit==null) return;
        var grid = DiceGrids[UnityEngine.Random.Range(0, DiceGrids.Count)];

        InitTargetPosDiceUnit(grade,diceUnit, grid);
    }

    public void CreateTargetPosDiceUnit(int grade, DiceUnitBase target)
    {
        var diceUnit = CreateDiceUnit(RangeDiceID());
        if (diceUnit==null) return;
        InitTargetPosDiceUnit(grade,diceUnit,target.DiceUnitPos);
    }

    public void CreateTargetPosgradeDiceUnit(int grade, Transform pos,int id)
    {
        var diceUnit = CreateDiceUnit(id);
        if (diceUnit==null) return;
        InitTargetPosDiceUnit(grade,diceUnit,pos);
    }

    public DiceUnitBase CreateDiceUnit(int id)
    {
        // Null when no slot is free; every creating caller here returns early on it.
        if (DiceGrids.Count<=0) return null;
        var diceUnitPerfab = Resources.Load<GameObject>("骰子/骰子");

        var info = DiceInfoMng.GetDiceInfo(id);
        var go = UnityEngine.Object.Instantiate(diceUnitPerfab);
        var diceUnit = go.AddComponent(info.diceType) as DiceUnitBase;
        if (!diceUnit)
        {
            Debug.LogError("添加骰子组件错误:"+info.diceType);
        }
        diceUnit.SetDiceInfo(info);
        
        // The ID must be one of SelfDices; any other ID is missing from m_IDAmdSPGrade and the
        // indexer throws.
        diceUnit.SetSpGrade(m_IDAmdSPGrade[id]);
        m_AllDiceUnit.Add(diceUnit);
        return diceUnit;
    }

    public bool IsCanCreateDice()
    {
        return m_SP >= m_DicePrice && DiceGrids.Count > 0;
    }

    public DiceInfo RangeDice()
    {
        int index = UnityEngine.Random.Range(0, m_SelfDices.Length);
        return DiceInfoMng.GetDiceInfo(m_SelfDices[index]);
    }

    private int[] m_SelfDices;


    private int RangeDiceID()
    {
        int index = UnityEngine.Random.Range(0, m_SelfDices.Length);
        return m_SelfDices[index];
    }
    
    
    private void InitTargetPosDiceUnit(int grade,DiceUnitBase dice, Transform target)
    {
        // The unit occupies target from now on, so the slot leaves the free list.
        DiceGrids.Remove(target);
        dice.Init(this,target,m_IDAmdSPGrade[dice.ID],grade);
    }


    /// <summary>
    /// 销毁骰子
    /// </summary>
    /// <param name="diceUnit"></param>
    public void DestroyDiceUnit(DiceUnitBase diceUnit)
    {
        DiceGrids.Add(diceUnit.DiceUnitPos);
        // Deactivating first hides the unit at once, since Destroy only takes effect at the end of
        // the frame.
        diceUnit.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(diceUnit.gameObject);
        m_AllDiceUnit.Remove(diceUnit);
    }
    /// <summary>
    /// 骰子价格
    /// </summary>
    private int m_DicePrice = 10;

    /// <summary>
    /// sp 值
    /// </summary>
    private int m_SP =100;
    
    
    public void AddSp(int sp)
    {
        m_SP += sp;
        EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);
    }

    /// <summary>
    /// sp升级
    /// </summary>
    /// <param name="id"></param>
    public bool SpUpgrade(int id)
    {
        // Grades run from 1 to 5; each step costs GradeToSp of the next grade, so going from 1 to
        // 5 costs 100 + 200 + 400 + 700 = 1400 SP.
        var grade = m_IDAmdSPGrade[id];
        if (grade >= 5)
            return false;
        grade += 1;
        var sp = GradeToSp(grade);
        if (sp < 0)
            return false;
        
        
        if (m_SP >= sp)
        {
            m_SP -= sp;
            m_IDAmdSPGrade[id] = grade;
            foreach (var t in m_AllDiceUnit)
            {
                if (t.ID==id)
                {
                    t.SpUpgrade(grade);
                }
            }
            EventCenter.Broadcast((int)EventType.UpgrateSpEnd);
            EventCenter.Broadcast(EventCenter.EventKey.OnDiceLevelUpdate);
            return true;
        }
        return false;
    }

    public int GetUpgradeSp(int id)
    {
        var grade = m_IDAmdSPGrade[id];
        grade += 1;
        // At grade 5 this asks GradeToSp(6) and gets -1, the max-grade marker.
        return GradeToSp(grade);
    }

    int GradeToSp(int grade)
    {
        switch (grade)
        {
            case 2:
                return 100;
            case 3:
                return 200;
            case 4:
                return 400;
            case 5:
                return 700;
            case 6:
                //满级
                return -1;
            default:
                Debug.LogError("等级错误:"+grade);
                return -1;
        }
    }
}
