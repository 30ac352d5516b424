// Stand-in for DOTween (DG.Tweening): Transform tweens that advance with the frames on a hidden runner,
// set their end value and fire OnComplete; delay, easing, pause/play and Kill by target.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub defines only ten eases, while DOTween's Ease enum has many more, so code that uses
    /// the others will not build against the stub.
    /// </summary>
    public enum Ease { Linear, OutQuad, InCubic, InQuint, InExpo, OutExpo, OutCirc, InBack, OutBack, OutElastic }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal bool paused, killed, started;
        internal Action begin;          // captures the start values when the delay has passed
        internal Action<float> apply;   // sets the value at an eased position 0..1

        // Advances by dt; returns true once the tween has finished (or its target is gone).
        internal bool Step(float dt)
        {
            if (killed) return true;
            if (target is UnityEngine.Object o && o == null) { killed = true; return true; }
            if (paused) return false;
            if (delay > 0f) { delay -= dt; if (delay > 0f) return false; dt = -delay; delay = 0f; }
            if (!started) { started = true; begin?.Invoke(); }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(t >= 1f ? 1f : Evaluate(t));
            if (t < 1f) return false;
            killed = true;
            onComplete?.Invoke();
            return true;
        }

        internal void Complete()
        {
            if (killed) return;
            if (!started) { started = true; begin?.Invoke(); }
            apply(1f);
            killed = true;
            onComplete?.Invoke();
        }

        float Evaluate(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            const float pi = (float)Math.PI;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InBack: return t * t * ((overshoot + 1) * t - overshoot);
                case Ease.OutBack: { float u = t - 1; return u * u * ((overshoot + 1) * u + overshoot) + 1; }
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * (2 * pi) / 0.3f) + 1);
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween { }

    // The hidden runner: steps every live tween once a frame by Time.deltaTime.
    class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { action(t); n++; }
            return n;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
                if (t.Step(dt)) tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random(1);

        static Tweener Make(Transform target, float duration, Action begin, Action<float> apply)
        {
            return DOTweenRunner.Add(new Tweener { target = target, duration = duration, begin = begin, apply = apply });
        }

        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static float Delta(float from, float to) { float d = (to - from) % 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localPosition, t => target.localPosition = Snap(Lerp(from, endValue, t), snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localPosition.x, t =>
            {
                Vector3 p = target.localPosition; p.x = Snap(from + (endValue - from) * t, snapping); target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition; p.y = Snap(from + (endValue - from) * t, snapping); target.localPosition = p;
            });
        }

        // A jump: moves to endValue while rising and falling numJumps times by jumpPower.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            int jumps = Math.Max(1, numJumps);
            return Make(target, duration, () => from = target.localPosition, t =>
            {
                Vector3 p = Lerp(from, endValue, t);
                float phase = t * jumps % 1f;
                if (t < 1f) p.y += jumpPower * 4f * phase * (1f - phase);
                target.localPosition = Snap(p, snapping);
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return Make(target, duration, () =>
            {
                from = target.localEulerAngles;
                // WorldAxisAdd is handled like LocalAxisAdd here, adding to the local Euler
                // angles, whereas DOTween rotates around world axes for WorldAxisAdd.
                if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd) to = from + endValue;
                else if (mode == RotateMode.FastBeyond360) to = endValue;
                else to = from + new Vector3(Delta(from.x, endValue.x), Delta(from.y, endValue.y), Delta(from.z, endValue.z));
            }, t => target.localEulerAngles = Lerp(from, to, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localScale, t => target.localScale = Lerp(from, endValue, t));
        }

        // Punch: oscillates around the start value vibrato times with a fading amplitude and ends where it began.
        static Tweener Punch(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 punch, int vibrato, bool snapping)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = get(), t =>
            {
                float wave = t >= 1f ? 0f : (float)Math.Sin(t * Math.Max(1, vibrato) * Math.PI) * (1f - t);
                set(Snap(from + punch * wave, snapping));
            }).SetEase(Ease.Linear);
        }

        /// <summary>
        /// All three punch methods in this stub ignore elasticity, while DOTween uses it to set how
        /// far the punch swings back beyond the start value.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, duration, () => target.localPosition, v => target.localPosition = v, punch, vibrato, snapping);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, vibrato, false);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, duration, () => target.localScale, v => target.localScale = v, punch, vibrato, false);
        }

        /// <summary>
        /// Both shake overloads here ignore vibrato and randomness and take a fresh random offset
        /// within strength each frame, whereas DOTween uses vibrato for how many shakes occur and
        /// randomness for how far their direction may vary.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping);
        }

        // Shake: random offsets within strength, fading out, ending at the start position.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localPosition, t =>
            {
                if (t >= 1f) { target.localPosition = from; return; }
                Vector3 r = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
                target.localPosition = Snap(from + new Vector3(strength.x * r.x, strength.y * r.y, strength.z * r.z) * (1f - t), snapping);
            }).SetEase(Ease.Linear);
        }

        // Kill, pause and play act on every tween whose target is this component; they return how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenRunner.ForTarget(target, t => { if (complete) t.Complete(); t.killed = true; });
        }

        public static int DOPause(this Component target) { return DOTweenRunner.ForTarget(target, t => t.paused = true); }

        public static int DOPlay(this Component target) { return DOTweenRunner.ForTarget(target, t => t.paused = false); }
    }
}
