/*
 * Makes a Spine UI skeleton fall back to the looping "stand" animation whenever an animation on
 * its state completes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class LogoSpineCtr : MonoBehaviour
{
    private SkeletonGraphic spineAnimation;

    [SpineAnimation]
    public string stand;

    private void Awake()
    {
        // Cached in Awake so Start can subscribe to its AnimationState.
        spineAnimation = GetComponent<SkeletonGraphic>();
    }

    private void Start()
    {
        spineAnimation.AnimationState.Complete += delegate(TrackEntry a)
        {
            Debug.Log("change animation");
            // Track 1 with loop true; the animation name is picked in the inspector through
            // SpineAnimation.
            spineAnimation.AnimationState.SetAnimation(1, stand, true);
        };
    }

    private void Update()
    {
    }
}
