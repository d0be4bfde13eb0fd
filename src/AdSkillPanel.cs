using UnityEngine;

/// <summary>
/// 看广告放技能的面板
/// </summary>
public class AdSkillPanel : MonoBehaviour
{
    public void SetPanelState(bool open)
    {
        throw new System.NotImplementedException("issue 10");
    }
}
