// Stand-in for DOTween Pro's DOTweenAnimation component: the tween an inspector would set up on an
// object (move, scale, fade, …), built when first played, with its play/pause/rewind controls.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, Text, PunchPosition, PunchRotation, PunchScale, ShakePosition, ShakeRotation, ShakeScale, CameraAspect, CameraBackgroundColor, CameraFieldOfView, CameraOrthoSize, CameraPixelRect, CameraRect, UIWidthHeight, FillAmount }

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.Scale;
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool autoPlay = true;
        public bool autoKill = true;
        public bool isRelative;
        public bool isFrom;
        public float endValueFloat = 1;
        public Vector3 endValueV3 = Vector3.one;
        public Color endValueColor = Color.white;
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onStart = new UnityEvent();
        [NonSerialized] public Tween tween;

        void Start()
        {
            if (autoPlay) CreateTween().Play();
        }

        Tween CreateTween()
        {
            if (tween != null && tween.IsActive()) return tween;
            var t = transform;
            var g = GetComponent<Graphic>();
            // easeType, isRelative and isFrom are never read here, and types without a case below
            // (Text, the camera types, UIWidthHeight and others) fall back to a scale tween, while
            // DOTween Pro builds each type as set.
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tween = t.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tween = t.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: tween = t.DORotate(endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: tween = t.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Color when g != null: tween = g.DOColor(endValueColor, duration); break;
                case DOTweenAnimationType.Fade when g != null: tween = g.DOFade(endValueFloat, duration); break;
                case DOTweenAnimationType.FillAmount when g is Image i: tween = i.DOFillAmount(endValueFloat, duration); break;
                case DOTweenAnimationType.ShakePosition: tween = t.DOShakePosition(duration, endValueFloat); break;
                case DOTweenAnimationType.PunchScale: tween = t.DOPunchScale(endValueV3, duration); break;
                default: tween = t.DOScale(endValueV3, duration); break;
            }
            tween.SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetTarget(this)
                .OnComplete(() => onComplete.Invoke()).OnStart(() => onStart.Invoke());
            tween.playing = false;
            return tween;
        }

        public void DOPlay() => CreateTween().Play();
        public void DOPause() => tween?.Pause();
        public void DOTogglePause() => tween?.TogglePause();
        public void DORewind() => tween?.Rewind();
        public void DORestart() => CreateTween().Restart();
        public void DORestart(bool fromHere) => DORestart();
        public void DOComplete() => tween?.Complete();
        public void DOKill() { tween?.Kill(); tween = null; }
        public void DOPlayForward() => CreateTween().PlayForward();
        public void DOPlayBackwards() => CreateTween().PlayBackwards();
        /// <summary>
        /// The id is ignored and only this component's tween plays; DOTween Pro acts on every tween
        /// with that id.
        /// </summary>
        public void DOPlayById(string id) => DOPlay();
        public void DORestartById(string id) => DORestart();
    }
}
