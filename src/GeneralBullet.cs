/*
 * Bullet base that attaches visual effects to each pooled bullet. Each bullet has one flying
 * effect shown during flight and two hit effects that alternate between successive hits. The
 * effects are instantiated once in OnInstantiation, reset in OnCreate and held at their recorded
 * hit points in LateUpdate. Subclasses move the bullet and call OnStrikeMonster and OnRemoveSelf.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class GeneralBullet : BulletBase
{
    /// <summary>
    /// 通用飞行方式
    /// </summary>

    //飞行特效
    protected GameObject flyEffects;

    //第一个碰撞特效
    protected PlayHitAnim hitEffects;

    //第二个碰撞特效
    protected PlayHitAnim hitEffects2;

    //防止特效播放到一半而破坏 因为需要更新它的位置
    private Vector3 hintPos;

    //防止特效播放到一半而破坏 因为需要更新它的位置
    private Vector3 hintPos2;

    //记录碰撞次数
    private int collisionNum;

    public override void Init(DiceUnitBase diceUnit, Vector3 pos, Vector3 dir, Func<BuffMonsterBase> createBuff)
    {
        base.Init(diceUnit, pos, dir, createBuff);

        //处理贴图
        try
        {
            // Instantiate appends (Clone) to the instance name, so only the generic fly-effect
            // prefab gets the dice's bullet sprite; other effects keep their own art. Any
            // exception here is logged, not rethrown.
            if (flyEffects.name == "通用飞行特效(Clone)")
            {
                flyEffects.GetComponent<SpriteRenderer>().sprite = this.m_DiceUnit.Property.DiceInfo.GetBulletSprite();
            }
       
        }
        catch (Exception e)
        {
            Debug.LogError("通用特效错误" + e.Message);
        }
    }

    protected virtual void OnStrikeMonster(RaycastHit2D hint)
    {
        // Odd hits use the first effect and even hits the second, so a new hit does not restart an
        // effect still playing. Hits 1 and 3 use hitEffects; hit 2 uses hitEffects2.
        collisionNum++;
        if (collisionNum % 2 == 1)
        {
            hintPos = hint.point;
            hitEffects.gameObject.SetActive(true);
            hitEffects.Play();
        }
        else
        {
            hintPos2 = hint.point;
            hitEffects2.gameObject.SetActive(true);
            hitEffects2.Play();
        }
    }

    public override void OnInstantiation(params System.Object[] vs)
    {
        // Too few arguments only logs an error; base.OnInstantiation still runs with them.
        if (vs.Length < 2)
        {
            Debug.LogError("子弹池初始化参数不够:"+this);
        }
        base.OnInstantiation(vs);
        // The effects are created once per pooled instance, parented to the bullet at its origin,
        // and reused on every flight.
        flyEffects = GameObject.Instantiate(Resources.Load<GameObject>(flyPath));
        hitEffects = GameObject.Instantiate(Resources.Load<PlayHitAnim>(hitPath));
        if (!hitEffects)
        {
            Debug.LogError("碰撞特效没有组件SkeletonAnimation:"+hitPath);
        }
        flyEffects.transform.SetParent(transform, false);
        flyEffects.transform.localPosition = Vector3.zero;
        hitEffects.transform.SetParent(transform, false);
        hitEffects.transform.localPosition = Vector3.zero;
        hitEffects.gameObject.SetActive(false);
        
        //拷贝一个出来
        hitEffects2 = GameObject.Instantiate(hitEffects);
        hitEffects2.transform.SetParent(transform, false);
        hitEffects2.transform.localPosition = Vector3.zero;
        hitEffects2.gameObject.SetActive(false);
    }

    protected virtual void OnRemoveSelf()
    {
        flyEffects.SetActive(false);
    }

    public override void OnCreate()
    {
        base.OnCreate();
        flyEffects.SetActive(true);
        hitEffects.gameObject.SetActive(false);
        hitEffects2.gameObject.SetActive(false);
    }

    /// <summary>
    /// The hit effects are children of the moving bullet, so their world positions are reset every
    /// frame to the stored hit points.
    /// </summary>
    public virtual void LateUpdate()
    {
        hitEffects.transform.position = hintPos;
        hitEffects2.transform.position = hintPos2;
    }
}
