// Stand-in for DOTween's settings chain (SetEase, OnComplete, …) and its shortcut extensions on
// transforms and UI graphics (DOScale, DOMove, DOColor, DOShakePosition, DORewind, …).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is discarded and only a custom curve is dropped, so motion stays linear;
        /// DOTween applies the chosen ease.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.curve = null; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween => t;
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        /// <summary>
        /// SetId, SetRelative and SetRecyclable return the tween unchanged here; DOTween stores the
        /// id and, with SetRelative, treats the end value as an offset from the start.
        /// </summary>
        public static T SetId<T>(this T t, object id) where T : Tween => t;
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween => t;
        public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween => t;
        /// <summary>
        /// From does nothing here; in DOTween the tween runs from the given value back to the
        /// current one.
        /// </summary>
        public static T From<T>(this T t) where T : Tweener => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        /// <summary>
        /// OnPlay replaces the OnStart callback here; in DOTween it is a callback of its own, run
        /// each time the tween starts playing.
        /// </summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static void TogglePause(this Tween t) => t.playing = !t.playing;
        public static void Flip(this Tween t) => t.backwards = !t.backwards;
        public static Sequence Append(this Sequence s, Tween t) => s.Append(t);
    }

    public static class ShortcutExtensions
    {
        static Tweener Vec(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = default;
            return DOTween.Make(duration, () => start = get(), k => set(Vector3.LerpUnclamped(start, end, k)), target);
        }

        static Tweener Col(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color start = default;
            return DOTween.Make(duration, () => start = get(), k => set(Color.Lerp(start, end, k)), target);
        }

        static Tweener Num(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0;
            return DOTween.Make(duration, () => start = get(), k => set(start + (end - start) * k), target);
        }

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => Vec(t, () => t.localScale, v => t.localScale = v, end, duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration) => Num(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end, duration);
        public static Tweener DOScaleY(this Transform t, float end, float duration) => Num(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, duration);
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) => Vec(t, () => t.position, v => t.position = v, end, duration);
        public static Tweener DOMoveX(this Transform t, float end, float duration, bool snapping = false) => Num(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end, duration);
        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false) => Num(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false) => Vec(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) => Num(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) => Num(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, duration);
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => Vec(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => Vec(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration, bool snapping = false) => Vec(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration, bool snapping = false) => Vec(t, () => t.sizeDelta, v => t.sizeDelta = v, end, duration);

        /// <summary>
        /// vibrato and elasticity are ignored: the scale rises once along a half sine and comes
        /// back, where DOTween vibrates it back and forth.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = default;
            return DOTween.Make(duration, () => start = t.localScale, k => t.localScale = start + punch * (float)Math.Sin(k * Math.PI), t);
        }

        // Shakes around the start position and ends back on it.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // This shakes only along x, with no randomness, and scales strength by 0.01 before
            // fading it out linearly; DOTween shakes in random directions with strength as the
            // distance.
            Vector3 start = default;
            return DOTween.Make(duration, () => start = t.localPosition,
                k => t.localPosition = k >= 1 ? start : start + new Vector3((float)Math.Sin(k * vibrato * Math.PI * 2), 0, 0) * strength * 0.01f * (1 - k), t);
        }

        /// <summary>
        /// Only the x part of the strength is used here.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            t.DOShakePosition(duration, strength.x, vibrato, randomness);

        public static Tweener DOColor(this Graphic g, Color end, float duration) => Col(g, () => g.color, c => g.color = c, end, duration);
        public static Tweener DOColor(this Shadow s, Color end, float duration) => Col(s, () => s.effectColor, c => s.effectColor = c, end, duration);
        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) => Col(r, () => r.color, c => r.color = c, end, duration);
        public static Tweener DOColor(this Material m, Color end, float duration) => Col(m, () => m.color, c => m.color = c, end, duration);
        public static Tweener DOFade(this Graphic g, float end, float duration) => Num(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end, duration);
        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) => Num(r, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), end, duration);
        public static Tweener DOFade(this CanvasGroup g, float end, float duration) => Num(g, () => g.alpha, a => g.alpha = a, end, duration);
        public static Tweener DOFillAmount(this Image i, float end, float duration) => Num(i, () => i.fillAmount, v => i.fillAmount = v, end, duration);
        public static Tweener DOValue(this Slider s, float end, float duration, bool snapping = false) => Num(s, () => s.value, v => s.value = v, end, duration);

        public static Tweener DOText(this Text t, string end, float duration, bool richText = true, ScrambleMode scramble = ScrambleMode.None, string chars = null)
        {
            string start = "";
            return DOTween.Make(duration, () => start = t.text, k => t.text = k >= 1 ? end : end.Substring(0, (int)(end.Length * k)), t);
        }

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOKill(this Material m, bool complete = false) => DOTween.Kill(m, complete);
        /// <summary>
        /// These return 0 here; DOTween returns how many tweens they affected.
        /// </summary>
        public static int DOComplete(this Component c, bool withCallbacks = false) { foreach (var t in DOTween.Of(c)) t.Complete(); return 0; }
        public static int DORewind(this Component c, bool includeDelay = true) { foreach (var t in DOTween.Of(c)) t.Rewind(); return 0; }
        public static int DORestart(this Component c, bool includeDelay = true) { foreach (var t in DOTween.Of(c)) t.Restart(); return 0; }
        public static int DOPlay(this Component c) { foreach (var t in DOTween.Of(c)) t.playing = true; return 0; }
        public static int DOPause(this Component c) { foreach (var t in DOTween.Of(c)) t.playing = false; return 0; }
        public static int DOPlayForward(this Component c) { foreach (var t in DOTween.Of(c)) t.PlayForward(); return 0; }
        public static int DOPlayBackwards(this Component c) { foreach (var t in DOTween.Of(c)) t.PlayBackwards(); return 0; }
    }
}
