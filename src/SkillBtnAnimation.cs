/*
 * Snaps the button to 80% scale, then tweens it back to full size over 0.2 seconds.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 技能按钮动画：按下时缩一下再弹回
/// </summary>
public class SkillBtnAnimation : MonoBehaviour
{
    public void Shrink()
    {
        transform.localScale = Vector3.one * 0.8f;
        transform.DOScale(1f, 0.2f);
    }
}
