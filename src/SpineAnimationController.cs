/*
 * Plays the monster's named Spine clips on track 0 of the SkeletonAnimation fetched in Awake, so
 * each call replaces whatever is playing. Idle and walk loop, and the hit clips play once and then
 * fall back to idle. Attack and die play once and hold their last frame, and playDie returns the
 * die clip's duration for callers that wait on it.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 怪物的骨骼动画
/// </summary>
public class SpineAnimationController : MonoBehaviour
{
    [SpineAnimation] public string idle = "idle";
    [SpineAnimation] public string walk = "walk";
    [SpineAnimation] public string attack = "attack";
    [SpineAnimation] public string hit = "hit";
    [SpineAnimation] public string fireHit = "hit_fire";
    [SpineAnimation] public string arcaneHit = "hit_arcane";
    [SpineAnimation] public string die = "die";

    SkeletonAnimation skeleton;

    void Awake()
    {
        skeleton = GetComponent<SkeletonAnimation>();
    }

    TrackEntry Play(string animation, bool loop)
    {
        return skeleton.AnimationState.SetAnimation(0, animation, loop);
    }

    // 播完一次后回到待机
    void PlayOnce(string animation)
    {
        Play(animation, false);
        // A delay of 0 starts idle as soon as the one-shot clip ends.
        skeleton.AnimationState.AddAnimation(0, idle, true, 0);
    }

    public void playIdle() { Play(idle, true); }
    public void playWalk() { Play(walk, true); }
    public void playAttack() { Play(attack, false); }
    public void playHit() { PlayOnce(hit); }
    public void playFireHit() { PlayOnce(fireHit); }
    public void playArcaneHit() { PlayOnce(arcaneHit); }

    /// <summary>
    /// 播放死亡动画，返回它的时长
    /// </summary>
    public float playDie()
    {
        return Play(die, false).Animation.Duration;
    }

    public bool isCurAnimationFinished()
    {
        TrackEntry entry = skeleton.AnimationState.GetCurrent(0);
        // A track with nothing on it counts as finished.
        return entry == null || entry.IsComplete;
    }
}
