using UnityEngine;

/// <summary>
/// 英雄的骨骼动画
/// </summary>
public class HeroSpineController : MonoBehaviour
{
    public void playIdle()
    {
        throw new System.NotImplementedException("issue 14");
    }
}
