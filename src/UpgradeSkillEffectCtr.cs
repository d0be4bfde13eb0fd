/*
 * Activates the object first, so GetComponentsInChildren finds its active particle systems, then
 * plays each one.
 */
using UnityEngine;

/// <summary>
/// 升级特效
/// </summary>
public class UpgradeSkillEffectCtr : MonoBehaviour
{
    public void PlayEffect()
    {
        gameObject.SetActive(true);
        foreach (ParticleSystem effect in GetComponentsInChildren<ParticleSystem>())
        {
            effect.Play();
        }
    }
}
