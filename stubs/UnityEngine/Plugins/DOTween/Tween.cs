// Stand-in for DOTween's Tween and Tweener (DG.Tweening plug-in, not available here): linear interpolation over game time.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool active = true;
        bool started;
        float elapsed;
        readonly Action startup;
        readonly Action<float> apply;

        // startup reads the start value (on the first update, as DOTween does); apply sets the value at 0..1 from start to end.
        internal Tween(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        // Where the last loop ends: the end value, or the start value after an even number of yoyo loops.
        float FinalPosition => loopType == LoopType.Yoyo && Math.Max(loops, 1) % 2 == 0 ? 0 : 1;

        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed += dt;
            if (duration <= 0 || (loops >= 0 && elapsed >= duration * Math.Max(loops, 1)))
            {
                Complete();
                return;
            }
            if (loops < 0) elapsed %= duration * 2;
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
        }

        internal void Complete()
        {
            if (!started)
            {
                started = true;
                startup();
            }
            apply(FinalPosition);
            active = false;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
            : base(target, duration, startup, apply) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // loops -1 = infinite.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete = true jumps to the end and fires OnComplete first.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            if (complete) t.Complete();
            else t.active = false;
        }
    }
}
