/*
 * Pooled base class for every bullet. OnInstantiation runs once for each pooled instance and reads
 * the hit effect path, fly effect path and speed. Init runs on each shot and sets position,
 * direction, the firing dice unit and its stats, plus the buff factory. Subclasses apply damage
 * and buffs through AddBuff. OnGiveBack clears those per-shot references before RemoveSelf hands
 * the object back to PoolMng.
 */
using System;
using UnityEngine;

 public abstract class BulletBase : PoolElement
{
    protected DiceAttribute stats;//骰子属性

    protected Vector3 direction;

    protected DiceUnitBase m_DiceUnit;

    protected float bullet_speed;

    protected string hitPath;

    protected string flyPath;

    public Func<BuffMonsterBase> CreateBuff;
    public Func<MonsterBase, ValueBuffInfo> CreateValueBuff;

    public virtual void Init(DiceUnitBase diceUnit, Vector3 pos , Vector3 dir, Func<BuffMonsterBase> createBuff)
    {
        transform.position = pos;
        direction = dir;
        m_DiceUnit = diceUnit;
        // stats is the dice unit's Property object; subclasses read damage and skill values from
        // it.
        stats = diceUnit.Property;
        CreateBuff = createBuff;
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    protected virtual void RemoveSelf()
    {
        PoolMng.BulletGiveBack(transform);
    }

    /// <summary>
    /// 附加buff
    /// </summary>
    /// <param name="monster"></param>
    protected virtual void AddBuff(MonsterBase monster)
    {
        // When a factory is unset, the null-conditional call passes null to the monster instead of
        // a buff.
        monster.AddBuff(CreateBuff?.Invoke());
        monster.AddValueBuff(CreateValueBuff?.Invoke(monster));
    }

    public override void OnInstantiation(params object[] vs)
    {
        base.OnInstantiation(vs);
        // The pool must pass a string, a string and a float in this order; any other type fails
        // the cast.
        hitPath = (string) vs[0];
        flyPath = (string) vs[1];
        bullet_speed = (float) vs[2];
    }

    public override void OnGiveBack()
    {
        base.OnGiveBack();
        // Clearing per-shot references stops a reused bullet from acting for its previous dice
        // unit or buff factories.
        direction = Vector3.zero;
        m_DiceUnit = null;
        stats = null;
        CreateBuff = null;
        CreateValueBuff = null;
    }
}
