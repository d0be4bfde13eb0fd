/*
 * Shows a pop-up panel for one reward at a time and then flies a copy of its icon to a stat slot.
 * A Set*Reward call picks the icon index, fills the big and small texts and, for critical, orb and
 * damage, adds to a running total. Show or ShowPotionReward is called next. When its DOTween
 * sequence ends, the copy flies to allIconFlyPos, the matching stat label shows the new total, and
 * applyUpgrade is invoked. curIconIndex is shared state, so the Set call must come before the Show
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ComboRewardCtrl : MonoBehaviour
{
	public Text bigText;
	public Text smallText;
	public Font[] en_zh_Fonts;
	public Image[] allIcons;
	/// <summary>
	/// Copies of allIcons, matched by index, that do the flying while the panel itself is scaled
	/// down or hidden.
	/// </summary>
	Image[] flyIcons;
	public Transform[] allIconFlyPos;
	public Text crtRate;
	public Text dmg;
	public Text ball;
	/// <summary>
	/// Running sums across all rewards. For example, SetCrtReward(5) called twice gives 10, and the
	/// label then reads "+10%".
	/// </summary>
	float crtRateTotal;
	int dmgTotal;
	int ballTotal;

	AudioSource source;
	public AudioClip popUp;

	/// <summary>
	/// Rows are indexed by LanguageIDRecord.LanguageID and columns by reward tip ID 0 to 3, so the
	/// language ID must be below 9.
	/// </summary>
	readonly string[][] battleRewardTips = 
	{
		new string[]{"LIFE", "Critical", "Magic Orb", "DMG"},
		new string[]{"生命值", "重击", "法球", "伤害"},
		new string[]{"生命值", "重擊", "法球", "傷害"},
		new string[]{"Valeur de la vie", "frapper", "sphère", "Hurt"},
		new string[]{"Wert des Lebens", "Bums", "Kugel", "Hurt"},
		new string[]{"Valor de la vida", "ruido sordo", "esfera", "Hurt"},
		new string[]{"Valor da vida", "baque", "esfera", "ferido"},
		new string[]{"hayatın Değeri", "yumruk", "küre", "Hurt"},
		new string[]{"жизнь", "критика", "сфера", "ранить"}
	};

	[SerializeField]
	private Color rewardTextColor = new Color();

	// Flying icon in parent
	public Transform flyingsParent;

	private void InitFlyIcon()
	{
		flyIcons = new Image[allIcons.Length];

		for (int i = 0; i < allIcons.Length; i++)
		{
			// Each copy is reparented under flyingsParent, so scaling this panel to zero or
			// deactivating it does not hide or move the copy. SetParent keeps the world position
			// by default.
			flyIcons[i] = GameObject.Instantiate(allIcons[i].gameObject).GetComponent<Image>();
			flyIcons[i].enabled = false;
			flyIcons[i].transform.position = allIcons[i].transform.position;
			flyIcons[i].transform.SetParent(flyingsParent);
		}
	}

	void Start()
	{
		source = GetComponent<AudioSource>();
		// Start keeps the panel hidden until Show is called, and it builds the fly icons once.
		Hide();
		InitFlyIcon();
	}

	/// <summary>
	/// Index into allIcons, flyIcons and allIconFlyPos for the current reward. It is read later,
	/// when an animation completes.
	/// </summary>
	int curIconIndex;

	void HideAllIcons()
	{
		for (int i = 0; i < allIcons.Length; i++)
		{
			allIcons[i].enabled = false;
		}
	}

	public Action applyUpgrade;

	public void SetHPReward(int value)
	{
		HideAllIcons();
		curIconIndex = 0;
		allIcons[0].enabled = true;
		bigText.text = "+" + value;
		SetSmallText(0);
	}

	void SetSmallText(int rewardTipsID)
	{
		int languageID = LanguageIDRecord.LanguageID;
		string title = battleRewardTips[languageID][rewardTipsID];

		smallText.text = title;
		// Always uses the second font, whatever the language ID.
		smallText.font = en_zh_Fonts[1];
	}

	public void SetCrtReward(float value)
	{
		HideAllIcons();
		curIconIndex = 1;
		allIcons[1].enabled = true;
		bigText.text = value + "%";
		SetSmallText(1);
		crtRateTotal += value;
	}

	public void SetBallReward(int value)
	{
		HideAllIcons();
		curIconIndex = 2;
		allIcons[2].enabled = true;
		bigText.text ="+" + value;
		SetSmallText(2);
		ballTotal += value;
	}

	public void SetAtkReward(int value)
	{
		HideAllIcons();
		curIconIndex = 3;
		allIcons[3].enabled = true;
		bigText.text = "+" + value;
		SetSmallText(3);
		dmgTotal += value;
	}

	/// <summary>
	/// Unlike the other setters, this one and SetSpellReward set no small text and add to no total.
	/// </summary>
	public void SetGZReward(int value)
	{
		HideAllIcons();
		curIconIndex = 4;
		allIcons[4].enabled = true;
		bigText.text = "+" + value;
	}

	public void SetSpellReward(int value)
	{
		HideAllIcons();
		curIconIndex = 5;
		allIcons[5].enabled = true;
		bigText.text = "+" + value; 
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		Notify();
		source.clip = popUp;
		source.Play();
	}

	public void ShowPotionReward(GameObject potionType)
	{
		ShowUsingPotionProcess(potionType);
		source.clip = popUp;
		source.Play();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void ShowUsingPotionProcess(GameObject potionIcon)
	{
		potionIcon.SetActive(true);

		potionIcon.transform.localScale = Vector3.zero;

		// The later steps in the sequence scale to 1, which holds the icon for 0.6 s before it
		// shrinks to zero over 0.1 s.
		potionIcon.transform.DOScale(1, 0.2f);

		Sequence mysequence = DOTween.Sequence();

		// The completion callback hides the potion icon and invokes applyUpgrade; the flying
		// itself is done by FlyIconForPotion.
		mysequence.Append(potionIcon.transform.DOScale(1, 0.1f));
		mysequence.Append(potionIcon.transform.DOScale(1, 0.5f));
		mysequence.Append(potionIcon.transform.DOScale(0, 0.1f).OnComplete(() => {
			FlyIconForPotion(potionIcon);
			potionIcon.SetActive(false);
			if (applyUpgrade != null)
			{
				applyUpgrade();
			}
		}));
	}

	void Notify()
	{
		transform.localScale = Vector3.zero;
		transform.DOScale(1, 0.3f);

		Sequence mysequence = DOTween.Sequence();

		// The steps to scale 1 keep the panel up for about 1.8 s, and then it shrinks over 0.1 s.
		mysequence.Append(transform.DOScale(1, 0.1f));
		mysequence.Append(transform.DOScale(1, 1.7f));
		// The fly starts before Hide runs. This works because the fly icons sit under
		// flyingsParent, outside this panel.
		mysequence.Append(transform.DOScale(0, 0.1f).OnComplete(()=>{ 
			TriggerFlyIcons();
			Hide();
			if (applyUpgrade != null)
			{
				applyUpgrade();
			}
		}));
	}

	void FlyIconForPotion(GameObject icon)
	{
		// Same as TriggerFlyIcons, except that the flight starts at the potion icon's position.
		Image curFlyIcon = flyIcons[curIconIndex];
		curFlyIcon.transform.localScale = Vector3.one;
		curFlyIcon.transform.position = icon.transform.position;
		Vector3 flyTargetPos = allIconFlyPos[curIconIndex].position;
		curFlyIcon.enabled = true;

		// The index is captured because curIconIndex can change through a new Set call before the
		// 0.5 s scale completes.
		int flownIconIndex = curIconIndex;

		SoundManager.instance.PlayBattleUpgrade();

		curFlyIcon.transform.DOMove(flyTargetPos, 0.3f);
		curFlyIcon.transform.DOScale(0.3f, 0.5f).OnComplete(() =>
		{
			curFlyIcon.enabled = false;
			// Only indices 1 to 3 have stat labels. HP, index 4 and index 5 just fly and vanish.
			switch (flownIconIndex)
			{
				case 1:
					crtRate.text = "+" + crtRateTotal + "%";
					crtRate.color = rewardTextColor;
					break;
				case 2:
					ball.text = "+" + ballTotal;
					ball.color = rewardTextColor;
					break;
				case 3:
					dmg.text = "+" + dmgTotal;
					dmg.color = rewardTextColor;
					break;
			}
		});
	}

	void TriggerFlyIcons()
	{
		Image curFlyIcon = flyIcons[curIconIndex];
		curFlyIcon.transform.localScale = Vector3.one;
		// The flight starts from the panel icon's position. By this point the panel has shrunk to
		// zero, and its icon is drawn only in the flying copy.
		curFlyIcon.transform.position = allIcons[curIconIndex].transform.position;
		Vector3 flyTargetPos = allIconFlyPos[curIconIndex].position;
		curFlyIcon.enabled = true;

		int flownIconIndex = curIconIndex;

		SoundManager.instance.PlayBattleUpgrade();

		curFlyIcon.transform.DOMove(flyTargetPos, 0.3f);
		curFlyIcon.transform.DOScale(0.3f, 0.5f).OnComplete(()=> {
			curFlyIcon.enabled = false;
			switch (flownIconIndex)
			{
				case 1:
					crtRate.text = "+" + crtRateTotal + "%";
					crtRate.color = rewardTextColor;
					break;
				case 2:
					ball.text = "+" + ballTotal;
					ball.color = rewardTextColor;
					break;
				case 3:
					dmg.text = "+" + dmgTotal;
					dmg.color = rewardTextColor;
					break;
			}
		});
	}
}
