using UnityEngine;

public class UIGameobjectsOnCanvas : MonoBehaviour
{
    public GameObject[] BattleSceneObjects;

	// Use this for initialization
	void Start () {
        // A missing "Tutorial" key reads as 0, so the battle objects start hidden until the
        // tutorial flag is set.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            GameUITool.SetActive(false, BattleSceneObjects);
        }
	}

    // Update is called once per frame
    void Update () {
	}

    void OnEnable() {
	}

    // when something is about to inactive
    void OnDisable() {
    }
}
