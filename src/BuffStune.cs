/*
 * Lightning hit. OnAdd plays the instant particle effect six times at random offsets around the
 * target, spread over 0.1 s. It then plays a sound, deals twice the character's current bullet
 * damage and calls HitByLightning with the visual effect prefab. Tick and removal do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AbilitySystem/buff/stune")]
public class BuffStune : BuffTemplate
{
  
    public int damage; // bullet damage
    public string instantEffectName;
    public AudioClip sound;
    public GameObject visualEffect;

    [Range(0, 2)]
    public float effectRandomRange;

    /// <summary>
    /// Start delays for the five staggered bursts, 20 ms apart; the first burst plays without a
    /// delay.
    /// </summary>
    private float delay0 = 0.02f;
    private float delay1 = 0.04f;
    private float delay2 = 0.06f;
    private float delay3 = 0.08f;
    private float delay4 = 0.1f;

    Vector3 GetOffset()
    {
        // Each axis is drawn separately from minus to plus effectRandomRange, so offsets fall in a
        // square. With a range of 0.5, a burst lands up to 0.5 away on each axis.
        float x = Random.Range(-effectRandomRange, effectRandomRange);
        float y = Random.Range(-effectRandomRange, effectRandomRange);
        return new Vector3(x, y, 0);
    }
    public override void OnAdd(BaseUnit target)
    {
        HitEffectManager.instance.PlayParticleEffect(target.transform.position + GetOffset(), instantEffectName);
        HitEffectManager.instance.PlayParticleEffect(target.transform.position + GetOffset(), instantEffectName, delay0);
        HitEffectManager.instance.PlayParticleEffect(target.transform.position + GetOffset(), instantEffectName, delay1);
        HitEffectManager.instance.PlayParticleEffect(target.transform.position + GetOffset(), instantEffectName, delay2);
        HitEffectManager.instance.PlayParticleEffect(target.transform.position + GetOffset(), instantEffectName, delay3);
        HitEffectManager.instance.PlayParticleEffect(target.transform.position + GetOffset(), instantEffectName, delay4);
        SoundManager.instance.PlayAt(target.transform.position, sound);
        GameContext gameCtx = GameContext.Instance;
        UserProfiles userProf = gameCtx.GetUserProfiles();
        // Stored on the shared asset before use. With a bullet damage of 4, the target takes 8.
        damage = 2 * gameCtx.GetCharInfo(CharID.LEI_DIAN).GetBulletDamage(userProf.bulletLevel_leidian);
        target.takeBufDmg(damage, new Color(0.117f, 0.564f, 1f));
        target.HitByLightning(visualEffect);
 
    }


    public override void OnEffect(BaseUnit target)
    {
 
    }

    public override void OnRemove(BaseUnit target)
    {
        
    }



}
