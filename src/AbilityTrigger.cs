/*
 * A probability-gated effect asset. On a roll at or below probability, it runs each listed event
 * on the unit and gives the unit a fresh BuffEntity per listed buff template, unless the unit is
 * immune. Stub units skip the roll, the immunity check and the buffs, and receive only the events.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有随机测试能力的事件触发器
/// 触发条件也无所谓，O(1)概率
/// 
/// </summary>
[CreateAssetMenu(menuName = "AbilitySystem/Ability components/Probability Trigger")]
public class AbilityTrigger : ScriptableObject {

    [Range(0,1)]
    public float probability;
    public List<AbilityEvent> abilityEvents;
    public List<BuffTemplate> abilityBuffs;

    private bool IsTriggered() {
        // Unity's float Random.Range can return either end, so a probability of 1 always passes
        // and 0 passes only on an exact zero roll.
        return Random.Range(0, 1.0f) <= probability;
    }

    private void OnTriggered(BaseUnit unit) {


        // Immunity blocks both the events and the buffs for this hit.
        if (unit.immune) { return; }
        for (int i = 0; i < abilityEvents.Count; i++) {
            AbilityEvent abilityEvent = abilityEvents[i];
            if (abilityEvent != null) {
                abilityEvent.OnEventTriggered(unit);
            }

        }

        for (int i = 0; i < abilityBuffs.Count; i++) {
            BuffTemplate buffTempl = abilityBuffs[i];
            if (buffTempl != null) {
                // Each application builds its own BuffEntity, which starts a fresh TTL countdown
                // from the template.
                BuffEntity buff = new BuffEntity(buffTempl);
                unit.AddBuff(buff);
            }

        }
    }

    public void ExecuteTrigger(BaseUnit target) {
        if (IsTriggered()) {
            OnTriggered(target);
        }
    }

	public void ExecuteTriggerOnStub(StubUnit stub) {
		for (int i = 0; i < abilityEvents.Count; i++) {
			AbilityEvent abilityEvent = abilityEvents[i];
			if (abilityEvent != null) {
				abilityEvent.OnEventTriggered(stub);
			}
		}
	}
}
