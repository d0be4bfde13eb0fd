using UnityEngine;

/// <summary>
/// 镜头震动
/// </summary>
public class CameraShakeEffect : MonoBehaviour
{
    public void Trigger(float duration = 0.3f)
    {
        throw new System.NotImplementedException("issue 9");
    }
}
