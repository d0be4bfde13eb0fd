/*
 * Runs the battle intro and outro banners. Start hides everything and mutes music outside the
 * prime tutorial. After 0.8 s it shows the title, then the start image, and plays the start sound.
 * When that sound ends, music volume is restored on every BattlePausePanel. ShowGameEnd sets the
 * game state to Clearing, plays the end banner, and after 3 s hides it and runs the optional
 * callback once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class BeforeFightingUI : ITextFormatter
{
    public Text lanText;
    Transform parent;
    Transform titleImage;
    Transform startImage;
    public GameObject EndText;

    void Awake()
    {
        // This assumes child 0 holds the banners, with the title as its child 0 and the start
        // image as child 1.
        parent = transform.GetChild(0);
        titleImage = parent.GetChild(0);
        startImage = parent.GetChild(1);
    }


    // Use this for initialization
    void Start()
    {

        titleImage.gameObject.SetActive(false);
        startImage.gameObject.SetActive(false);
        parent.gameObject.SetActive(false);
        EndText.SetActive(false);
        if (!TutorialManager.Instance.IsPrimeTutorial)
        {
            GameContext.Instance.SetMusicVolume(0f);
        }
        float t = 0;
        // Tweening a throwaway float to 1 works as a 0.8-second delay through OnComplete.
        DOTween.To(() => t, x => t = x, 1, .8f).OnComplete(() =>
        {
            if (!TutorialManager.Instance.IsPrimeTutorial)
            {
                ShowUITips();
                PlayStartSound();
            }
        });

    }
    public override object GetParameterAtStart()
    {
        return GameContext.Instance.GetUserProfiles().curGameLevelIndex;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShowUITips()
    {
        parent.gameObject.SetActive(true);
        titleImage.gameObject.SetActive(true);
        // includeInactive is true because the animated objects may still be inactive. ID 0 marks
        // title animations, 1 start and 2 end.
        var animations = GetComponentsInChildren<DoTweenAnimationMc>(true);
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].ID == 0)
            {
                animations[i].PlayAnimation();
            }
        }
        float t = 0;
        // The title stays for 2 s, then the start image for 0.5 s before everything hides again.
        DOTween.To(() => t, x => t = x, 1, 2).OnComplete(() =>
        {
            titleImage.gameObject.SetActive(false);
            startImage.gameObject.SetActive(true);
            for (int i = 0; i < animations.Length; i++)
            {
                if (animations[i].ID == 1)
                {
                    animations[i].PlayAnimation();
                }
            }
            float t2 = 0;
            DOTween.To(() => t2, x => t2 = x, 1, .5f).OnComplete(() =>
            {
                startImage.gameObject.SetActive(false);
                parent.gameObject.SetActive(false);
            });
        });
    }

    void PlayStartSound()
    {
        var clip = AudioManager.Instance.Play((int)SoundResPath.STARTSOUND);
        var length = clip.length;
        var sequence = DOTween.Sequence();
        // The restore waits exactly as long as the start clip, reading the "Music" pref with a
        // default of 1.
        sequence.AppendInterval(length).AppendCallback(() =>
        {
            // FindObjectsOfTypeAll also returns inactive panels, so hidden pause panels get the
            // volume too.
            BattlePausePanel[] pannels = Resources.FindObjectsOfTypeAll<BattlePausePanel>();
            foreach (var item in pannels)
            {
                item.SetMusicVolume(PlayerPrefs.GetInt("Music", 1));
            }
        });
    }

    internal BeforeFightingUI ShowGameEnd(UnityEngine.Events.UnityAction endAction = null)
    {
        SolbeLor.Singleton<GameStateViewer>.Instance.gameState = GameState.Clearing;
        parent.gameObject.SetActive(true);
        EndText.SetActive(true);
        var animations = GetComponentsInChildren<DoTweenAnimationMc>(true);
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].ID == 2)
            {
                animations[i].PlayAnimation();
            }
        }
        int t = 0;
        // The int tween is only a 3-second timer for the OnComplete.
        DOTween.To(() => t, x => t = x, 1, 3).OnComplete(() =>
       {
           EndText.SetActive(false);
           parent.gameObject.SetActive(false);
           if (endAction != null)
           {
               endAction();
               // Clearing the captured callback ensures it runs only once.
               endAction = null;
           }
       });
        // Returns itself so callers can chain calls.
        return this;
    }
}
