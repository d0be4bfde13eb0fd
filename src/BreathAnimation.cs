/*
 * Makes the object pulse by looping a DOTween uniform scale tween to endValue and back. StopBreath
 * rewinds the object to its starting scale and kills the tween.
 */
using UnityEngine;
using DG.Tweening;

public class BreathAnimation : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public float duration = 0.5f;
    public float endValue = 1.2f;
    // Start is called before the first frame update
    void Start()
    {
        transform.DOScale(endValue, duration).SetEase(animationCurve).SetLoops(-1, LoopType.Yoyo);
    }
    public void StopBreath()
    {
        transform.DORewind();
        transform.DOKill();
    }
}
