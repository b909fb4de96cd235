// Stand-in for DOTween (DG.Tweening): a tween sets its end value at once and calls its
// OnComplete callback, also when the callback is attached after the tween ended.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutElastic }
    public enum LoopType { Yoyo }
    public delegate void TweenCallback();

    public class Tweener
    {
        /// <summary>
        /// SetEase, SetLoops and SetDelay ignore their arguments here, unlike DOTween, so a delayed
        /// or looping tween still ends at once.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }
        public Tweener SetLoops(int loops, LoopType loopType) { return this; }
        public Tweener SetDelay(float delay) { return this; }

        public Tweener OnComplete(TweenCallback action)
        {
            action();
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            Vector3 p = target.position;
            target.position = new Vector3(endValue, p.y, p.z);
            return new Tweener();
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            target.eulerAngles = endValue;
            return new Tweener();
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tweener();
        }

        public static Tweener DOColor(this tk2dSprite target, Color endValue, float duration)
        {
            target.color = endValue;
            return new Tweener();
        }
    }
}
