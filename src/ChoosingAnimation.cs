using UnityEngine;

/// <summary>
/// 选中角色的动画
/// </summary>
public class ChoosingAnimation : MonoBehaviour
{
    public void Play()
    {
        throw new System.NotImplementedException("issue 5");
    }
}
