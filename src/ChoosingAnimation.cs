/*
 * Gives the object a 0.3-second DOTween scale punch of 0.2 on x and y.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 选中角色的动画
/// </summary>
public class ChoosingAnimation : MonoBehaviour
{
    public void Play()
    {
        transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0), 0.3f);
    }
}
