/*
 * Regular pooled monster with Spine hit and death animations. OnCreate resets colour, scale and
 * collider on each use. Init starts movement and builds the BoneFollower and animation references
 * once for each object. CutDownHP replays the hurt animation before the base damage. Die and
 * Vanish disable the collider, play "out" and return the object to PoolsManage after 0.5 seconds.
 */
using Spine.Unity;
using UnityEngine;
using Xft;
using Spine;

public class MonsterOrdinary : MonsterBase
{
    private Collider2D boxcollider;
    private SkeletonAnimation hurt;//怪物受击动画
    private XffectComponent dieAim;//怪物死亡动画
    private BoneFollower bf;

    private SkeletonAnimation HPhurt;
    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay,int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay,spValue);
        StartMove();
        // bf doubles as the setup flag, so components are found and added only on the first Init
        // of a pooled object.
        if (!bf)
        {
            bf = monsterSprite.gameObject.AddComponent<BoneFollower>();
            hurt = transform.Find("受击动画").GetComponent<SkeletonAnimation>();
            dieAim = transform.Find("死亡动画").GetComponent<XffectComponent>();

            // The sprite follows the "dice" bone of the hurt skeleton, taking its rotation and
            // scale but not its position.
            bf.skeletonRenderer = hurt;
            bf.boneName = "dice";
            bf.followBoneRotation = true;
            bf.followXYPosition = false;
            bf.followZPosition = false;
            bf.followSkeletonFlip = false;
            bf.followLocalScale = true;

            // The second hurt animation is optional; its calls below are null-conditional.
            HPhurt = transform.Find("受击动画 (1)")?.GetComponent<SkeletonAnimation>();
        }
        
        hurt.AnimationState.SetAnimation(0,"in",false);
    }

    public override int CutDownHP(int atk, HarmInof info = null)
    {
        //spine虽然清除了，但是boneFollower不知道为什么会跟着动一下
        hurt.Skeleton.SetToSetupPose();
        // Resets the skeleton and clears tracks before each hit, so the hurt animation restarts
        // from the setup pose.
        hurt.ClearState();
        HPhurt?.Skeleton.SetToSetupPose();
        HPhurt?.ClearState();
        HPhurt?.AnimationState.SetAnimation(0, "hurt_reverse", false);
        hurt.AnimationState.SetAnimation(0, "hurt", false);
        return base.CutDownHP(atk, info);
    }

    public override void Die()
    { 
        hurt.AnimationState.SetAnimation(0, "out", false);
        // Disabling the collider keeps a dying monster from being hit again.
        boxcollider.enabled = false;
        base.Die();
        // Movement stops, and 0.5 seconds lets the "out" animation play before the object returns
        // to the pool.
        StopCoroutine(MoveCoroutine);
        Invoke("GiveBack",0.5f);
    }

    protected override void PlayDieAim()
    {
        // Hides the sprite and restarts the Xffect death effect; GiveBack turns that effect off
        // again.
        var renderer = GetComponent<SpriteRenderer>();
        if (renderer)
        {
            renderer.color = Color.clear;
        }
        dieAim.gameObject.SetActive(true);
        dieAim.Reset();
    }

    private void GiveBack()
    {
        dieAim.gameObject.SetActive(false);
        PoolsManage.Instance.GiveBack(gameObject);
    }

    public override void Vanish()
    {
        // Vanish uses the same delayed return as Die, but leaves the movement coroutine alone.
        boxcollider.enabled = false;
        base.Vanish();
        hurt.AnimationState.SetAnimation(0, "out", false);
        Invoke("GiveBack", 0.5f);
        
    }


    public override void OnCreate()
    {
        base.OnCreate();
        var renderer = GetComponent<SpriteRenderer>();
        if (renderer)
        {
            renderer.color = Color.white;
        }
        // The collider lookup happens once for each pooled object; it is re-enabled on every
        // reuse.
        if (!boxcollider)
        {
            boxcollider =GetComponent<Collider2D>();
        }

        boxcollider.enabled = true;
        transform.localScale = Vector3.one;
    }
}
