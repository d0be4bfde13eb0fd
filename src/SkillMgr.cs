/*
 * Runs the spell. Start loads the remaining uses from the user profile. Cast damages every living
 * unit within radius of the tapped point, spends one use in both the profile and the skill, saves,
 * and returns the battle to normal mode.
 */
using UnityEngine;

/// <summary>
/// 当前技能：法术在点中的位置伤害半径内的怪物
/// </summary>
public class SkillMgr : MonoBehaviour
{
    public static SkillMgr instance;

    public SimpleSkill curSkillScript;
    /// <summary>
    /// 法术的作用半径
    /// </summary>
    public float radius = 1.5f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        curSkillScript.useLeft = GameContext.Instance.GetUserProfiles().skillAmount;
    }

    /// <summary>
    /// 在 pos 施放一次法术，然后回到普通模式
    /// </summary>
    public void Cast(Vector3 pos)
    {
        pos.z = 0;
        foreach (Collider2D collider in Physics2D.OverlapCircleAll(pos, radius))
        {
            BaseUnit unit = collider.GetComponent<BaseUnit>();
            if (unit != null && !unit.IsDead())
            {
                unit.takeDamage(curSkillScript.Damage, unit.transform.position, false);
            }
        }
        UserProfiles profiles = GameContext.Instance.GetUserProfiles();
        // The count drops in the saved profile and in the skill separately, and the button text
        // shows the profile's count.
        profiles.skillAmount--;
        curSkillScript.useLeft--;
        HeroController.instance.SetSpellUseLeftText(profiles.skillAmount);
        GameContext.Instance.SaveUserProfiles();
        TestGameManager.instance.switchToNormalMode();
        SkillButtonPointerDownTrigger.Instance.CheckBlack();
    }
}
