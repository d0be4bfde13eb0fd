/*
 * One-shot ice hit. OnAdd plays a sound, deals three times the current bullet damage of a
 * character fetched from GetCharInfo at the player's stored level, and plays a short pooled
 * effect. Ticks and removal do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AbilitySystem/buff/ice")]
public class BuffIce : BuffTemplate
{
    public int damage; // bullet damage
    public AudioClip sound;

    public override void OnAdd(BaseUnit target)
    {
        SoundManager.instance.PlayAt(target.transform.position, sound);
        GameContext gameCtx = GameContext.Instance;
        UserProfiles userProf = gameCtx.GetUserProfiles();
        // Writes into the asset's shared damage field, replacing the inspector value. Example:
        // bullet damage 5 at the stored level gives a 15-point hit.
        damage = 3 * gameCtx.GetCharInfo(CharID.HAN_BING).GetBulletDamage(userProf.bulletLevel_hanbing);
        target.takeBufDmg( damage, new Color(0.117f, 0.564f, 1f));

        if (effectName == null || effectName == string.Empty)
        {
            return;
        }
        Transform effect = PathologicalGames.PoolManager.Pools["sfxPool"].Spawn(effectName, target.transform.position, target.transform.rotation);
        // Despawned after 0.9 s, independent of the buff's lifetime.
        PathologicalGames.PoolManager.Pools["sfxPool"].Despawn(effect, .9f);
    }

    public override void OnEffect(BaseUnit target)
    {
        
    }

    public override void OnRemove(BaseUnit target)
    {
        
    }

}
