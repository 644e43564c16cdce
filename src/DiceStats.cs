/*
 * Holds one dice unit's runtime stats. It reads base, gold and SP values from the DiceInfo passed
 * to SetDiceInfo and runs them through its ValueBuffCtrl to get final attack, attack speed, crit
 * chance and kill chance. FinalDamageCalculation turns these into a HarmInof for one hit on a
 * monster. GetGunValue reads per-grade muzzle values from the dice's base row.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 骰子属性
/// </summary>
public class DiceAttribute
{
    /// <summary>
    /// 攻击速度
    /// </summary>
    public float FinalATKSpeed
    {
        get
        {
            // A base speed of zero or less returns 0 directly. Otherwise the buffed speed is
            // clamped to [0.3, 8848], so a base of 1.0 buffed down to 0.1 gives 0.3.
            if (diceInfo.GetATKSpeed(spGrade) <= 0)
            {
                return 0;
            }
            else
            {
                return Mathf.Clamp(ValueBuff.GetFinalChangeValue(EValueType.ATKSpeed, diceInfo.GetATKSpeed(spGrade)),
                    0.3f, 8848f);
            }
        }
    }
    
    /// <summary>
    /// 基础攻速
    /// </summary>
    public float BasicsATKSpeed
    {
        get
        {
            return diceInfo.GetATKSpeed(spGrade);
        }
    }
    
    public DiceUnitBase dice;
   
    /// <summary>
    /// buff减少器 
    /// 这个变量形容起来很抽象 每当骰子进来一个范围伤害buff之后，这个数值增加 
    /// 每当骰子要减小伤害的时候这个数值也会增加 
    /// 怪物死亡的时候这个数值减少
    /// 如果数值小于等于0的时候骰子可以对范围buff进行转职
    /// </summary>
    public int m_BuffPlacer;

    /// <summary>
    /// 骰子信息
    /// </summary>
    public DiceInfo DiceInfo
    {
        get { return diceInfo; }
    }
    public ValueBuffCtrl ValueBuff
    {
        get
        {
            return valueBuff;
        }
    }

    /// <summary>
    /// 最终暴击率
    /// </summary>
    public float FinalCrit
    {
        get { return ValueBuff.GetFinalChangeValue(EValueType.Crit, crit); }
    }
    
    /// <summary>
    /// 填充概率
    /// </summary>
    public float FillProbability
    {
        get
        {
            // The Kill buff applied to a base of 0 gives the instant-kill chance.
            // FinalDamageCalculation compares it with a uniform roll between 0 and 1.
            return ValueBuff.GetFinalChangeValue(EValueType.Kill, 0);
        }
    }
    
    /// <summary>
    /// 骰子等级
    /// </summary>
    public int grade = 1;
    
    /// <summary>
    /// sp等级
    /// </summary>
    public int spGrade = 1;
    /// <summary>
    /// 属性组件
    /// </summary>
    private ValueBuffCtrl valueBuff;

    /// <summary>
    /// 暴击率属性
    /// </summary>
    private float crit = 0.05f;

    /// <summary>
    /// 倍率
    /// </summary>
    private float MultipleCrit;
    
    /// <summary>
    /// 骰子数值表 构造器
    /// </summary>
    public DiceInfo diceInfo;
    /// <summary>
    /// 初始的属性攻击力
    /// </summary>
    public int BasicsATK
    {
        get
        {
            // Uses spGrade only; grade plays no part in the attack value.
            return diceInfo.GetATK(spGrade);
        }
    }
    
    public float[] skill
    {
        get
        {
            return diceInfo.GetSkill(spGrade);
        }
    }

    /// <summary>
    /// diceInfo stays null until SetDiceInfo is called, and every stat getter dereferences it.
    /// SetDiceInfo must therefore run before any stat is read.
    /// </summary>
    public DiceAttribute(DiceUnitBase dice)
    {
        this.dice = dice;
        valueBuff = new ValueBuffCtrl(dice.transform);
    }
    /// <summary>
    /// 提供骰子数值
    /// </summary>
    public void SetDiceInfo(DiceInfo diceInfo)
    {
        this.diceInfo = diceInfo;
    }
    /// <summary>
    /// 最终伤害算法
    /// </summary>
    /// <param name="monsterBase">伤害对象</param>
    /// <returns>伤害信息</returns>
    public HarmInof FinalDamageCalculation(MonsterBase monsterBase)
    {
        // The kill-chance roll comes first. On success the damage equals the monster's current HP,
        // isCrit is set, and the crit roll is skipped.
        HarmInof hurt = new HarmInof();
        //进行填充概率
        if (Random.Range(0f, 1f) < FillProbability)
        {
            hurt.isCrit = true;
            hurt.atk = monsterBase.HP;
            return hurt;
        }
        // Otherwise the buffed attack is rolled for a crit, which multiplies it by 1 +
        // StrikeHarm/100. Example: 100 with StrikeHarm 150 gives 250.
        var final = ValueBuff.GetFinalChangeValue(EValueType.ATK, BasicsATK);//伤害
        if (Random.Range(0f, 1f) < FinalCrit)
        {
            final *= 1+FightMng.StrikeHarm/100f;
            hurt.isCrit = true;
        }
        // The cast truncates, so 99.9 becomes 99.
        hurt.atk = (int)final;
        return hurt;
    }

    /// <summary>
    /// 获取炮口数值
    /// </summary>
    /// <param name="valueNum">第几发炮弹数值</param>
    /// <returns>数值</returns>
    public float GetGunValue(int valueNum = 0)
    {
        // Grade 1 has no muzzle value; grades from 2 upward index into a flat list.
        if (this.grade <= 1)
        {
            return 0;
        }
        var tempVar = MyTools.GetParameterToFloat(DiceInfo.diceDasicss.gun_muzzle_upgrade);
        // The list holds six entries per shot, starting with grade 2. valueNum 1 at grade 3 gives
        // index 1*6+3-2 = 7. An index past the end logs an error and returns 0.
        int idx = valueNum * 6 + this.grade -2;
        if (idx >= tempVar.Length)
        {
            Debug.LogError("炮口数据越界:"+idx+" "+DiceInfo.id);
            return 0;
        }
        return tempVar[idx];
    }
}
/// <summary>
/// 伤害信息
/// </summary>
public class HarmInof
{
    /// <summary>
    /// 是否暴击
    /// </summary>
    public bool isCrit;
    
    /// <summary>
    /// 攻击力
    /// </summary>
    public int atk;
}
