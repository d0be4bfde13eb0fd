/*
 * Shows or hides the win skeleton; showing it restarts the clip named animation on track 0, played
 * once.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 胜利动画
/// </summary>
public class WinSpineAnimation : MonoBehaviour
{
    public SkeletonGraphic winSpine;

    /// <summary>
    /// 显示时从头播放胜利动画，隐藏时收起
    /// </summary>
    public void SetActive(bool active)
    {
        winSpine.gameObject.SetActive(active);
        if (active)
        {
            winSpine.AnimationState.SetAnimation(0, "animation", false);
        }
    }
}
