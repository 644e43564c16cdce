/*
 * Bullet that bounces. Walls tagged as obstacles reflect it without cost, while every other hit,
 * monster or not, uses up one of a limited number of collisions before it reflects. Some tags are
 * passed through, one of them only while the bullet moves upward. When collisions run out, the fly
 * effect is hidden and the bullet is removed half a second later; otherwise it is removed after
 * three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 和通用的不同在于是反弹。通用是消失
/// </summary>
public class ReflectBullet : GeneralBullet
{
    /// <summary>
    /// 剩余碰撞次数
    /// </summary>
    protected int surplusCollide;

    /// <summary>
    /// 是否反射
    /// </summary>
    protected bool isReflect = true;
    
    public override void Init(DiceUnitBase diceUnit, Vector3 pos, Vector3 dir, Func<BuffMonsterBase> createBuff)
    {
        base.Init(diceUnit, pos, dir, createBuff);
        // The collision budget grows with dice grade: grade 1 gives 4, and grade 3 gives 4 + 2*2 =
        // 8. With isReflect false the budget is 0, so the first counted hit ends the flight.
        if(isReflect)
            surplusCollide = 4 + (diceUnit.Property.grade - 1) * 2;
        else
        {
            surplusCollide = 0;
        }
        StartCoroutine(Move());
        StartCoroutine(Remove(3f));
    }
    
    /// <summary>
    /// 生命周期到要进行回收操作
    /// </summary>
    IEnumerator Remove(float time)
    {
        yield return new WaitForSeconds(time);
        RemoveSelf();
    }

    IEnumerator Move()
    {
        transform.up = direction;
        while (true)
        {
            RaycastHit2D hint2D =
                Physics2D.CircleCast(transform.position, 0.01f, transform.up, bullet_speed * Time.deltaTime);

            // Checks run in order: pass-through tag, one-way wall, obstacle, then anything else. A
            // one-way wall is passed only when the direction is within 90 degrees of world up.
            // Moving downward, it falls to the last case and counts as a collision.
            if (hint2D.transform)
            {
                //射到方块 直接穿过去
                if (hint2D.transform.tag == "方块")
                {
                    transform.position = transform.up * bullet_speed * Time.deltaTime + transform.position;
                    yield return null;
                    continue;
                }
                //碰撞单向墙，如果是射过去的 直接穿过来
                if (hint2D.transform.tag == "单向墙" && Vector3.Angle(transform.up,Vector3.up)<90)
                {
                    transform.position = transform.up * bullet_speed * Time.deltaTime + transform.position;
                    yield return null;
                    continue;
                }
                //碰撞墙壁反弹
                if (hint2D.transform.tag == "障碍物")
                {
                    Reflect(hint2D);
                    yield return null;
                    continue;
                }
                        
                //碰撞到怪物直接伤害并且反弹
                MonsterBase monsterBase = hint2D.transform.GetComponent<MonsterBase>();
                // The count drops for every collider that reaches this point, including ones
                // without MonsterBase.
                surplusCollide--;
                if (monsterBase)
                {
                    AudioMng.Instance?.PlayHit();
                    ATKTargetMonster(monsterBase);
                    if (!monsterBase.isDie)
                    {
                        AddBuff(monsterBase);
                    }
                    OnStrikeMonster(hint2D);
                }
                
                if (surplusCollide <= 0)
                {
                    OnRemoveSelf();
                    // The wait lets the hit effects play before the bullet is removed; the fly
                    // effect is already hidden.
                    yield return new WaitForSeconds(0.5f);
                    RemoveSelf();
                    yield break;
                }
                Reflect(hint2D);

            }
            else
            {
                // The bullet only moves here when nothing was hit; on a hit, Reflect has already
                // placed it for this frame.
                transform.position = transform.up * bullet_speed * Time.deltaTime + transform.position;
            }
            yield return null;
        }
    }
    
    private void Reflect(RaycastHit2D hitInfo)
    {
        var reflectDir = Vector2.Reflect(transform.up, hitInfo.normal);
        var m = bullet_speed * Time.deltaTime - Vector3.Distance(transform.position, hitInfo.point);
        transform.position = hitInfo.point + reflectDir * m;
        transform.up = reflectDir;
    }

    /// <summary>
    /// 攻击目标怪物
    /// </summary>
    protected virtual void ATKTargetMonster(MonsterBase monster)
    {
        HarmInof hurt = stats.FinalDamageCalculation(monster);
        monster.CutDownHP(hurt.atk,hurt);
    }
}
