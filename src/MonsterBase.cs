/*
 * The shared base for path-walking monsters. Init sets HP, speed and path, and a coroutine moves
 * PathProgress along a MonsterWay. The monster leaves the field through
 * MonsterCTRL.MonsterDespawn: by dying in CutDownHP, or by reaching the end, which calls Vanish
 * and costs the player HP. Timed buffs live in buffs and are ticked in Update, while value
 * modifiers in ValueBuff shape both the speed and the damage taken. A static kill counter, shared
 * by all monsters, is committed as a daily task when the end-of-game event fires; the first Init
 * registers that listener once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物普通
/// </summary>
public abstract class MonsterBase : PoolElement
{
    public ValueBuffCtrl ValueBuff; //数值buff

    /// <summary>
    /// Starts true, so a pooled object counts as dead until OnCreate (or Init, for bosses) clears
    /// it.
    /// </summary>
    public bool isDie = true; //死亡判定
    

    private int initHP;
    public int SpValue;
    /// <summary>
    /// Static and shared by every monster; it counts Die calls since the last end of game, which
    /// commits it and sets it back to 0.
    /// </summary>
    private static int killMonsterNum;
    /// <summary>
    /// Keeps the end-of-game listener from being added twice; OnGameEnd resets it, so the first
    /// Init of the next game registers the listener again.
    /// </summary>
    private static bool isAddEndEvn;
    public List<BuffMonsterBase> buffs = new List<BuffMonsterBase>();
    public float baseSpeed = 0.5f;   //基础速度
    public EMonsterType Type;
    public int PosIndex;

    /// <summary>
    /// Writing HP always refreshes the label, while Init and CutDownHP change m_hP directly and
    /// call UpdateUI themselves.
    /// </summary>
    public int HP
    {
        get { return m_hP; }
        set
        {
            m_hP = value;
            UpdateUI();
        }
    }

    public MonsterCTRL MonsterCTRL
    {
        get { return m_MonsterCTRL; }
    }

    public int InitHP
    {
        get { return initHP; }
    }
    protected MonsterCTRL m_MonsterCTRL;
    protected TextMesh m_TxtHP;
    protected Transform monsterSprite;
    private Transform m_Transform;
    private int m_hP;
    public float PathProgress; //移动的路途进度
    public MonsterWay m_MonsterWay;
    protected Coroutine MoveCoroutine;
    
    /// <summary>
    /// Speed after value buffs, floored at 0, so a strong slow stops the monster instead of moving
    /// it backwards.
    /// </summary>
    public float FinalSpeed
    {
        get
        {
            float speed= ValueBuff.GetFinalChangeValue(EValueType.Speed, baseSpeed);
            if (speed<0)
            {
                return 0;
            }

            return speed;
        }
    }

    public virtual void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay,int spValue)
    {
        ValueBuff = new ValueBuffCtrl(transform);
        SpValue = spValue;
        PosIndex = 0;
        m_MonsterWay = monsterWay;
        PathProgress = 0;
        m_hP = hp;
        initHP = hp;
        // speed is the number of seconds needed to walk the whole path: progress gains deltaTime /
        // speed each frame, so a speed of 20 gives 0.05 and reaches 1 after 20 seconds with no
        // buffs.
        baseSpeed = 1f / speed;
        m_MonsterCTRL = monsterCTRL;
        // Requires child objects with these exact names, and the HP child must carry a TextMesh.
        m_TxtHP = transform.Find("血量").GetComponent<TextMesh>();
        monsterSprite = transform.Find("图片");
        UpdateUI();
        if (isAddEndEvn==false)
        {
            isAddEndEvn = true;
            EventCenter.AddListener(EventDefine.EndOfGame, OnGameEnd);
        }
    }



    static void OnGameEnd()
    {
        if (isAddEndEvn)
        {
            isAddEndEvn = false;
            EventCenter.RemoveListener(EventDefine.EndOfGame, OnGameEnd);
            GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.YiJuZhongShaGuai200, killMonsterNum);
            killMonsterNum = 0;
        }
    }

    private void Update()
    {
        // Iterates a copy because RemoveBuff changes buffs during the loop.
        foreach (var buff in new List<BuffMonsterBase>(buffs))
        {
            // If a buff killed the monster earlier in this loop, Die or Vanish has already ended
            // and cleared the buffs, so ticking stops.
            if (isDie)
            {
                return;
            }
            buff.Update();
            if (buff.IsEnd)
            {
                RemoveBuff(buff);
            }
        }
    }

    /// <summary>
    /// 叠加数值buff
    /// </summary>
    /// <param name="value"></param>
    public void AddValueBuff(ValueBuffInfo value) {
        if (value==null)
        {
            return;
        }
        ValueBuff.AddValueBuff(value);
    }

    void RemoveBuff(BuffMonsterBase buff)
    {
        buff.End();
        buffs.Remove(buff);
    }

    /// <summary>
    /// 当受到减速或者眩晕Buff时的调用
    /// </summary>
    public void AddBuff(BuffMonsterBase buff)
    {
        if (buff == null)
        {
            return;
        }
        // Buffs are compared by ToString, which, for a class that does not override it, is the
        // type name, so the same buff means the same class.
        switch (buff.buffType)
        {
            // replace removes only the first match and then adds the new buff; coexist always
            // adds; single keeps the existing buff and discards the new one.
            case EBuffExclusionType.replace:
                for (int i = 0; i < buffs.Count; i++)
                {
                    if (buffs[i].ToString() == buff.ToString())
                    {
                        RemoveBuff(buffs[i]);
                        break;
                    }
                }
                buffs.Add(buff);
                buff.Start(this);

                // A buff that has already ended inside Start is removed at once and never reaches
                // Update.
                if (buff.IsEnd)
                {
                    RemoveBuff(buff);
                }

                break;
            case EBuffExclusionType.coexist:
                buffs.Add(buff);
                buff.Start(this);

                if (buff.IsEnd)
                {
                    RemoveBuff(buff);
                }

                break;
            case EBuffExclusionType.single:
                foreach (var buffMonsterBase in buffs)
                {
                    if (buffMonsterBase.ToString() == buff.ToString())
                    {
                        return;
                    }
                }
                buffs.Add(buff);
                buff.Start(this);
                if (buff.IsEnd)
                {
                    RemoveBuff(buff);
                }
                break;
            default:
                break;
        }
    }
    

    public float GetMoveProgress()
    {
        return PathProgress;
    }

    public int GetPosIndex()
    {
        return PosIndex;
    }

    private void UpdateUI()
    {
        // Shows an empty label instead of zero or a negative number.
        if (m_hP <= 0)
        {
            m_TxtHP.text = "";
        }
        else
        {
            m_TxtHP.text = m_hP.ToString();
        }
    }

    public virtual void Vanish()
    {
        // Vanish is a departure without a kill: buffs get End, and nothing is counted or
        // broadcast; Die instead calls DieStopBuff, plays the death animation and broadcasts
        // KillMonster.
        isDie = true;
        m_MonsterCTRL.MonsterDespawn(this);
        
        foreach (var buff in buffs)
        {
            buff.End();
        }
        ValueBuff.Clear();
        buffs.Clear();
    }

    public virtual void Die()
    {
        killMonsterNum++;
        isDie = true;
        m_MonsterCTRL.MonsterDespawn(this);

        foreach (var buff in buffs)
        {
            buff.DieStopBuff();
        }
        PlayDieAim();

        ValueBuff.Clear();
        buffs.Clear();

        EventCenter.Broadcast(EventDefine.KillMonster, this);
    }

    /// <summary>
    /// 扣血
    /// </summary>
    /// <param name="atk">扣除血量</param>
    /// <returns>剩余血量</returns>
    public virtual int CutDownHP(int atk, HarmInof info = null)
    {
        // A hit on a monster that is already dead is ignored: it logs and returns 0.
        if (isDie)
        {
            Debug.LogError("怪物已经死亡:" + this.name);
            return 0;
        }

        float damage = atk;
        // Damage passes through the BuckleBlood value buffs and is then truncated; for example,
        // atk 10 that the buffs turn into 12.7 removes 12 HP.
        damage = ValueBuff.GetFinalChangeValue(EValueType.BuckleBlood, damage);
        m_hP -= (int)damage;
        SetHint((int)damage, info);
        // SP and kill credit go to FightMng before Die despawns the monster; the UpdateUI call
        // below then blanks the label because HP is 0 or less.
        if (m_hP <= 0)
        {
            FightMng.Instance.AddSP(this);
            FightMng.Instance.KillMonster(this);
            Die();
        }

        UpdateUI();
        return m_hP;
    }

    private void SetHint(int atk, HarmInof info)
    {
        HarmHint.Instance.GetText().SetText(atk.ToString(), transform, info);
    }

    protected void StartMove()
    {
        MoveCoroutine = StartCoroutine(Move());
    }

    protected IEnumerator Move()
    {
        while (true)
        {
            PathProgress += Time.deltaTime * FinalSpeed;
            transform.localPosition = m_MonsterWay.GetPos(PathProgress);
            PosIndex = m_MonsterWay.PosIndex;
            if (PathProgress >= 1)
            {
                OnArrivePoint();
                yield break;
            }

            yield return null;
        }
    }

    protected void OnArrivePoint()
    {
        // A monster that was killed before arriving costs the player nothing; only a living one
        // vanishes and lowers the player's HP.
        if (isDie == false)
        {
            Vanish();
            FightMng.Instance.LessenHP(m_MonsterCTRL);
        }
    }

    public override void OnCreate()
    {
        base.OnCreate();
        isDie = false;
    }

    public override void OnGiveBack()
    {
        base.OnGiveBack();
        ValueBuff.Clean();
    }

    protected virtual void PlayDieAim()
    {
    }
}
