/*
 * Runs a settings panel. Start calls Init to hook up the buttons and apply the saved language and
 * on/off states, then hides the panel. A language is an integer id, 0 to 8. SetLangueValue sends
 * it to every MutiLanButtonCtr, and Update later copies it to LanguageIDRecord and raises
 * lanValueChanged. Music and sound states are kept in PlayerPrefs as 1 or -1, and opened dialogs
 * register a closing action with EscapeKeyCtr.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.Events;

public class SettigPanel : MonoBehaviour
{
    #region 报错用，没有任何意义
    /// <summary>
    /// A concrete serializable UnityEvent subclass lets lanValueChanged be assigned in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class OnValueChanged : UnityEvent { }
    #endregion

    [HeaderAttribute("OnLanguageChanged")]
    public OnValueChanged lanValueChanged;

    private int lanValue = 0;
    /// <summary>
    /// The setter also updates lastLanValue, so assigning through it does not make Update raise
    /// lanValueChanged or write LanguageIDRecord. SetLangueValue writes the field directly, so it
    /// does.
    /// </summary>
    public int LanValue
    {
        get
        {
            return lanValue;
        }
        set
        {
            lanValue = value;
            lastLanValue = lanValue;
        }
    }
    /// <summary>
    /// The language id Update last acted on; a difference from lanValue signals a change.
    /// </summary>
    private int lastLanValue;

    /// <summary>
    /// 1 means on and -1 means off; both default to 1 when no key is saved.
    /// </summary>
    int musicOnOff = 0;
    int soundOnOff = 0;

    public MusicVolumeCtr musicBtn;
    public MusicVolumeCtr soundBtn;
    
    public Button languageDisplay;
    public GameObject languageDisplayPanel;

    public Button contactUs;
    public Button rateUs;

    /// <summary>
    /// Keeps inspector assignments that were saved under the field name savaWindow.
    /// </summary>
    [FormerlySerializedAsAttribute("savaWindow")][SerializeField]
    private DataProcessWindowCtr saveWindow;

    [SerializeField]
    private DataProcessWindowCtr loadWindow;

    [System.Serializable]
    public struct ControlReference
    {
        public GameObject zh_on, zh_off;

        [Space]
        public GameObject en_on, en_off;

        [Space]
        public Button buttonZh;
        public Button buttonEn;

        public Button buttonFan;//繁体
        public Button buttonFa;//法国
        public Button buttonDe;//德国
        public Button buttonXiBanYa;//西班牙
        public Button buttonPutaoYa;//葡萄牙
        public Button buttonTuerQi;//土耳其
        public Button buttonRussian;//俄罗斯
    }

    public ControlReference otherObjs;

    [System.Serializable]
    public struct GameObjectMusic_Sound
    {
    }

    public GameObjectMusic_Sound music_soundObjs;


    /// <summary>
    /// Reads the saved states before Start's Init, so the toggle handlers begin from them.
    /// </summary>
    private void Awake()
    {
        lastLanValue = lanValue;
        musicOnOff = PlayerPrefs.GetInt("Music",1);
        soundOnOff = PlayerPrefs.GetInt("Sound",1);
    }

    void Init()
    {

        rateUs.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            Application.OpenURL("https://play.google.com/store/apps/details?id=kr.RalmeDex.Firstpaygame");
        });


        // Each language button sends a fixed id, from 0 for buttonEn to 8 for buttonRussian.
        otherObjs.buttonEn.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(0);
        });
        otherObjs.buttonZh.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(1);
        });
        otherObjs.buttonFan.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(2);
        });
        otherObjs.buttonFa.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(3);
        });
        otherObjs.buttonDe.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(4);
        });
        otherObjs.buttonXiBanYa.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(5);
        });
        otherObjs.buttonPutaoYa.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(6);
        });
        otherObjs.buttonTuerQi.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(7);
        });


        otherObjs.buttonRussian.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            SetLangueValue(8);
        });

        musicBtn.button.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.ButtonOnOff);

            musicBtn.OnButtonClick();
            
            // Any value other than 1 counts as off, so a stored 0 becomes 1 on the first click.
            if (musicOnOff == 1)
            {
                musicOnOff = -1;
                SetMusicVolume(musicOnOff);
                PlayerPrefs.SetInt("Music", musicOnOff);
                Debug.Log("buttonMusicOff");
            }
            else
            {
                musicOnOff = 1;
                SetMusicVolume(musicOnOff);
                PlayerPrefs.SetInt("Music", musicOnOff);
                Debug.Log("buttonMusicOn");
            }
        });

        soundBtn.button.onClick.AddListener(() =>
        {
            // Needs an AudioSource on soundBtn, because the click sound plays there rather than
            // through AudioManager.Play.
            soundBtn.GetComponent<AudioSource>().PlayOneShot(AudioManager.Instance.audioClips[(int)SFX.ButtonOnOff]);

            soundBtn.OnButtonClick();

            if (soundOnOff == 1)
            {
                soundOnOff = -1;
                SetSoundVolume(soundOnOff);
                
                PlayerPrefs.SetInt("Sound", soundOnOff);
                Debug.Log("buttonSoundOff");
            }
            else
            {
                soundOnOff = 1;
                SetSoundVolume(soundOnOff);
                
                PlayerPrefs.SetInt("Sound", soundOnOff);
                Debug.Log("buttonSoundOn");
            }
        });
        
        // Opens the language list; the back key closes it again.
        languageDisplay.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play((int)SFX.Button);
            languageDisplayPanel.SetActive(true);
            EscapeKeyCtr.Instance.AddDirections(() => languageDisplayPanel.SetActive(false));
        });

        // lastLanValue still holds 0 from Awake. A recorded id other than 0 therefore makes the
        // first Update after the panel is shown write it back and raise lanValueChanged.
        SetLangueValue(LanguageIDRecord.LanguageID);
        SetMusicVolume(PlayerPrefs.GetInt("Music", 1));
        SetSoundVolume(PlayerPrefs.GetInt("Sound", 1));
    }

    void Start()
    {
        Init();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// There is no range check; any int is passed on to each button.
    /// </summary>
    public void SetLangueValue(int languageId)
    {
        lanValue = languageId;
        MutiLanButtonCtr[] buttons = Resources.FindObjectsOfTypeAll<MutiLanButtonCtr>();
        foreach (MutiLanButtonCtr button in buttons)
        {
            button.SetButton(lanValue);
        }
    }

    /// <summary>
    /// Integer division maps the state to a volume flag: 1 gives (1+1)/2 = 1, and both -1 and 0
    /// give 0.
    /// </summary>
    private void SetMusicVolume(int v)
    {
        v = (v + 1) / 2;
        GameContext.Instance.SetMusicVolume(v);
    }

    /// <summary>
    /// The same 1 or -1 to 1 or 0 mapping, applied to both GameContext and AudioManager.
    /// </summary>
    private void SetSoundVolume(int v)
    {
        v = (v + 1) / 2;
        GameContext.Instance.SetSoundVolume(v);
        AudioManager.Instance.SetSoundEffect(v);
    }
    
    private void Update()
    {
        if (lastLanValue != lanValue)
        {
            LanguageIDRecord.LanguageID = lanValue;
            lanValueChanged.Invoke();
            lastLanValue = lanValue;
        }
    }

    /// <summary>
    /// Closes the list directly and calls PopOut for the EscapeKeyCtr entry added when the list
    /// opened.
    /// </summary>
    public void CloseLanguagePanel()
    {
        AudioManager.Instance.Play((int)SFX.Button);
        languageDisplayPanel.SetActive(false);

        EscapeKeyCtr.Instance.PopOut();
    }

    /// <summary>
    /// Returns early unless GPGLoginStatus returns true. Otherwise it shows the save window, calls
    /// setWindowDisplay(0) and registers the closer as the back-key action.
    /// </summary>
    public void OpenSaveGameDataProcessDialog()
    {
        if (!GPGLoginStatus())
        {
            Debug.Log("OpenSaveGameDataProcessDialog(),not login");
            return;
        }

        saveWindow.gameObject.SetActive(true);
        saveWindow.setWindowDisplay(0);

        EscapeKeyCtr.Instance.AddDirections(CloseSaveDataProcessDialog);
    }

    public void OpenLoadGameDataProcessDialog()
    {
        if (!GPGLoginStatus())
        {
            Debug.Log("OpenLoadGameDataProcessDialog(),not login");
            return;
        }

        loadWindow.gameObject.SetActive(true);
        loadWindow.setWindowDisplay(0);

        EscapeKeyCtr.Instance.AddDirections(CloseLoadDataProcessDialog);
    }

    /// <summary>
    /// This is the back-key action registered for the save dialog.
    /// </summary>
    void CloseSaveDataProcessDialog()
    {
        AudioManager.Instance.Play((int)SFX.Button);
                saveWindow.gameObject.SetActive(false);
    }

    void CloseLoadDataProcessDialog()
    {
        AudioManager.Instance.Play((int)SFX.Button);
        loadWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 判断GPGLogin状态
    /// </summary>
    private bool GPGLoginStatus()
    {
        // Calls the Java method SignInPlayGamesService on the current Android activity and returns
        // its bool. AndroidJavaClass only works in the Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unity_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return unity_activity.Call<bool>("SignInPlayGamesService");
    }
}
