using UnityEngine;

/// <summary>
/// 当前技能
/// </summary>
public class SkillMgr : MonoBehaviour
{
    public static SkillMgr instance;

    public SimpleSkill curSkillScript;
}
