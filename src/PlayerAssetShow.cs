using UnityEngine;

public class PlayerAssetShow : MonoBehaviour {

    /// <summary>
    /// Fields are private with no members using them.
    /// </summary>
    public struct AllAsset
    {
        GameObject stamina;
        GameObject diamond;
        GameObject coin;
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
