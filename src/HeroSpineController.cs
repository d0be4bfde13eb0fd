/*
 * Caches the SkeletonAnimation in Awake so playIdle can loop the idle animation on track 0,
 * replacing whatever plays there.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 英雄的骨骼动画
/// </summary>
public class HeroSpineController : MonoBehaviour
{
    [SpineAnimation] public string idle = "idle";

    SkeletonAnimation skeleton;

    void Awake()
    {
        skeleton = GetComponent<SkeletonAnimation>();
    }

    public void playIdle()
    {
        skeleton.AnimationState.SetAnimation(0, idle, true);
    }
}
