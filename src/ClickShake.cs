/*
 * Gives a Button a shake when clicked. Awake caches the Button, an optional DOTweenAnimation and
 * an optional LevelBtnCtr. Start runs Init, and each later re-enable refreshes those references
 * and runs Init again. Init picks one of two listeners. With a LevelBtnCtr, it plays a sound and
 * shakes, but only while the level is not passed. Without one, it shakes and shows a pop-out tip
 * chosen by upLevelBtnType. The listener is kept in shake so the next Init can remove it first.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ClickShake : MonoBehaviour
{
    public Vector3 shakePosition = new Vector3(5, 5, 0);
    public float duration = 0.3f;
    Button button;
    DOTweenAnimation m_animation;
    private LevelBtnCtr levelBtn;
    public LevelUpButtonType upLevelBtnType;

    /// <summary>
    /// Set after Start's Init, so that OnEnable, which Unity calls before Start on the first
    /// enable, does not add a second listener.
    /// </summary>
    private bool hasAddListener = false;
    // The listener Init added last, taken off before Init adds again.
    private UnityAction shake;
    public enum LevelUpButtonType
    {
        three,
        four
    }
    void Awake()
    {
        GetReference();
    }

    void GetReference()
    {
        m_animation = GetComponent<DOTweenAnimation>();
        button = GetComponent<Button>();
        levelBtn = GetComponent<LevelBtnCtr>();
    }
    void Start()
    {
        Init();
        hasAddListener = true;
    }

    void Init()
    {
        button.onClick.RemoveListener(shake);
        if (levelBtn != null)
        {
            // The pass state is read when Init runs, so a level passed later keeps its shake
            // listener until a re-enable runs Init again.
            if (!levelBtn.IsPass)
            {
                button.onClick.AddListener(shake = delegate
                {
                    AudioManager.Instance.Play(AudioManager.ButtonClosed);
                    // Rewinding on completion puts the transform back where it was before the
                    // shake.
                    transform.DOShakePosition(duration, 10, 50, 0).OnComplete(delegate { transform.DORewind(true); });
                });
            }
        }
        else
        {
            button.onClick.AddListener(shake = delegate {
                transform.DOShakePosition(duration, 10, 50, 0).OnComplete(delegate { transform.DORewind(true); });
                if (LanguageIDRecord.LanguageID == 0)
                {
                    switch (upLevelBtnType)
                    {
                        case LevelUpButtonType.three:
                            GamePopOutTips.Instance.CreatTip(3);
                            break;
                        case LevelUpButtonType.four:
                            GamePopOutTips.Instance.CreatTip(2);
                            break;
                    }
                }
                else
                {
                    switch (upLevelBtnType)
                    {
                        case LevelUpButtonType.three:
                            GamePopOutTips.Instance.CreatTip(3);
                            break;
                        case LevelUpButtonType.four:
                            GamePopOutTips.Instance.CreatTip(2);
                            break;
                    }
                }
            });
        }

    }

    /// <summary>
    /// Each re-enable calls Init again, which takes off the listener it added before, so one runs
    /// per click.
    /// </summary>
    private void OnEnable()
    {
        if (hasAddListener)
        {
            GetReference();
            Init();
        }
    }

    public void Rewind()
    {
        m_animation.DORewind();
    }
}
