/*
 * Options dropdown callbacks. Music on/off and volume act on the main camera's AudioSource. The
 * sound flag goes to SoundManager. Both volumes are stored in the game config profile. Restart and
 * back load scenes by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionDropDownBtnList : MonoBehaviour
{
    public Animator animator;

    public void OnToggleValueChanged(bool isOn)
    {
        animator.SetBool("isOn", isOn);
    }

    public void ChangeMusic(bool isOn)
    {
        Camera.main.GetComponent<AudioSource>().enabled = isOn;
    }
    public void ChangeSound(bool isOn)
    {
        SoundManager.instance.SoundOn = isOn;
    }

    public void SetMusicVolume(float volume)
    {
        // Music volume applies at once and is also saved. Sound volume below is only saved to the
        // config.
        Camera.main.GetComponent<AudioSource>().volume = volume;
        GameContext.Instance.GetGameConfigProfiles().musicVolume = volume;
    }
    public void SetSoundVolume(float volume)
    {
        GameContext.Instance.GetGameConfigProfiles().soundVolume = volume;
    }
    public void restartGame()
    {
        SceneManager.LoadScene(3);
    }
    public void backToWorldScene()
    {
        SceneManager.LoadScene(1);
    }
}
