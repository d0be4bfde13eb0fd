/*
 * Marker buff with empty hooks. BulletSkill spares units holding a buff of type SHD, which is how
 * an SHD-typed asset of this class takes effect.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AbilitySystem/buff/shield")]
public class BuffShield : BuffTemplate
{

    public int ShieldHP = 100;

    public override void OnAdd(BaseUnit target)
    {
    }

    public override void OnEffect(BaseUnit target)
    {

    }

    public override void OnRemove(BaseUnit target)
    {
    }
}
