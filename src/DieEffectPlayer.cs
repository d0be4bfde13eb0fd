/*
 * Plays the Spine animation named by effectName once on track 0 when the object starts, and
 * destroys the object when that animation completes. While isPlaying is set, play does not restart
 * it, and stop only hides the object.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DieEffectPlayer : UnityEngine.MonoBehaviour
{
    [SpineAnimation]
    public string effectName;

    protected SkeletonAnimation skeletonAnimation;
    protected Spine.AnimationState spineAnimationState;
    
    protected bool isPlaying;

    public void play()
    {
        if (!isPlaying)
        {
            isPlaying = true;

            this.gameObject.SetActive(true);

            spineAnimationState.SetAnimation(0, effectName, false);
        }
    }

    public void stop()
    {
        isPlaying = false;

        this.gameObject.SetActive(false);
    }

    public void Start()
    {
        this.skeletonAnimation = this.GetComponent<SkeletonAnimation>();
        this.spineAnimationState = this.skeletonAnimation.AnimationState;

        play();
    }

    public void Update()
    {
        // GetCurrent(0) is null until an animation has been set on track 0, so it is checked
        // before IsComplete is read.
        if (spineAnimationState.GetCurrent(0) != null && spineAnimationState.GetCurrent(0).IsComplete)
        {
            isPlaying = false;
            Destroy(this.gameObject);
        }
    }
}
