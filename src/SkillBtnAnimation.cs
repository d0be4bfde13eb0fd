using UnityEngine;

/// <summary>
/// 技能按钮动画
/// </summary>
public class SkillBtnAnimation : MonoBehaviour
{
    public void Shrink()
    {
        throw new System.NotImplementedException("issue 10");
    }
}
