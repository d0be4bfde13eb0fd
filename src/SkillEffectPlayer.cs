/*
 * Base type that lets skill effects be played, stopped and timed the same way, whether they are
 * particles or Spine animations.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public abstract class SkillEffectPlayer : MonoBehaviour {
	public abstract void Play ();
	public abstract void Stop ();
	public abstract float GetDuration();
}
