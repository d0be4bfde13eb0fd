/*
 * Editor-configured data for a skill's upgrade paths: a BulletSkill prefab, its patches with a
 * parallel cost array, and runtime upgrade counters. It holds data only and has no methods.
 */
using UnityEngine;


/// <summary>
/// 技能升级树的一个简单抽象
/// 一个树结构存不存在有待商榷
/// </summary>
[CreateAssetMenu(menuName = "AbilitySystem/BulletSkillUpgradeTree")]
public class BaseAbility : ScriptableObject {

    [Header("模板信息，只应在editor修改")]
    // 技能所属的角色的技能prefab
    public BulletSkill skillToUpgrade;
    // 技能路线的三个升级的回调，如果只是用round或datum skill的api修改技能数据，那么其实也行。
    // 但是为了提供能力类型，这个接口设计从每个角色的简单技能成为一个通用的接口，
    // 以允许不同角色的特殊技能也能互相继承能力
    [Tooltip("三个升级类型，第一个升级是可重复升的")]
	public AbilityPatch[] patches;
    // 技能点消耗
    [Tooltip("三个升级类型的技能点数消耗,数组长度要和上面匹配")]
    public int[] cost;


    [Space]
    [Header("技能升级的状态，只应在runtime修改")]
    public int[] updgradeState;
    [Tooltip("可重复升级技能的升级次数")]
    public int patch1Repeat = 5;



}
