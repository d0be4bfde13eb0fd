/*
 * Heals a unit by a fixed amount, refreshes its HP bar and plays a pooled effect attached to it.
 */
using UnityEngine;
using PathologicalGames;

[CreateAssetMenu(menuName = "AbilitySystem/events/HealEvent")]
public class HealEvent : AbilityEvent
{
    public string effectName = "heal";
    public int hpRecover = 100; // 初始使用固定回血量，可以改成比率回血等

    [Tooltip("在这段时间内目标对象不可被destroy，否则特效pool会产生泄漏")]
    public float effectMaxTimeToAlive = .5f;

    public override void OnEventTriggered(BaseUnit target)
    {
        // This method applies no upper cap to the added HP.
        target.Currenthp += hpRecover;
        target.updateHpBar();
        if (effectName == null || effectName == string.Empty)
        {
            return;
        }
        Transform effect = PathologicalGames.PoolManager.Pools["sfxPool"].Spawn(effectName,
            target.transform.position,
            target.transform.rotation);
        effect.parent = target.transform;
        // The unit returns the effect 0.1 s before the pool's own despawn; with the default 0.5,
        // these happen at 0.4 s and 0.5 s.
        target.ReturnEffectToPool(effect, effectMaxTimeToAlive - .1f);
        PathologicalGames.PoolManager.Pools["sfxPool"].Despawn(effect, effectMaxTimeToAlive);


    }
}
