/*
 * Moves the object's local position randomly around a saved origin for a set time, then puts it
 * back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 镜头震动
/// </summary>
public class CameraShakeEffect : MonoBehaviour
{
    public float strength = 0.15f;

    Vector3 origin;
    bool shaking;

    public void Trigger(float duration = 0.3f)
    {
        // A trigger during a shake keeps the first origin, so a shaken position is never saved as
        // the new rest point.
        if (!shaking)
        {
            origin = transform.localPosition;
        }
        // Restarting replaces the running shake instead of running two at once.
        StopAllCoroutines();
        StartCoroutine(Shake(duration));
    }

    IEnumerator Shake(float duration)
    {
        shaking = true;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            transform.localPosition = origin + (Vector3)(Random.insideUnitCircle * strength);
            yield return null;
        }
        transform.localPosition = origin;
        shaking = false;
    }
}
