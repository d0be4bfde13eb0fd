/*
 * Adapts a ParticleEffectPlayer to the SkillEffectPlayer interface. The particle component on the
 * same object is found in Start.
 */
using UnityEngine;

public class SkillEffectPlayerParticle : SkillEffectPlayer
{



    public float delay; //for palyer has delay attr

    public ParticleEffectPlayer effectplayer;


	// Use this for initialization
	void Start () {
		// This overwrites any reference assigned in the inspector with the component on this
		// object.
		effectplayer = GetComponent<ParticleEffectPlayer>();

        if(effectplayer == null)
        {
			Debug.LogError("not ParticleEffectPlayer attached to SkillEffectPlayerParticle: "+transform.parent.name);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void Play()
    {
        effectplayer.Play();
    }

    public override void Stop()
    {
        effectplayer.Stop();
    }

    public override float  GetDuration()
    {
        // A delay above 0.1 replaces the particle estimate. For example, a delay of 1.5 returns
        // 1.5 even if the particles last 2 seconds.
        if(delay > 0.1f)
        {
            return delay;
        }

        return effectplayer.GetDuration();
    }

}
