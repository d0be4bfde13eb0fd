/*
 * Adapts a Spine animation to the SkillEffectPlayer interface. Start plays the animation once on
 * track 0, and Play records its length. Update deactivates the object when the animation
 * completes, but does not destroy it.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkillEffectPlayerSpine : SkillEffectPlayer
{
	[SpineAnimation]
    public string effectName;

    protected SkeletonAnimation skeletonAnimation = null;
    protected AnimationState spineAnimationState = null;

    protected bool isPlaying = false;

    private float duration;

    public bool IsPlaying
    {
        get {
            return isPlaying;
        }
    }

    public override void Play()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            gameObject.SetActive(true);
            TrackEntry trackEntry = spineAnimationState.SetAnimation(0, effectName, false);
            if (trackEntry != null)
            {
                // The duration is recorded only when an animation starts, so it stays unchanged if
                // SetAnimation returns null.
                duration = trackEntry.animation.duration;
            }

        }
    }

    public override void Stop()
    {
        isPlaying = false;
        gameObject.SetActive(false);
    }

    public void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.AnimationState;
        Play();
    }

    // Update is called once per frame
    public void Update()
    {
        if ((spineAnimationState.GetCurrent(0) != null) && (spineAnimationState.GetCurrent(0).IsComplete == true))
        {
            // Stop only deactivates the object, so a later Play can show it again.
            Stop();
        }
    }

    public override float GetDuration()
    {
        // Returns 0 until Play has started an animation.
        return duration;
    }
}
