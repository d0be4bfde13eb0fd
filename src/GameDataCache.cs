/*
 * Registers itself as the static Instance on Awake and caches the scene object named
 * selectSkillPanel.
 */
using UnityEngine;

public class GameDataCache : MonoBehaviour {

	public static GameDataCache Instance;

	[HideInInspector]
	public GameObject skillPanel;
	
	public static bool[][] LevelResult;
	// Use this for initialization
	void Awake () {
		Instance = this;
		skillPanel = GameObject.Find ("selectSkillPanel").gameObject;

	}
}
