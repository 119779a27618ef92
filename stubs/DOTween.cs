// Stand-in for the DOTween plug-in: the shortcuts the game uses, each linear over player time.
// As in DOTween, a tween reads its start value on its first update.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback mOnComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.mOnComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(() => target.color.a, value => target.color.a = value, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(() => target.localPosition.y, value => target.localPosition.y = value, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            // This starts from localScale.x alone and writes that value to all three axes.
            // DOTween's DOScale(float) starts from the whole current scale vector, so the two
            // differ for a non-uniform scale.
            return To(() => target.localScale.x, value => target.localScale = new Vector3(value, value, value), endValue, duration);
        }

        static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var tween = new Tweener();
            float startValue = 0, elapsed = -1;
            Player.AddTicker(deltaTime =>
            {
                if (elapsed < 0)
                {
                    startValue = getter();
                    elapsed = 0;
                }
                elapsed += deltaTime;
                float part = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
                setter(startValue + (endValue - startValue) * part);
                if (part < 1)
                {
                    return true;
                }
                tween.mOnComplete?.Invoke();
                return false;
            });
            return tween;
        }
    }
}
