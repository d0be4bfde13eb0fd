/*
 * Holds a skill's tuning values and use counts; PatchAll passes this skill to each AbilityPatch's
 * ApplyModifers in array order so the patches can adjust it.
 */
using UnityEngine;

/// <summary>
/// 技能基类：能量消耗、可用次数、伤害与修改技能参数的能力
/// </summary>
public class SimpleSkill : MonoBehaviour
{
    public string skillName;
    public int defaultEnergyCost;
    public int Damage;
    public AbilityPatch[] patches;

    [HideInInspector]
    public int EnergyCost;
    [HideInInspector]
    public int useLimit;
    [HideInInspector]
    public int useLeft;

    /// <summary>
    /// 应用全部能力
    /// </summary>
    public void PatchAll()
    {
        for (int i = 0; i < patches.Length; i++)
        {
            patches[i].ApplyModifers(this);
        }
    }
}
