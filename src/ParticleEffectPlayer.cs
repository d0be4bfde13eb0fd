/*
 * Controls every ParticleSystem under this object as one effect. It plays or stops them all
 * together on Start and on enable, and it raises their render sorting order. It also estimates a
 * duration, which PlayOnce uses to stop the effect after one run.
 */
using UnityEngine;

public class ParticleEffectPlayer : MonoBehaviour
{
    public bool PlayOnEnable;
	private ParticleSystem[] effects;

	public int SortingOrderOffset = 3;

	void Start ()
    {

		// The offset is added to each renderer's current order, so it runs only once, in Start.
		changeParticleSystemSortingOrder (SortingOrderOffset);

		effects = GetComponentsInChildren<ParticleSystem> ();

        if (effects == null) {
			Debug.LogError("not attached to a ParticleSystem "+gameObject.name);
            return;
        }

        if (PlayOnEnable)
        {
            Play();
        }
        else
        {
            Stop();
        }
    }

    /// <summary>
    /// On the first enable this runs before Start, while effects is still unset, so Play and Stop
    /// return early. Start then applies the same choice.
    /// </summary>
    private void OnEnable()
    {
        if (PlayOnEnable)
        {
            Play();
        }
        else
        {
            Stop();
        }
    }

	void changeParticleSystemSortingOrder(int value){
		ParticleSystemRenderer[] renders = GetComponentsInChildren<ParticleSystemRenderer> ();
		if (renders == null || renders.Length == 0) {
			return;
		}
		for (int i = 0; i < renders.Length; i++) {
			var tmpRender = renders [i];
			tmpRender.sortingOrder = tmpRender.sortingOrder + value;
		}
	}

	public float GetDuration()
    {
		float duration = 0f;
		if (effects == null || effects.Length == 0) {
            return duration;
        }

        for(int i=0; i<effects.Length; i++)
        {
			ParticleSystem.MainModule main = effects[i].main;
			if (main.loop == true) {
                // Any looping child makes the whole effect report -1, meaning it has no end.
                return -1f;
            }
			if (main.duration > duration) {
				duration = main.duration;
            }
			// Each child longer than 1 s takes 0.3 s off the running result; for durations 2 and
			// 1.5, duration goes 2 → 1.7 → 1.7 → 1.4.
			if (main.duration > 1f) {
                duration -= 0.3f;
            }
        }

        return duration;
    }


	public void Play()
	{

		if (effects == null || effects.Length == 0) {
			return;
		}

        for(int i=0; i<effects.Length; i++)
        {
			effects[i].Play();
        }
	}


	public void PlayOnce(){
		Play ();
		Stop (GetDuration ());
	}

	public void Stop()
    {
		if (effects == null || effects.Length == 0) {
			return;
		}

		for(int i=0; i<effects.Length; i++)
		{
			effects[i].Stop();
		}
	}

	public void Stop(float delay){
		// Invoke by name calls the parameterless Stop after the delay.
		Invoke ("Stop", delay);
	}

    public void Roate(float rad)
    {
        if (effects == null || effects.Length == 0)
        {
            return;
        }

        for (int i = 0; i < effects.Length; i++)
        {
			ParticleSystem.MainModule main = effects[i].main;
			// startRotation is set on every child and is given in radians.
			main.startRotation = rad;
        }
    }
}
