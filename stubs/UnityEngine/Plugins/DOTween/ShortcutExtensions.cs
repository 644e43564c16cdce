// Stand-in for DOTween's transform shortcuts (DG.Tweening plug-in, not available here).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            // Values move linearly in t here, while DOTween eases with OutQuad by default; the
            // same holds for DOLocalMoveY.
            return DOTween.Add(new Tweener(target, duration,
                () => from = target.localScale,
                t => target.localScale = new Vector3(from.x + (endValue.x - from.x) * t,
                    from.y + (endValue.y - from.y) * t, from.z + (endValue.z - from.z) * t)));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return DOTween.Add(new Tweener(target, duration,
                () => from = target.localPosition.y,
                t =>
                {
                    float y = from + (endValue - from) * t;
                    if (snapping) y = Mathf.Round(y);
                    var p = target.localPosition;
                    target.localPosition = new Vector3(p.x, y, p.z);
                }));
        }
    }
}
