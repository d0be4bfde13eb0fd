/*
 * Picks the English or Chinese logo from the language ID at start and sets the audio volume from
 * the stored "Music" value. SetGameObjectFalse, called by the loading screen on later loads, hides
 * both logos.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LogoCtr : MonoBehaviour
{
    public GameObject EnLogo;
    public GameObject ZhLogo;
    [Space] [SerializeField]
    private AudioSource audioSource;
    
    private bool isShowLogo = true;

    private void Start()
    {
        if (isShowLogo)
        {
            // Language IDs 1 and 2 use the Chinese logo; every other ID falls to the English one.
            if (LanguageIDRecord.LanguageID == 1 || LanguageIDRecord.LanguageID == 2 )
            {
                EnLogo.SetActive(false);
                ZhLogo.SetActive(true);
            }
            else
            {
                EnLogo.SetActive(true);
                ZhLogo.SetActive(false);
            }
        }

        // The stored int becomes the volume; with no saved key it defaults to 1, full volume.
        audioSource.volume = PlayerPrefs.GetInt("Music",1);
    }

    void Update()
    {
    }

    public void SetGameObjectFalse()
    {
        GameUITool.SetActive(false, EnLogo, ZhLogo);
        isShowLogo = false;
    }
}
