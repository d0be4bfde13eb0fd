/*
 * Mirrors a toggle's state on a button: on shows the on image and a white label, off shows the off
 * image and a grey label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharSkillToggleBtn : MonoBehaviour {

	public Image off;
	public  Image on;
	public Text label;
	public Toggle toggle;
	public Color greyTextColor;

	// Use this for initialization
	void Start () {
		// Syncs the visuals with the toggle's starting value.
		OnToggleSwitch (toggle.isOn);
	}

	public void OnToggleSwitch(bool val) {
		if (val == true) {
			on.enabled = true;
			off.enabled = false;
			label.color = Color.white;
		} else {
			on.enabled = false;
			off.enabled = true;
			label.color = greyTextColor;
		}
	}
}
