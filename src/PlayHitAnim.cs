/*
 * Activates a hit effect and starts it as its type requires. Particles only need activation.
 */
using Spine.Unity;
using UnityEngine;

public class PlayHitAnim : MonoBehaviour
{

    public enum EType
    {
        粒子,
        动画,
        Animator,
    }

    public EType type;

    public string AnimName;


    public void Play()
    {
        gameObject.SetActive(true);
        switch (type)
        {
            case EType.动画:
                var animation = GetComponent<SkeletonAnimation>();
                // Replays the SkeletonAnimation's configured animation once, without looping.
                animation.AnimationState.SetAnimation(0,animation.AnimationName,false);
                break;
            case EType.Animator:
                // AnimName must name a state in the attached Animator.
                GetComponent<Animator>().Play(AnimName);
                break;
            case EType.粒子:
                break;
            default:
                Debug.LogError("特效类型不存在:" + type);
                break;
        }
    }
}
