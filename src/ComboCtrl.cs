/*
 * Drives the combo HUD: ComboChange turns a combo count into a bonus level and a progress-bar fill
 * using thresholds from GameContext, then updates the level text, the hit count and its color, and
 * a Spine hit animation. Hide clears the bar and texts and deactivates the hit display, while Show
 * only reactivates it. A level pop-in tween and a sound play only when a combo lands exactly on a
 * level threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
public class ComboCtrl : MonoBehaviour {

	public Image comboBarFill;
	public Text comboLevelText;
	public GameObject hitsDisplayGameObject;
	public SkeletonGraphic hitEffect;
	public Text hitNum;
	AudioSource source;
	public  AudioClip[] ComboLevelAudio;
	public Color[] textColors;
	private readonly string[] LevelLan = new string[] { "LEVEL {0}" , "",""," ","","","",""};
	private string levelFormat;
	private int curLevel;
	// Use this for initialization
	void Start () {
		Hide ();
		levelFormat = "LEVEL {0}";
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Hide(){
		comboBarFill.fillAmount = 0;
		comboLevelText.text = string.Empty;
		hitNum.text = string.Empty;
		hitsDisplayGameObject.SetActive (false);

	}

	public void Show(){
		hitsDisplayGameObject.SetActive (true);

	}

	public void  ComboChange(int combo) {


		int level = 0;
		int left = 0;
		float fill = 0;

		int startCombo = GameContext.Instance.bonusStartCombo;
		int perLevelCombo = GameContext.Instance.bonusLevelUpCombo;

		if (combo < startCombo) {
			level = 0;
			left = combo;
            fill = left * 1f / startCombo;
		} else {
			// Example: with a start of 10 and 5 per level, combo 17 gives level 1 + 7/5 = 2, left
			// 2 and fill 0.4.
			level = 1 + ( combo - startCombo) / perLevelCombo;
			left = (combo - startCombo)% perLevelCombo;
            fill = left * 1f / perLevelCombo;
		}

		comboBarFill.fillAmount = fill;
		comboLevelText.text =  string.Format (levelFormat, level);

		curLevel = level;

		if (level >= 1 && left == 0) {
			comboLevelText.enabled = true;
			comboLevelText.transform.localScale = Vector3.zero;
			comboLevelText.transform.DOScale (Vector3.one, 0.1f);

            // Clamps to the last clip, so levels beyond the array reuse it.
            int index = level - 1 >= ComboLevelAudio.Length?ComboLevelAudio.Length -1: level - 1;
			SoundManager.instance.PlayAt(Vector3.zero, ComboLevelAudio[index],false);

		} else if(level < 1){
			comboLevelText.enabled = false;
		}


		hitNum.text = "" + combo;

		// Colors cycle by level modulo the palette size.
		int colorIndex = curLevel % textColors.Length;
		hitNum.color = textColors [colorIndex];
       
		if (combo >= 60) {
			
			hitEffect.AnimationState.SetAnimation (0,"level3", false);

		}else if(combo >= 40){			
			hitEffect.AnimationState.SetAnimation (0,"level2", false);
		} else{			
			hitEffect.AnimationState.SetAnimation (0, "level1", false);
		}
		
	}
}
