// A small replacement for DOTween (DG.Tweening): the tweens that src/ calls, run linearly over
// the engine stand-in's game time. The start value is read when a tween starts (after its delay);
// OnComplete fires after the last loop; DOKill stops without completing; a tween whose target
// was destroyed stops quietly. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay;
        internal double elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, killed;
        internal TweenCallback onComplete;
        internal Func<bool, Action<float>> setup;
        Action<float> apply;

        // Returns true once the tween is over, completed or not.
        internal bool Advance(float dt)
        {
            if (killed || !target) return true;
            elapsed += dt;
            if (elapsed < delay - 1e-4) return false;
            if (apply == null) apply = setup(relative);
            double t = elapsed - delay;
            // A negative loop count makes duration * loops negative, so here the tween finishes on
            // its first step; in DOTween, SetLoops(-1) repeats forever.
            if (duration <= 0 || t >= duration * loops - 1e-4)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                onComplete?.Invoke();
                return true;
            }
            int k = (int)(t / duration);
            float p = (float)((t - k * duration) / duration);
            // Progress is linear here; DOTween eases with Ease.OutQuad unless SetEase says
            // otherwise.
            apply(loopType == LoopType.Yoyo && k % 2 == 1 ? 1 - p : p);
            return false;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loops = loops; t.loopType = type; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Add(UnityEngine.Object target, float duration, Func<bool, Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = duration, setup = setup };
            TweenManager.tweens.Add(t);
            return t;
        }

        // A vector read by get when the tween starts and moved towards end(start, relative).
        static Tweener Vec(Transform tr, Func<Vector3> get, Action<Vector3> set, float d, Func<Vector3, bool, Vector3> end) => Add(tr, d, rel =>
        {
            Vector3 s = get(), e = end(s, rel);
            return p => set(Vector3.Lerp(s, e, p));
        });

        static Func<Vector3, bool, Vector3> To(Vector3 v) => (s, rel) => rel ? s + v : v;
        static Func<Vector3, bool, Vector3> ToX(float x) => (s, rel) => new Vector3(rel ? s.x + x : x, s.y, s.z);

        public static Tweener DOMove(this Transform t, Vector3 to, float d) => Vec(t, () => t.position, v => t.position = v, d, To(to));
        public static Tweener DOMoveX(this Transform t, float x, float d) => Vec(t, () => t.position, v => t.position = v, d, ToX(x));
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float d) => Vec(t, () => t.localPosition, v => t.localPosition = v, d, To(to));
        public static Tweener DOLocalMoveX(this Transform t, float x, float d) => Vec(t, () => t.localPosition, v => t.localPosition = v, d, ToX(x));
        public static Tweener DOLocalMoveY(this Transform t, float y, float d) =>
            Vec(t, () => t.localPosition, v => t.localPosition = v, d, (s, rel) => new Vector3(s.x, rel ? s.y + y : y, s.z));
        public static Tweener DOScale(this Transform t, Vector3 to, float d) => Vec(t, () => t.localScale, v => t.localScale = v, d, To(to));
        public static Tweener DOScale(this Transform t, float to, float d) => t.DOScale(new Vector3(to, to, to), d);

        // Goes through the points in turn from the current place, in equal shares of the time.
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float d, PathType type, PathMode mode, int resolution) => Add(t, d, rel =>
        {
            // type, mode and resolution are ignored here, and the points are joined by straight
            // lines, whereas DOTween's CatmullRom path curves through them.
            var pts = new List<Vector3> { t.localPosition };
            pts.AddRange(path);
            return p =>
            {
                float f = p * (pts.Count - 1);
                int i = Math.Min((int)f, pts.Count - 2);
                t.localPosition = Vector3.Lerp(pts[i], pts[i + 1], f - i);
            };
        });

        static Tweener Col(Graphic g, float d, Func<Color, Color> end) => Add(g, d, rel =>
        {
            Color s = g.color, e = end(s);
            return p => g.color = Color.Lerp(s, e, p);
        });
        public static Tweener DOFade(this Graphic g, float a, float d) => Col(g, d, s => new Color(s.r, s.g, s.b, a));
        public static Tweener DOColor(this Image g, Color c, float d) => Col(g, d, s => c);

        /// <summary>
        /// complete is ignored, so tweens stop where they are; in DOTween, complete true first
        /// jumps them to their end and fires OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.tweens)
                if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            return n;
        }
    }
}

namespace DG.Tweening.Core
{
    public static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (t.Advance(dt)) tweens.Remove(t);
        }
    }
}
