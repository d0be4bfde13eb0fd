/*
 * Sets the attached AudioSource to the configured music volume once, at Start.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class BGMVolume : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().volume = GameContext.Instance.GetGameConfigProfiles().musicVolume;
	}
}
