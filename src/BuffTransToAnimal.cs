/*
 * Turns the target into another avatar. OnAdd instantiates the avatar prefab, scales it by the
 * grid's mob scale and swaps it in, with an optional sound and particle effect. OnRemove plays the
 * optional effect and removal sound and restores the unit's avatar.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AbilitySystem/buff/transform")]
public class BuffTransToAnimal : BuffTemplate
{    
	public int damage; // bullet damage
    public GameObject avatar;
    public AudioClip audio;
	public AudioClip audioRemove;
	public string effect;

    public override void OnAdd(BaseUnit target)
    {
        Debug.Log("sheep buff triggered");
        // change avatar
        GameObject sheep = Instantiate(avatar);
        // Multiplies the prefab's own scale: a prefab scale of 1 and a mobScale of 0.8 give 0.8.
        sheep.transform.localScale = sheep.transform.localScale * GridManager.instance.mobScale;
        target.SetAvatar(sheep);
		if (audio != null) {
			SoundManager.instance.PlayAt( target.transform.position, audio );
		}

		if (effect != null && effect != string.Empty) {
			HitEffectManager.instance.PlayParticleEffect (target.transform.position, effect);
		}
    }

    public override void OnRemove(BaseUnit target)
    {
		// The same effect name plays both when the buff is added and when it is removed.
		if (effect != null && effect != string.Empty) {
			HitEffectManager.instance.PlayParticleEffect (target.transform.position, effect);
		}
		if (audioRemove != null) {
			SoundManager.instance.PlayAt( target.transform.position, audioRemove );
		}

        target.revertAvatar();
    }



    public override void OnEffect(BaseUnit target)
    {
		
        
    }

}
