/*
 * Plays one Spine animation once on Start. Update then destroys the GameObject when track 0
 * reports the animation complete. The isPlaying flag keeps play from restarting the animation
 * while it runs.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class HitEffectPlayer : MonoBehaviour
{
	[SpineAnimation]
	public string effectName;

	protected SkeletonAnimation skeletonAnimation = null;
	protected AnimationState spineAnimationState = null;

	protected bool isPlaying = false;

	private void play() {
		if (!isPlaying) {
			isPlaying = true;
			gameObject.SetActive (true);
			spineAnimationState.SetAnimation (0, effectName, false);
		}
	}

	public void stop() {
		isPlaying = false;
		gameObject.SetActive (false);
	}

	public virtual void Start ()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation> ();
		spineAnimationState = skeletonAnimation.AnimationState;
		play ();
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// Track 0 is null before any animation is set, so it is checked before reading IsComplete.
		if ((spineAnimationState.GetCurrent(0)!=null )&& (spineAnimationState.GetCurrent (0).IsComplete == true)) {
			isPlaying = false;
			gameObject.SetActive (false);
			GameObject.Destroy(gameObject);
		}
	}


}
