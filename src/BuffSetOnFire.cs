/*
 * Damage over time. OnAdd sets damage to twice the character's current bullet damage. Each
 * OnEffect tick plays a hit effect and applies that amount.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AbilitySystem/buff/dot")]
public class BuffSetOnFire : BuffTemplate
{
    public int damage; // bullet damage

    public override void OnAdd(BaseUnit target)
    {
		GameContext gameCtx = GameContext.Instance;
		UserProfiles userProf = gameCtx.GetUserProfiles ();
		// Stored on the shared asset, so the latest OnAdd sets the per-tick damage for every unit
		// burning with this template.
		damage = 2 *gameCtx.GetCharInfo (CharID.HUO_YAN).GetBulletDamage (userProf.bulletLevel_huoyan);
    }

    public override void OnRemove(BaseUnit target)
    {
        
    }

    /*
     * D.O.T damage
     */
    public override void OnEffect(BaseUnit target)
    {
        HitEffectManager.instance.PlayHitEffect(target.transform.position);
		target.takeBufDmg(damage, new Color(1f, 0.843f, 0f));
    }
}
