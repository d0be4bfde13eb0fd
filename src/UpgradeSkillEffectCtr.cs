using UnityEngine;

/// <summary>
/// 升级特效
/// </summary>
public class UpgradeSkillEffectCtr : MonoBehaviour
{
    public void PlayEffect()
    {
        throw new System.NotImplementedException("issue 5");
    }
}
