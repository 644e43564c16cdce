/*
 * Base MonoBehaviour for a dice on a player's board: it handles appearance, grade, a pooled
 * bullet, timed firing, neighbour buffs and drag-to-merge. SetDiceInfo must run before Init,
 * because Init reads Property at once. Init calls the virtual BulletInit so a subclass can swap
 * effect names, target selector, bullet component and prefab before the pool is built. Each Update
 * compares the current neighbours with the tracked list to call AddRoundBuff and RemoveRoundBuff.
 * A drop runs Mergeing, then MergeBeforeEffect, MergeEffect and Mergeed.
 */
using Spine.Unity;
using System;
using System.Collections;using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
public abstract class DiceUnitBase : MonoBehaviour
{
    /// <summary>
    /// Static event raised on each successful merge, before the two dice are destroyed.
    /// </summary>
    public static Action OnFuse;
    public Color gunColor;
    public PlayerCTRL PlayerCTRL;
    protected SpriteRenderer[] m_GunMuzzle;
    DiceAttribute property;
    public DiceAttribute Property
    {
        get { return property; }
    }
    public Transform DiceUnitPos { get { return transform.parent; } }
    public int ID
    {
        get { return property.DiceInfo.id; }
    }

    /// <summary>
    /// Offset between the grab point and the dice position, so the dice does not jump to the
    /// pointer.
    /// </summary>
    Vector3 BeginDragDifference;
    /// <summary>
    /// Dropped dice merge only with a dice within this world distance.
    /// </summary>
    float MergeDistance = 0.7f;
    private SpriteRenderer DiceUnitSprit;
    protected Color coolingColor = Color.gray;
    GameObject m_GunMuzzleParent;
    private SortingGroup sortingGroup;
    /// <summary>
    /// Used as the selector while the mouse is held down.
    /// </summary>
    private ISelectMonster mousePoint = new AimedMouse();
    /// <summary>
    /// Default selector when the mouse is up; BulletInit may replace it.
    /// </summary>
    private ISelectMonster cacheSelect = new AttackFrontMonster();
    protected ISelectMonster m_SelectMonster;
    protected string hitEffectsPath = "通用击中特效";
    protected string flyEffectsPath = "通用飞行特效";
    /// <summary>
    /// Defaults that BulletInit may override; the type is added as a component to the pooled
    /// prefab.
    /// </summary>
    private Type bulletType = typeof(ReflectBullet);
    private string bulletPath = "子弹/普通子弹";
    private Coroutine atkCoroutine;
    protected string poolName;
    /// <summary>
    /// Neighbours that already got AddRoundBuff; Update compares this list with GetRoundDice every
    /// frame.
    /// </summary>
    private List<DiceUnitBase> haveBuffDice = new List<DiceUnitBase>();
    private GameObject birth;
    /// <summary>
    /// Shared by all dice: the merge count since the last EndGame, reported and then reset in
    /// OnGameEnd.
    /// </summary>
    private static int mergeNum;
    /// <summary>
    /// Makes sure the static EndGame listener is added only once across all dice.
    /// </summary>
    private static bool isAddEndEvn;

    public virtual void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        buffShowCtrl = TimeTool.Loop(2);
        buffShowCtrl.AddAction(BuffShow);

        gunColor = StringToColor(Property.DiceInfo.diceDasicss.gun_muzzle_colour_number);
        sortingGroup = GetComponent<SortingGroup>();
        this.PlayerCTRL = player;
        transform.SetParent(diceUnitPos, false);
        transform.localPosition = Vector3.zero;

        DiceUnitSprit = GetComponent<SpriteRenderer>();
        LoadSkin();

        // SetGrade fills m_GunMuzzle, which GunColorRecover and firing depend on.
        SetGrade(grade);
        SetSpGrade(spGrade);

