// Small working replacement for DOTween (DG.Tweening): only the members that src/ calls. Tweens move their value over
// the engine's frames after their delay, from the value found when they start, and die with their target.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InCubic, OutQuart, InOutQuart, InOutSine, OutBack, InBack }
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal Action begin, complete;
        internal Action<float> apply;
        internal bool started;

        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween SetDelay(float value) { delay = value; return this; }
        public Tween SetLoops(int value) { loops = value; return this; }
        public Tween OnComplete(Action action) { complete = action; return this; }
        public IEnumerator WaitForCompletion() { while (DOTween.s_Tweens.Contains(this)) yield return null; }

        // Moves the tween on by dt; true when it has ended.
        internal virtual bool Advance(float dt)
        {
            if (delay > 0f) { delay -= dt; if (delay > 0f) return false; dt = -delay; }
            if (!started) { started = true; begin(); }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(Evaluate(ease, t));
            if (t < 1f) return false;
            if (loops != -1 && --loops <= 0) return End();
            elapsed = 0f;
            return false;
        }

        internal bool End()
        {
            if (complete != null) complete();
            return true;
        }

        static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.InCubic: return t * t * t;
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 4) / 2f;
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.OutBack: return 1f + c3 * (float)Math.Pow(t - 1f, 3) + c1 * (float)Math.Pow(t - 1f, 2);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public class Sequence : Tween
    {
        internal List<Tween> steps = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.s_Tweens.Remove(tween);
            steps.Add(tween);
            return this;
        }

        public Sequence Play() { return this; }

        /// <summary>
        /// Here a sequence ignores its own ease and loops and plays its steps once, in order; in
        /// DOTween, SetEase and SetLoops on a sequence apply to the whole sequence.
        /// </summary>
        internal override bool Advance(float dt)
        {
            if (delay > 0f) { delay -= dt; if (delay > 0f) return false; dt = -delay; }
            while (steps.Count > 0 && steps[0].Advance(dt)) { steps.RemoveAt(0); dt = 0f; }
            return steps.Count == 0 && End();
        }
    }

    public static class DOTween
    {
        internal static List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            s_Tweens.Add(s);
            return s;
        }

        public static void KillAll() { s_Tweens.Clear(); }

        internal static Tween To(object target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, begin = begin, apply = apply };
            s_Tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in s_Tweens.ToList())
            {
                if (!s_Tweens.Contains(t)) continue;
                var target = t.target as UnityEngine.Object;
                if ((!ReferenceEquals(target, null) && !target) || t.Advance(dt)) s_Tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        // A tween of a vector from its value at the start to end, with jumps of the given height on the way.
        static Tween Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, float jump = 0f, int jumps = 0)
        {
            Vector3 s = default(Vector3);
            return DOTween.To(target, duration, () => s = get(),
                k => set(Vector3.LerpUnclamped(s, end, k) + Vector3.up * jump * Math.Abs((float)Math.Sin(k * jumps * Math.PI))));
        }

        public static Tween DOMove(this Transform t, Vector3 end, float duration) { return Vector(t, duration, () => t.position, v => t.position = v, end); }
        public static Tween DOLocalMove(this Transform t, Vector3 end, float duration) { return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, end); }
        public static Tween DOLocalMoveY(this Transform t, float end, float duration)
        {
            return Vector(t, duration, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0f, end));
        }
        public static Tween DOScale(this Transform t, Vector3 end, float duration) { return Vector(t, duration, () => t.localScale, v => t.localScale = v, end); }
        public static Tween DOScale(this Transform t, float end, float duration) { return t.DOScale(Vector3.one * end, duration); }
        public static Tween DORotate(this Transform t, Vector3 end, float duration) { return t.DOLocalRotate(end, duration); }
        /// <summary>
        /// The mode is ignored and euler angles are lerped directly, so turning from 350 to 10 goes
        /// back through 180; DOTween's RotateMode.Fast takes the shortest way.
        /// </summary>
        public static Tween DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, end);
        }
        public static Tween DOJump(this Transform t, Vector3 end, float power, int jumps, float duration)
        {
            return Vector(t, duration, () => t.position, v => t.position = v, end, power, jumps);
        }
        /// <summary>
        /// Snapping is ignored here; DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tween DOAnchorPos(this RectTransform t, Vector2 end, float duration, bool snapping = false)
        {
            return Vector(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, end);
        }
        public static Tween DOAnchorPosX(this RectTransform t, float end, float duration)
        {
            return Vector(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = new Vector2(v.x, t.anchoredPosition.y), new Vector3(end, 0f));
        }
        public static Tween DOAnchorPosY(this RectTransform t, float end, float duration)
        {
            return Vector(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v.y), new Vector3(0f, end));
        }
        public static Tween DOJumpAnchorPos(this RectTransform t, Vector2 end, float power, int jumps, float duration)
        {
            return Vector(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, end, power, jumps);
        }

        /// <summary>
        /// This is a fixed sine wobble, the same on all three axes, that fades back to the start
        /// scale, and randomness is ignored; DOTween's shake picks random directions.
        /// </summary>
        public static Tween DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness)
        {
            Vector3 s = default(Vector3);
            return DOTween.To(t, duration, () => s = t.localScale,
                k => t.localScale = s + Vector3.one * strength * (1f - k) * (float)Math.Sin(k * vibrato * Math.PI));
        }

        public static Tween DOColor(this Graphic g, Color end, float duration)
        {
            Color s = default(Color);
            return DOTween.To(g, duration, () => s = g.color, k => g.color = Color.LerpUnclamped(s, end, k));
        }

        /// <summary>
        /// This also tweens red, green and blue toward their values at the time of this call;
        /// DOTween's DOFade changes alpha only.
        /// </summary>
        public static Tween DOFade(this Graphic g, float end, float duration)
        {
            return g.DOColor(new Color(g.color.r, g.color.g, g.color.b, end), duration);
        }

        public static void DOKill(this UnityEngine.Object target) { DOTween.s_Tweens.RemoveAll(t => t.target == (object)target); }
    }
}
