/*
 * Shows a combo counter panel and, when a run finishes, a rating image. Show scales the background
 * up over several frames through ScaleUp and reveals the text only when that finishes; it ignores
 * repeated calls until Hide. ComboChange records the count that Finish later rates against fixed
 * thresholds, fading the chosen image in. Hide stops running coroutines and turns everything off.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class ComboWidiget : MonoBehaviour {

	public Text text;
	public RectTransform bg;
	public Image good;
	public Image wondful;
	public Image excellent;
	public Image perfect;

	private bool isShowing;
	private int currentCombo;
	private Image currentComment;

	public ParticleEffectPlayer ef1;
	public ParticleEffectPlayer ef2;
	public ParticleEffectPlayer ef3;
	public ParticleEffectPlayer ef4;
	private  int PefectCount	= 80;
	private  int excellentCount = 60;
	private  int wondfulCount = 40;
	private  int goodCount = 20;


	void InitEffect(){
		ef1.transform.parent = null;
		ef2.transform.parent = null;
		ef3.transform.parent = null;
		ef4.transform.parent = null;

	}

	// Use this for initialization
	void Start () {
		text.gameObject.SetActive (false);
		bg.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Show (){

		if (isShowing) {
			return;
		}

		isShowing = true;

		bg.gameObject.SetActive (true);
		bg.localScale = Vector3.zero;

		StartCoroutine (ScaleUp ());
	}

	IEnumerator ScaleUp(){
		
		// Grows by 0.1 per frame, so the scale-up takes about ten frames.
		for (float scale = 0; scale <= 1; scale += 0.1f) {
			bg.localScale = Vector3.one * scale;
			yield return null;
		}

		text.gameObject.SetActive (true);

	}

	IEnumerator FadeIn(){
		// Runs eleven frames: alpha steps from 0 to 1 while x slides from 0 to 152 at a fixed y.
		for (int i = 0; i <= 10 ; i++) {
			currentComment.color = new Color (1, 1, 1, i * 0.1f);
			currentComment.rectTransform.localPosition = new Vector3 (15.2f * i, 394, 0);
			yield return null;
		}
	}


	public void Hide(){
		// A scale-up still running would show the text again.
		StopAllCoroutines ();
		isShowing = false;
		bg.gameObject.SetActive (false);
		text.gameObject.SetActive (false);
		if(currentComment != null){
			currentComment.enabled = false;
		}
	}

	/// <summary>
	/// Picks the highest threshold reached (80, 60, 40, 20); below 20 nothing is shown and
	/// currentComment keeps its previous value.
	/// </summary>
	public void Finish(){		
		if (currentCombo >= PefectCount) {
			currentComment = perfect;
			currentComment.enabled = true;
			StartCoroutine (FadeIn ());
		} else if(currentCombo >= excellentCount){
			currentComment = excellent;
			currentComment.enabled = true;
			StartCoroutine (FadeIn ());
		} else if(currentCombo >= wondfulCount){
			currentComment = wondful;
			currentComment.enabled = true;
			StartCoroutine (FadeIn ());
		} else if(currentCombo >= goodCount){
			currentComment = good;
			currentComment.enabled = true;
			StartCoroutine (FadeIn ());
		}


	}
		

	public void ComboChange(int combo){

		text.text = combo.ToString ();
		currentCombo = combo;
	}
}
