/*
 * Awake saves the original values before Start multiplies them, so each value is scaled from its
 * unscaled start rather than from an already scaled one. Both methods must walk the same children
 * in the same order.
 */
using UnityEngine;

/// <summary>
/// Scales the object uniformly, then multiplies each child particle system's start size and
/// renderer length/velocity scales by that scale.
/// </summary>
public class ScaleParticles : MonoBehaviour {
    public float ScaleSize = 1f;

    /// <summary>
    /// A flat list read back by position: each system's start size, followed by its length and
    /// velocity scale only when it has a renderer. For example, two systems where only the first
    /// has a renderer give [size1, length1, velocity1, size2].
    /// </summary>
    private System.Collections.Generic.List<float> initialSizes = new System.Collections.Generic.List<float>();

    void Awake() {
        var particleSystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems) {
            initialSizes.Add(particleSystem.startSize);
            var particleSystemRender = particleSystem.GetComponent<ParticleSystemRenderer>();
            if (particleSystemRender) {
                initialSizes.Add(particleSystemRender.lengthScale);
                initialSizes.Add(particleSystemRender.velocityScale);
            }
        }
    }
    void Start () {
        this.gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);

        int idx = 0;

        // This search must return the same systems, in the same order and with the same renderers,
        // as in Awake, or idx reads the wrong entries.
        var particleSystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems) {
            // ScaleSize 1 keeps the original size.
            particleSystem.startSize = initialSizes[idx++] * ScaleSize;

            var particleSystemRender = particleSystem.GetComponent<ParticleSystemRenderer>();
            if (particleSystemRender) {
                particleSystemRender.lengthScale = initialSizes[idx++] * ScaleSize;
                particleSystemRender.velocityScale = initialSizes[idx++] * ScaleSize;
            }
        }
    }
}
