/*
 * Bullet that flies straight, bounces off obstacles and sticks into the first monster it hits. It
 * deals damage once, then follows that monster until the monster dies or the two-second lifetime
 * ends. Movement runs in a coroutine started from Init, and LateUpdate keeps the stuck bullet at a
 * fixed offset from its target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 插入怪 这一类
/// </summary>
public class InsertBullet : GeneralBullet
{
    MonsterBase targetMonster;

    Vector3 offset;

    public override void Init(DiceUnitBase diceUnit, Vector3 pos, Vector3 dir, Func<BuffMonsterBase> createBuff)
    {
        base.Init(diceUnit, pos, dir, createBuff);
        // Pooled bullets keep their fields between flights, so the previous target is cleared
        // before the new coroutines start.
        targetMonster = null;
        StartCoroutine(Move());
        StartCoroutine(Remove(2.0f));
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
            // A thin circle cast covers exactly this frame's travel, so a hit is found before the
            // bullet moves past it.
            RaycastHit2D hint2D =
                Physics2D.CircleCast(transform.position, 0.01f, transform.up, bullet_speed * Time.deltaTime);

            // Colliders that are neither obstacles nor monsters are ignored, and the bullet moves
            // on through them.
            if (hint2D.transform)
            {
                //碰撞墙壁反弹
                if (hint2D.transform.tag == "障碍物")
                {
                    Reflect(hint2D);
                    yield return null;
                    continue;
                }
                //碰撞到怪物直接插入
                if (hint2D.transform.GetComponent<MonsterBase>())
                {
                    targetMonster = hint2D.transform.GetComponent<MonsterBase>();
                    // This offset fixes where on the monster the bullet sits; LateUpdate applies
                    // it every frame.
                    offset = targetMonster.transform.position - transform.position;
                    AudioMng.Instance?.PlayHit();
                    ATKTargetMonster(targetMonster);
                    if (!targetMonster.isDie)
                    {
                        AddBuff(targetMonster);
                    }
                    OnStrikeMonster(hint2D);
                    // Movement ends here; from now on LateUpdate positions the bullet.
                    yield break;
                }
            }

            transform.position = transform.up * bullet_speed * Time.deltaTime + transform.position;
            yield return null;
        }
    }
    
    private void Reflect(RaycastHit2D hitInfo)
    {
        var reflectDir = Vector2.Reflect(transform.up, hitInfo.normal);
        // m is the distance left in this frame's step after reaching the hit point. Example: a
        // step of 0.5 with the hit 0.2 away places the bullet 0.3 along the reflected direction.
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

    public override void LateUpdate()
    {
        base.LateUpdate();
        // Unity's bool conversion is false for a destroyed monster as well as for null.
        if (targetMonster)
        {
            transform.position = targetMonster.transform.position - offset;
            if (targetMonster.isDie)
            {
                RemoveSelf();
            }
        }
    }
}
