/*
 * A designer-made asset that bundles changes to a skill with chance-based triggers. ApplyModifers
 * runs each non-null modifier once against a skill. ApplyTriggers and ApplyTriggersOnStub pass a
 * hit unit or stub to each non-null trigger. The skill argument of the two trigger methods is not
 * read.
 */
using UnityEngine;


/// <summary>
/// 修改技能参数的能力
/// </summary>
[CreateAssetMenu(menuName = "AbilitySystem/Create Ability Patch")]
public class AbilityPatch : ScriptableObject
{

    public Sprite patchIcon;
    public int consumePoint;

    public AbilityModifier[] abilityModifers;
    public AbilityTrigger[] abilityTriggers;

    /// <summary>
    /// Null entries are skipped, but the array itself must be assigned; modifiers act on the same
    /// skill in array order.
    /// </summary>
    public void ApplyModifers(SimpleSkill skill)
    {
        for (int i = 0; i < abilityModifers.Length; i++)
        {
            if (abilityModifers[i] != null)
            {
                AbilityModifier modifier = abilityModifers[i];
                modifier.OnActive(skill);
            }

        }
    }

    public void ApplyTriggers(SimpleSkill skill, BaseUnit target)
    {
        for (int i = 0; i < abilityTriggers.Length; i++)
        {
            AbilityTrigger trigger = abilityTriggers[i];
            // A null target makes every pass a no-op rather than throwing, though the loop still
            // walks the whole array.
            if (trigger != null && target != null)
            {
                trigger.ExecuteTrigger(target);
            }

        }
    }

    public void ApplyTriggersOnStub(SimpleSkill skill, StubUnit stub)
    {
        for (int i = 0; i < abilityTriggers.Length; i++)
        {
            AbilityTrigger trigger = abilityTriggers[i];
            if (trigger != null && stub != null)
            {
                // Stubs skip the probability roll: ExecuteTriggerOnStub runs the trigger's events
                // unconditionally.
                trigger.ExecuteTriggerOnStub(stub);
            }

        }
    }
}
