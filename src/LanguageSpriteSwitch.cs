/*
 * Swaps the attached Image's sprite by language, applying the recorded language at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSpriteSwitch : ILanguageSwitch
{
	public Sprite[] sprites;

	private Image image;

	public void Awake()
	{
		image = GetComponent<Image>();
	}

	private void Start()
	{
		SwitchLanguageTo((Language)LanguageIDRecord.LanguageID);
	}

	public override void SwitchLanguageTo(Language language)
	{
		switch (language)
		{
		case Language.En:
			image.sprite = sprites[0];
			break;
		// Fan and Zh use sprites[1]; En and any other value use sprites[0].
		case Language.Fan:
		case Language.Zh:
			image.sprite = sprites[1];
			break;
		default:
			image.sprite = sprites[0];
			break;
		}
		image.SetNativeSize();
	}
}
