// Stand-in for DOTween (DG.Tweening, Demigiant's Unity tween plug-in, not available here): the tween runner and DOTween.To.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color from = default;
            // A lambda that uses the script's fields has the script as its target: the tween dies with it.
            return Add(new Tweener(setter.Target as Object, duration,
                () => from = getter(),
                t => setter(new Color(from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                    from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t))));
        }

        internal static Tweener Add(Tweener tween)
        {
            if (!hooked)
            {
                hooked = true;
                Host.BeforeUpdate += Update;
            }
            tweens.Add(tween);
            return tween;
        }

        // Every frame: advance each live tween by the frame's game time; drop killed ones and those whose target is gone.
        static void Update()
        {
            if (tweens.Count == 0) return;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active) continue;
                if (tween.target is Object o && o == null)
                {
                    tween.active = false;
                    continue;
                }
                tween.Advance(Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}
