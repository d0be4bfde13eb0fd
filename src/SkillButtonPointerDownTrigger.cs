/*
 * Drives the in-level skill button. It picks a locked, ready or greyed look from the player's
 * profile, plays its sounds, and on press toggles the game between skill mode and normal mode.
 * Awake caches the icon's starting material, the AudioSource and the child SkillBtnAnimation
 * components. Start then applies the lock rule before it checks the remaining skill charges. Other
 * code keeps the look in step with charge changes through the public state methods, reached
 * through the static Instance. Grey comes from restoring the cached material, and full colour from
 * clearing the material to null.
 */
using GameAnalyticsSDK;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class SkillButtonPointerDownTrigger : MonoBehaviour, IPointerDownHandler
{

    /// <summary>
    /// Set in Awake, so it refers to the last instance that woke.
    /// </summary>
    public static SkillButtonPointerDownTrigger Instance;
    public int skillIndex = 1;

    public GameObject panel;
    public ParticleEffectPlayer fullEffect;
    public int curMp;
    public SkeletonGraphic effect;

    bool isLock;
    public Image icon;
    public Image iconFrame;
    public Image fillMask;
    /// <summary>
    /// The icon's material as set up in the scene; restoring it gives the greyed look, while null
    /// falls back to the default UI material.
    /// </summary>
    Material greyMat;

    AudioSource source;
    public AudioClip gainMp;
    public AudioClip full;
    public AudioClip activeBtn;
    UserProfiles profiles;
    public Image lockIcon;
    public Sprite iconEnable;
    public Sprite iconDisable;
    public Sprite frameEnable;
    public Sprite frameDisable;
    public GameObject useLeft;

    /// <summary>
    /// All three sound methods share one AudioSource, so starting one clip cuts off any clip still
    /// playing.
    /// </summary>
    public void PlayGainMPSound()
    {
        source.clip = gainMp;
        source.Play();
    }
    public void PlayFullSound()
    {
        source.clip = full;
        source.Play();
    }
    public void PlayActiveSound()
    {
        source.clip = activeBtn;
        source.Play();
    }

    SkillBtnAnimation[] btnAnimations;
    private void Awake()
    {
        Instance = this;
        greyMat = icon.material;
        source = GetComponent<AudioSource>();
        // Passing true includes inactive children, so hidden animations still shrink on click.
        btnAnimations = transform.GetComponentsInChildren<SkillBtnAnimation>(true);
    }

    // Use this for initialization
    void Start()
    {
        // The button stays locked while curLevelIndex is below UnlockSpellLevel + 1; with
        // UnlockSpellLevel 3 it is locked for indexes 0 to 3 and unlocks at 4. A locked button
        // returns before the charge check because Lock already greys it.
        profiles = GameContext.Instance.GetUserProfiles();
        //判断技能解锁
        if (profiles.curLevelIndex < (GameContext.Instance.UnlockSpellLevel+1))
        {
            Lock();
            return;
        }
        Unlock();
        //判断技能是否还有充能
        if (CanUse())
        {
            ReadyState();
        }
        else
        {
            CanNotUseState();
        }
    }
    // Update is called once per frame
    void Update()
    {

    }


    void Lock()
    {
        isLock = true;
        lockIcon.enabled = true;
        useLeft.SetActive(false);
        icon.sprite = iconDisable;
        iconFrame.sprite = frameDisable;
        // Lock always ends in the greyed state, whatever the charge count.
        CanNotUseState();
    }
    void Unlock()
    {
        isLock = false;
        lockIcon.enabled = false;
        useLeft.SetActive(true);
        icon.sprite = iconEnable;
        iconFrame.sprite = frameEnable;
    }

    void NormalState()
    {
        effect.enabled = false;
        icon.material = greyMat;
        fillMask.fillAmount = 1;
    }

    public void ReadyState()
    {
        icon.material = null;
        effect.enabled = true;
        // ready_birth plays once, then the looping ready animation is queued with a delay equal to
        // the birth animation's length, so it follows straight on.
        var track = effect.AnimationState.SetAnimation(0, "ready_birth", false);
        effect.AnimationState.AddAnimation(0, "ready", true, track.Animation.Duration);
        // A fill of 0 hides the mask so the icon looks fully charged; CanNotUseState sets it back
        // to 1.
        fillMask.fillAmount = 0f;
    }

    public void GetOneMore()
    {
        icon.material = null;
        effect.enabled = true;
        var track = effect.AnimationState.SetAnimation(0, "ready_birth", false);
        effect.AnimationState.AddAnimation(0, "ready", true, track.Animation.Duration);
        fillMask.fillAmount = 0f;
        // Same look as ReadyState, plus a one-shot particle burst.
        fullEffect.PlayOnce();
    }

    bool CanUse()
    {
        // Charges come from the profile's skillAmount; any value above zero counts as usable.
        return GameContext.Instance.GetUserProfiles().skillAmount > 0;
    }

    public void CanUseState()
    {
        fillMask.fillAmount = 0f;
        icon.material = null;
        effect.enabled = true;
        var track = effect.AnimationState.SetAnimation(0, "ready_birth", false);
        effect.AnimationState.AddAnimation(0, "ready", true, track.Animation.Duration);
    }

    public void CanNotUseState()
    {
        fillMask.fillAmount = 1;
        icon.material = greyMat;
        effect.enabled = false;
    }
    void ActiveState()
    {
        effect.enabled = false;
        icon.material = null;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnClick();
    }

    public void OnClick()
    {
        // A locked button ignores presses entirely, with no shrink animation and no sound.
        if (isLock)
        {
            return;
        }
        foreach (var item in btnAnimations)
        {
            item.Shrink();
        }
        // While bullets are in flight, a press only plays the not-ready sound and the mode stays
        // as it is.
        if (BulletsManager.instance.IsShooting)
        {
            SoundManager.instance.PlayClickNotReady();
        }
        else
        {
            if (GameContext.Instance.GetUserProfiles().skillAmount <= 0)
            {
                SoundManager.instance.PlayClickNotReady();
                return;
            }
            // Pressing toggles the mode: from skill mode it goes back to the ready look and normal
            // mode, otherwise it enters skill mode with this button's skillIndex.
            if (TestGameManager.instance.CurMode is SkillMode)
            {
                ReadyState();
                SoundManager.instance.PlayClickReady();
                TestGameManager.instance.switchToNormalMode();
            }
            else
            {
                ActiveState();
                SoundManager.instance.PlayClickReady();
                TestGameManager.instance.switchToSkillMode(skillIndex);
            }
        }
    }

    internal void UpdateState()
    {
        if (GameContext.Instance.GetUserProfiles().skillAmount > 0)
        {
            //ready
        }
        else
        {
            // With no charges left the button goes grey with a full mask, the same look as
            // CanNotUseState.
            NormalState();
        }
    }

    public void CheckBlack()
    {
        // Re-reads skillAmount, so it can be called after any change to charges to bring the look
        // back in step.
        if (CanUse())
        {
            CanUseState();
        }
        else
        {
            CanNotUseState();
        }
    }
}
