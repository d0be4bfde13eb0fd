/*
 * Shakes this transform with the inspector settings and an OutQuad ease, then rewinds the tween so
 * the transform returns to its start.
 */
using DG.Tweening;
using UnityEngine;

public class DoShake : MonoBehaviour {

    public float duration;
    public float strength;
    public int vibrato;
    [Range(0,90)]
    public float randomness;
	
    public void ShakeSelf()
    {
        transform.DOShakePosition(duration, strength, vibrato, randomness).SetEase(Ease.OutQuad).OnComplete(delegate { transform.DORewind(true); });
    }
}
