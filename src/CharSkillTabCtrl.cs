/*
 * Switches between two skill windows: each tab handler sets the shared tab image to its sprite,
 * activates its own window and deactivates the other, so after either click exactly one window is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharSkillTabCtrl : MonoBehaviour {

	public Image tabImage;
	public Sprite tab1Sprite;
	public Sprite tab2Sprite;

	public GameObject skillWindow1;
	public GameObject skillWindow2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Tab1Click () {

		tabImage.sprite = tab1Sprite;
		skillWindow1.SetActive (true);
		skillWindow2.SetActive (false);

	}

	public void Tab2Click () {
		tabImage.sprite = tab2Sprite;
		skillWindow1.SetActive (false);
		skillWindow2.SetActive (true);
	}

}