        // Subclass overrides land in these fields before the selector is cached and the pool is
        // built, so the pool uses them.
        BulletInit(ref flyEffectsPath, ref hitEffectsPath, ref cacheSelect, ref bulletType, ref bulletPath);
        m_SelectMonster = cacheSelect;
        // The coroutine runs only up to its first wait here, so no shot happens before
        // BulletPoolInit below.
        atkCoroutine = StartCoroutine(StartAtk());
        BulletPoolInit();
        StartDiceBuff();
        GunColorRecover();

        birth = GameObject.Instantiate(Resources.Load<GameObject>("骰子/骰子出生-粒子"));
        birth.transform.position = transform.position + Vector3.down * 0.25f;

        EventCenter.Broadcast(EventType.DiceInit, this);
        if (!isAddEndEvn) {
            isAddEndEvn = true;
            EventCenter.AddListener(EventType.EndGame, OnGameEnd);
        }

        if(grade == 5) {
            GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.GaoJiHeCheng, 1);
        }

        if(PlayerCTRL.AllDiceUnit.Count >= 15) {
            GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.YiJuZhongChuZhanFangKuai15, 1);
        }
    }

    private static void OnGameEnd()
    {
        GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.TongGuan3, 1);
        GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.YiJuZhongHeChengFangKuai5, mergeNum);
        mergeNum = 0;
    }

    public virtual void StartDiceBuff()
    {

    }

    public virtual void StopDiceBuff()
    {

    }

    public void StopAtk()
    {
        StopCoroutine(atkCoroutine);
    }

    public void PlayHitAnim()
    {
        SkeletonAnimation anim = transform.Find("缩放动画").GetComponent<SkeletonAnimation>();
        anim.AnimationState.SetAnimation(0, "hurt", false);
    }

    private TimeTool buffShowCtrl;
    private int buffNum;
    /// <summary>
    /// Hides every shown icon, then walks a copy of the list from buffNum. It drops entries that
    /// are not takeTurns or have no model and shows the first match. With [A takeTurns, B none, C
    /// takeTurns] and buffNum 1, B is dropped, C shows, and buffNum becomes 2.
    /// </summary>
    void BuffShow()
    {
        foreach (var item in Property.ValueBuff.buffList) {
            if (item.showType != EBuffShowType.none && item.buffMod) {
                item.buffMod?.SetActive(false);
            }
        }
        List<ValueBuffInfo> buffs = new List<ValueBuffInfo>(Property.ValueBuff.buffList);
        while (buffs.Count > 0) {
            // The modulo keeps the cursor in range as the list shrinks or the buff count changes
            // between calls.
            buffNum %= buffs.Count;
            if (buffs[buffNum].buffMod && buffs[buffNum].showType == EBuffShowType.takeTurns) {
                buffs[buffNum].buffMod.SetActive(true);
                buffNum += 1;
                return;
            }
            buffs.RemoveAt(buffNum);
        }
    }

    protected virtual void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref Type bulletType, ref string bulletPath) { }
    protected virtual BuffMonsterBase CreateBuff()
    {
        return null;
    }
    protected virtual ValueBuffInfo CreateValueBuff(MonsterBase monster)
    {
        return null;
    }

    private void BulletPoolInit()
    {
        // In Unity, ToString gives the name and type, so dice with the same name share a pool, and
        // the first one sets its type, paths and speed.
        poolName = this.ToString();
        //判断池子是否存在
        if (PoolMng.IsHave(poolName)) {
            return;
        }
        //新建子弹
        GameObject bulletObj = Instantiate(Resources.Load<GameObject>(bulletPath));
        bulletObj.gameObject.SetActive(false);
        // The bullet behaviour is added at runtime, so the prefab does not need to carry it.
        bulletObj.AddComponent(bulletType);
        PoolMng.CreateBulletPool(bulletObj, poolName, "子弹/子弹特效/击中/" + hitEffectsPath, "子弹/子弹特效/飞行/" + flyEffectsPath, Property.diceInfo.diceDasicss.bullet_speed);
    }
    protected virtual void CreateBullet(Vector3 dir)
    {
        // A zero direction is treated as nothing to shoot at: no bullet and no muzzle tint.
        if (dir == Vector3.zero) {
            return;
        }
        // One bullet for each muzzle sprite under the current grade's group.
        foreach (var item in m_GunMuzzle) {
            item.color = coolingColor;
            BulletSet(item, dir);
        }

        // Muzzles show coolingColor for 0.2 seconds, then the Invoke by method name restores
        // gunColor.
        Invoke("GunColorRecover", .2f);
    }

    protected virtual BulletBase BulletSet(SpriteRenderer muzzle, Vector3 dir)
    {
        BulletBase bulletBase = PoolMng.GetBullet(poolName).GetComponent<BulletBase>();
        // CreateBuff is passed as a delegate, and CreateValueBuff is set after Init.
        bulletBase.Init(this, muzzle.transform.position, dir, CreateBuff);
        bulletBase.CreateValueBuff = CreateValueBuff;
        return bulletBase;
    }

    protected virtual void OnUpdate()
    {

    }
    void Update()
    {
        OnUpdate();
        // While the mouse is held, mousePoint replaces the selector chosen in BulletInit.
        if (SpiritMove.IsMouseDown) {
            m_SelectMonster = mousePoint;
        }
        else {
            m_SelectMonster = cacheSelect;
        }

        if (Input.GetKeyDown(KeyCode.W)) {
            StartATK();
        }

        //产生Buff逻辑
        List<DiceUnitBase> roundDice = PlayerCTRL.GetRoundDice(this);

        //移除
        for (int i = haveBuffDice.Count - 1; i >= 0; i--) {
            //检查是否失效
            if (!haveBuffDice[i]) {
                // Iterating backwards keeps indices valid during RemoveAt. A destroyed neighbour
                // (Unity null) is dropped without RemoveRoundBuff.
                haveBuffDice.RemoveAt(i);
                continue;
            }
            if (!roundDice.Contains(haveBuffDice[i])) {
                RemoveRoundBuff(haveBuffDice[i]);
                haveBuffDice.RemoveAt(i);
            }
        }
        //添加
        for (int i = 0; i < roundDice.Count; i++) {
            // The Contains check limits AddRoundBuff to one call per neighbour until that
            // neighbour leaves.
            if (!haveBuffDice.Contains(roundDice[i])) {
                AddRoundBuff(roundDice[i]);
                haveBuffDice.Add(roundDice[i]);
            }
        }

        buffShowCtrl.Update();
    }

    protected virtual void AddRoundBuff(DiceUnitBase neighbour)
    {

    }
    protected virtual void RemoveRoundBuff(DiceUnitBase neighbour)
    {

    }

    protected virtual void StartATK()
    {
        Vector3 dir = m_SelectMonster.SelectMonster(PlayerCTRL.GetCanAttackMonster(), transform.position);
        CreateBullet(dir);
    }

    private void GunColorRecover()
    {
        foreach (var item in m_GunMuzzle) {
            item.color = gunColor;
        }
    }

    Color StringToColor(string s)
    {
        float[] n = MyTools.GetParameterToFloat(s);
        // Components 255, 128 and 0 give (1, 0.502, 0); at least three values are read.
        return new Color(n[0] / 255, n[1] / 255, n[2] / 255);
    }

    void LoadSkin()
    {
        DiceUnitSprit.sprite = property.DiceInfo.GetDiceSprite();
    }

    public void SetDiceInfo(DiceInfo diceInfo)
    {
        // Creates a new DiceAttribute, replacing any earlier one.
        property = new DiceAttribute(this);
        property.SetDiceInfo(diceInfo);
    }

    public void SetSpGrade(int s)
    {
        // Values above 5 are logged and ignored, leaving spGrade unchanged; negative values are
        // not checked.
        if(s > 5) {
            Debug.LogError("Sp的等级大于5+");
            return;
        }
        if(s== 5) {
            GameTaskProxy.Instance.CommitDailyTask(DailyTaskCommit.YiJuZhongShengJiSPKeJiTo5, 5);
        }
        property.spGrade = s;
        OnSetSpGrade();
    }

    protected virtual void OnSetSpGrade()
    {

    }
    /// <summary>
    /// 是否可以合成
    /// </summary>
    /// <param name="press"></param>
    /// <param name="other"></param>
    /// <returns></returns>
    public virtual bool IsCanMerge(DiceUnitBase press, DiceUnitBase other)
    {
        DiceAttribute pA = press.Property;
        DiceAttribute oA = other.Property;
        // Base rule: same ID, same grade, and that grade below 7, so two grade 7 dice never merge.
        if (pA.grade < 7 && pA.grade == oA.grade && press.ID == other.ID) {
            return true;
        }
        return false;
    }

    public virtual bool BothIsCanMerge(DiceUnitBase press, DiceUnitBase other)
    {
        // Either side's rule is enough, so a subclass with a looser IsCanMerge can merge with base
        // dice.
        if (press.IsCanMerge(press, other) || other.IsCanMerge(press, other)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// SP升级
    /// </summary>
    public void SpUpgrade(int grade)
    {
        SetSpGrade(grade);

        Transform pEff = Instantiate(Resources.Load<Transform>("骰子/SP升级"));
        pEff.SetParent(transform, false);
        pEff.localPosition = Vector3.zero;
        Destroy(pEff.gameObject, 2);
    }

    /// <summary>
    /// 合成前
    /// </summary>
    /// <param name="press"></param>
    /// <param name="other"></param>
    /// <returns></returns>
    protected virtual bool MergeBeforeEffect(DiceUnitBase press, DiceUnitBase other, out bool isContinueMergeBefore)
    {
        // By default the merge is allowed and the target's hook also runs.
        isContinueMergeBefore = true;
        return true;
    }
    /// <summary>
    /// 被合成
    /// </summary>
    /// <param name="other"></param>
    protected virtual void Mergeed(DiceUnitBase other, bool press)
    {

    }
    /// <summary>
    /// 合成骰子发出效果
    /// </summary>
    /// <param name="press"></param>
    /// <param name="other"></param>
    public virtual void MergeEffect(DiceUnitBase press, DiceUnitBase other)
    {
        if (BothIsCanMerge(press, other)) {
            OnFuse?.Invoke();
            press.DestroySelf();
            other.DestroySelf();
            // The new grade is press's grade plus one: two grade 3 dice give a grade 4.
            press.PlayerCTRL.CreateTargetPosDiceUnit(press.Property.grade + 1, other);

            GameObject hcp = GameObject.Instantiate(Resources.Load<GameObject>("骰子/融合-粒子"));
            hcp.transform.position = other.transform.position;
        }
    }

    public void SetGrade(int grade)
    {
        // The current muzzle group is hidden before the grade is validated.
        m_GunMuzzleParent?.SetActive(false);
        if (grade > 7 || grade < 1) {
            Debug.LogError("骰子设置等级错误:" + grade);
            return;
        }
        Property.grade = grade;
        // Each grade has a child named by the grade followed by "级"; its SpriteRenderers, inactive
        // ones included, are the muzzles.
        m_GunMuzzle = transform.Find(grade + "级").GetComponentsInChildren<SpriteRenderer>(true);
        m_GunMuzzleParent = m_GunMuzzle[0].transform.parent.gameObject;
        m_GunMuzzleParent.SetActive(true);
    }

    IEnumerator StartAtk()
    {
        // FinalATKSpeed is the wait in seconds between shots; 0 means no timed firing at all.
        if(Property.FinalATKSpeed == 0) {
            yield break;
        }
        while (true) {
            // Read on every cycle, so a change to FinalATKSpeed applies from the next shot.
            yield return new WaitForSeconds(Property.FinalATKSpeed);
            StartATK();
        }
    }

    #region 拖拽

    public void OnBeginDrag(Vector3 position)
    {
        // Draws above the other dice while dragged; OnEndDrag lowers it again.
        sortingGroup.sortingOrder += 1;
        Vector3 wordPoint = position;
        // Only x and y follow the pointer; the dice keeps its own depth.
        wordPoint.z = transform.position.z;
        BeginDragDifference = wordPoint - transform.position;
        StartMerge();
    }

    public void OnDrag(Vector3 position)
    {
        Vector3 wordPoint = position;
        wordPoint.z = transform.position.z;
        transform.position = wordPoint - BeginDragDifference;
    }

    public void OnEndDrag(Vector3 position)
    {
        // Unity null check: does nothing if the dice was destroyed before release.
        if (this) {
            sortingGroup.sortingOrder -= 1;
            // Merging is tested at the drop position, before the dice snaps back to its slot.
            Mergeing(this);
            transform.localPosition = Vector2.zero;
        }
    }

    private void StartMerge()
    {
        foreach (var item in PlayerCTRL.AllDiceUnit) {
            // Greys out the other dice that cannot merge with this one; Mergeing restores them
            // all.
            if (!BothIsCanMerge(this, item) && item != this) {
                item.ColorDarken();
            }
        }
    }

    public void Mergeing(DiceUnitBase diceUnitBase)
    {
        List<DiceUnitBase> list = new List<DiceUnitBase>();
        // Looping over a copy keeps the loop valid if merging changes AllDiceUnit.
        list.AddRange(PlayerCTRL.AllDiceUnit);
        foreach (var item in list) {
            item.ColorRestore();
        }
        foreach (var item in list) {
            // Only the first mergeable dice in range is used, and the break ends the search even
            // when a hook blocks the merge.
            if (item != diceUnitBase && BothIsCanMerge(diceUnitBase, item) && IsWithinRange(diceUnitBase, item)) {
                bool isMergeBefore = false;
                // The dragged dice's hook runs first; its out flag decides whether the target's
                // hook also runs and gets the last word.
                if (MergeBeforeEffect(diceUnitBase, item, out isMergeBefore)) {
                    bool isClear = true;
                    if (isMergeBefore) {
                        isClear = item.MergeBeforeEffect(diceUnitBase, item, out isMergeBefore);
                    }
                    if(isClear) {
                        MergeEffect(diceUnitBase, item);
                        // Each side learns its role: false for the target, true for the dragged
                        // dice.
                        item.Mergeed(diceUnitBase, false);
                        diceUnitBase.Mergeed(item, true);
                        AudioMng.Instance?.PlayCompound();
                    }
                }

                // Counted for every attempt that reaches this point, including ones a hook
                // blocked.
                mergeNum+=1;
                break;
            }
        }
    }

    private bool IsWithinRange(DiceUnitBase pressing, DiceUnitBase other)
    {
        // With 0.7, dice 0.5 apart merge and dice 0.8 apart do not.
        if ((pressing.transform.position - other.transform.position).magnitude <= MergeDistance) {
            return true;
        }
        return false;
    }
    #endregion
    /// <summary>
    /// 自毁
    /// </summary>
    public void DestroySelf()
    {
        // Undoes this dice's own round-buff state for each tracked neighbour.
        foreach (var item in haveBuffDice) {
            RemoveRoundBuff(item);
        }
        PlayerCTRL.DestroyDiceUnit(this);
        StopDiceBuff();
        OnExit();
        EventCenter.Broadcast(EventType.DiceDestroy, this);
    }

    protected virtual void OnExit()
    {

    }

    public void ColorDarken()
    {
        // Grey tint for dice that cannot merge with the one being dragged.
        DiceUnitSprit.color = new Color(.5f, .5f, .5f);
    }

    public void ColorRestore()
    {
        DiceUnitSprit.color = Color.white;
    }
}
