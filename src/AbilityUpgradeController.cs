using UnityEngine;

/// <summary>
/// An empty component; its Start and Update do nothing.
/// </summary>
public class AbilityUpgradeController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
