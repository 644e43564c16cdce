// Stand-in for the Spine runtime's Spine.Unity components (Esoteric Software's spine-unity, not available here):
// SkeletonRenderer, SkeletonAnimation, SkeletonGraphic and BoneFollower. Nothing is drawn; they hold the animation set.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        Skeleton skeleton;

        public Skeleton Skeleton => skeleton ??= new Skeleton();

        public virtual void ClearState()
        {
            Skeleton.SetToSetupPose();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        // The animation a scene or prefab names, played on track 0 when the component wakes.
        [SerializeField] string _animationName;
        public bool loop;
        AnimationState state;

        public AnimationState AnimationState => state ??= new AnimationState();

        public string AnimationName
        {
            get => AnimationState.GetCurrent(0)?.Animation.Name ?? _animationName;
            set
            {
                _animationName = value;
                if (string.IsNullOrEmpty(value)) AnimationState.ClearTracks();
                else AnimationState.SetAnimation(0, value, loop);
            }
        }

        void Awake()
        {
            if (!string.IsNullOrEmpty(_animationName) && AnimationState.GetCurrent(0) == null)
                AnimationState.SetAnimation(0, _animationName, loop);
        }

        public override void ClearState()
        {
            AnimationState.ClearTracks();
            base.ClearState();
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        AnimationState state;

        public AnimationState AnimationState => state ??= new AnimationState();
    }

    // With no bones to follow, the follower only holds its settings.
    public class BoneFollower : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;
        public string boneName;
        public bool followXYPosition = true;
        public bool followZPosition = true;
        public bool followBoneRotation = true;
        public bool followSkeletonFlip = true;
        public bool followLocalScale;
    }
}
