/*
 * Owns one player's monsters: it warms up their object pools, spawns regular and boss monsters
 * into a scene parent, and keeps the live list. Init must run first, because it sets the parent
 * and creates the pools that MonsterCreate draws from. Most types come from pools; the invincible
 * and boss types are instantiated from Resources. MonsterDespawn removes an entry, and Clear makes
 * every monster vanish. GetScopeMonster finds other attackable monsters near a target for area
 * effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterCTRL
{
    public PlayerCTRL Player;
    private Transform MonsterParent;  //怪物在场景中的父对象
    /// <summary>
    /// Holds every monster created here until MonsterDespawn removes it.
    /// </summary>
    private List<MonsterBase> m_Monsters = new List<MonsterBase>();  //怪物

    //怪物显示顺序
    private int Mnum;

    public List<MonsterBase> Monsters
    {
        get
        {
            return m_Monsters;
        }
    }

    public void Init(Transform parent, PlayerCTRL playerCTRL)
    {
        Player = playerCTRL;
        MonsterParent = parent;
        MonsterPoolInit(MonsterParent);
    }

    //获取范围内的目标
    public List<MonsterBase> GetScopeMonster(MonsterBase target, float scope)
    {
        List<MonsterBase> result = new List<MonsterBase>();
        // A zero scope returns an empty list without querying FightMng.
        if (scope == 0)
        {
            return result;
        }
        else
        {
            var monster = FightMng.Instance.GetCanAttackMonster(this);
            foreach (var monsterBase in monster)
            {
                // The target itself is left out, so callers get only its neighbours.
                if (monsterBase != target)
                {
                    // Local positions are compared, so the radius is measured in the parent's
                    // space.
                    Vector3 dis = target.transform.localPosition - monsterBase.transform.localPosition;
                    // The comparison is strict: a monster exactly at the scope distance is
                    // excluded.
                    if (dis.sqrMagnitude < scope * scope)
                    {
                        result.Add(monsterBase);
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Pool keys, shared by every MonsterCTRL because they are static. The speed pool loads the 敏捷怪
    /// asset.
    /// </summary>
    private static string ordinaryPoolName = "普通怪";
    private static string speedPoolName = "速度怪";
    private static string HpPoolName = "体力怪";
    private static string splitPoolName = "分裂怪";
    private static string shieldPoolName = "护盾怪";
    private static string addHPPoolName = "加血怪";

    //预热对象池
    private void MonsterPoolInit(Transform parent)
    {
        // Pools are created only when missing, so a second controller reuses existing pools,
        // parented where they were first made. Sizes are 100 or 50 objects.
        if (!PoolsManage.Instance.IsHave(ordinaryPoolName))
        {
            GameObject Monster = Resources.Load<GameObject>("怪物/普通怪");
            PoolsManage.Instance.CreatePool(ordinaryPoolName, Monster, 100, parent);
        }
        if (!PoolsManage.Instance.IsHave(HpPoolName))
        {
            GameObject Monster = Resources.Load<GameObject>("怪物/体力怪");
            PoolsManage.Instance.CreatePool(HpPoolName, Monster, 100, parent);
        }
        if (!PoolsManage.Instance.IsHave(speedPoolName))
        {
            GameObject Monster = Resources.Load<GameObject>("怪物/敏捷怪");
            PoolsManage.Instance.CreatePool(speedPoolName, Monster, 100, parent);
        }
        if (!PoolsManage.Instance.IsHave(splitPoolName))
        {
            GameObject Monster = Resources.Load<GameObject>("怪物/分裂怪");
            PoolsManage.Instance.CreatePool(splitPoolName, Monster, 50, parent);
        }
        if (!PoolsManage.Instance.IsHave(shieldPoolName))
        {
            GameObject Monster = Resources.Load<GameObject>("怪物/护盾怪");
            PoolsManage.Instance.CreatePool(shieldPoolName, Monster, 50, parent);
        }
        if (!PoolsManage.Instance.IsHave(addHPPoolName))
        {
            GameObject Monster = Resources.Load<GameObject>("怪物/加血怪");
            PoolsManage.Instance.CreatePool(addHPPoolName, Monster, 50, parent);
        }
    }

    /// <summary>
    /// Iterates a copy, so the list can change while monsters vanish.
    /// </summary>
    public void Clear()
    {
        foreach (MonsterBase monster in Monsters.ToArray())
        {
            monster.Vanish();
        }
    }

    public void MonsterDespawn(MonsterBase monster)
    {
        m_Monsters.Remove(monster);
    }
    
    //创建一个怪物
    //返回值是怪物对象，可以对怪物对象进行操作
    public MonsterBase MonsterCreate(int hp, float speed, int sp,EMonsterType monsterType,MonsterWay way = null)
    {
        // The HP type doubles hp, and the Speed type halves the speed argument before Init.
        // Invincible monsters bypass the pools.
        MonsterBase m;
        switch (monsterType)
        {
            case EMonsterType.Ordinary:
                m = PoolsManage.Instance.GetElement(ordinaryPoolName).GetComponent<MonsterBase>();
                break;
            case EMonsterType.HP:
                m = PoolsManage.Instance.GetElement(HpPoolName).GetComponent<MonsterBase>();
                hp *= 2;
                break;
            case EMonsterType.Speed:
                m = PoolsManage.Instance.GetElement(speedPoolName).GetComponent<MonsterBase>();
                speed /= 2f;
                break;
            case EMonsterType.Split:
                m = PoolsManage.Instance.GetElement(splitPoolName).GetComponent<MonsterBase>();
                break;
            case EMonsterType.Shield:
                m = PoolsManage.Instance.GetElement(shieldPoolName).GetComponent<MonsterBase>();
                break;
            case EMonsterType.AddHP:
                m = PoolsManage.Instance.GetElement(addHPPoolName).GetComponent<MonsterBase>();
                break;
            case EMonsterType.Invincible:
                m = GameObject.Instantiate(Resources.Load<MonsterInvincible>("怪物/无敌怪"));
                break;
            default:
                Debug.LogError("怪物类型错误");
                // An unknown type logs an error and returns null without adding anything.
                return null;
        }
        // false keeps the prefab's local transform values under the new parent.
        m.transform.SetParent(MonsterParent, false);
        m.Type = monsterType;
        // With no route given, a random route from MonsterWayMng is used.
        m.Init(hp, speed, this, way == null ? MonsterWayMng.Instance.GetRandomWay() : way,sp);
        m_Monsters.Add(m);
        MonsterOrder();
        return m;
    }

    public void BossCreate(int hp, float speed, int sp, BossInfo info)
    {
        // The boss prefab is chosen by info.code under Resources 怪物/Boss/ and is not pooled.
        MonsterBossBase m = GameObject.Instantiate(Resources.Load<GameObject>("怪物/Boss/" + info.code)).GetComponent<MonsterBossBase>();
        m.Type = EMonsterType.Boss;
        m.ID = info.id;
        m.skills = info.GetSkill();
        m.transform.SetParent(MonsterParent, false);
        // ID and skills are set before Init, so they are available when Init runs.
        m.Init(hp, speed, this, MonsterWayMng.Instance.GetRandomWay(), sp);
        m_Monsters.Add(m);
    }

    //怪物显示顺序
    private void MonsterOrder()
    {
    }
}
