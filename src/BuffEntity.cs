/*
 * Runtime instance of a BuffTemplate attached to one BaseUnit. OnAdd runs the template's OnAdd,
 * then spawns the template's effect from the sfxPool and parents it to the unit. Each OnEffect
 * call runs one template tick and counts down. Once the count is already zero, the entity asks the
 * unit to remove it, and OnRemove returns the effect to the pool, plays the end effect and runs
 * the template's OnRemove.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/*
 * a BuffEntity is an existing buff which should be managed by BaseUnit
 */

public class BuffEntity
{

    public BuffTemplate.BuffType type;

    private BuffTemplate buffTempl;
    private int buffHp;
    private int timeleft;
    protected Transform sfxgo;
    private BaseUnit target;
    private GameObject caster;

    public BuffEntity( BuffTemplate template )
    {
        buffTempl = template;
        type = buffTempl.type;
        // Worked example: a TTL of 2 gives two OnEffect ticks, and the third call removes the buff
        // instead.
        Timeleft = buffTempl.TTL;

    }

    public int Index{ get; set; }

	public void OnAdd(BaseUnit target) { 
		buffTempl.OnAdd(target); 
		if (buffTempl.effectName == null || buffTempl.effectName == string.Empty) {
			 return;
		}
		// The spawned transform is kept so OnRemove can return it to the pool.
		sfxgo = PoolManager.Pools ["sfxPool"].Spawn (buffTempl.effectName, target.transform.position, target.transform.rotation);
		sfxgo.parent = target.transform;
	}

	public void OnRemove(BaseUnit target) {
		if (sfxgo != null) { 
			// Moved back under the pool before despawning, so it stops following the unit.
			sfxgo.parent = PoolManager.Pools ["sfxPool"].transform; 
			PoolManager.Pools ["sfxPool"].Despawn (sfxgo);
		}

		if (buffTempl.endEffectName != null && buffTempl.endEffectName != string.Empty) {
			Transform effect = PathologicalGames.PoolManager.Pools ["sfxPool"].Spawn (buffTempl.endEffectName, target.transform.position, target.transform.rotation);
			// The end effect is despawned after 0.9 s, so nothing else needs to track it.
			PathologicalGames.PoolManager.Pools ["sfxPool"].Despawn (effect, 0.9f);
		}
		buffTempl.OnRemove(target); 
	}

	public void OnEffect(BaseUnit target) { 
		// Checked before the tick, so a TTL of 0 removes the buff on the first call without
		// running the template's OnEffect.
		if ( Timeleft <= 0) {
			target.RemoveBuff(this);
			return;
		}
		buffTempl.OnEffect (target); 
		Timeleft-=1; 
	}

    public BaseUnit Target
    {
        get { return target; }
        set { target = value; }
    }

    public GameObject Caster
    {
        get { return caster; }
        set { caster = value; }
    }

    public int Timeleft
    {
        get { return timeleft; }
        set { timeleft = value; }
    }

    public string GetName()
    {
        return buffTempl.name;
    }

    public BuffTemplate.BuffType getType()
    {
        // Reads the template, so a later change to the public type field is not reflected here.
        return buffTempl.type;
    }

}
