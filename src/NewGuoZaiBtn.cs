/*
 * Drives a skill button that holds up to 3 stored uses and an energy bar that refills them. Start
 * locks the button until the player passes a level threshold; otherwise it restores uses and
 * leftover energy from the user profile. SetProgress turns incoming energy into whole uses plus a
 * remainder, and ResetGZ mirrors the remainder into HeroController.instance.energy and the bar
 * text. State is shared through profiles.guoZaiAmount and gzEnergyleft. Pressing the button
 * toggles TestGameManager between normal and super mode. It checks the remaining uses but does not
 * change them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
public class NewGuoZaiBtn : MonoBehaviour,IPointerDownHandler {
    /// <summary>
    /// Set in Awake, so the last button to wake is the one other code reaches through this field.
    /// </summary>
    public static NewGuoZaiBtn Instance;
    public Font zhFont;
    public ParticleEffectPlayer fullEffect;
    public GameObject panel;
    public Text energyText;
    public Image energyBar;
    public SkeletonGraphic effect;
    public Image icon;
    public Image iconFrame;
    public Image fillMask;
    Material greyMat;
    public AudioClip increase;
    public AudioClip full;
    AudioSource source;
    UserProfiles profiles;
    public Image lockIcon;
    public Sprite iconEnable;
    public Sprite iconDisable;
    public Sprite frameEnable;
    public Sprite frameDisable;
    public GameObject useLeft;
    /// <summary>
    /// Collected in Awake, including inactive children, and shrunk on every press of an unlocked
    /// button.
    /// </summary>
    SkillBtnAnimation[] btnAnimations;

    void Awake()
    {
        Instance = this;
        btnAnimations = transform.GetComponentsInChildren<SkillBtnAnimation>(true);
    }
    void Start () {
        profiles = GameContext.Instance.GetUserProfiles();
        // Captured before Lock or Unlock runs, because CannotUseState puts this material back
        // after UseState has cleared it to null.
        greyMat = icon.material;
        source = GetComponent<AudioSource>();

        // Stays locked while curLevelIndex is at or below the unlock level. For example, with
        // UnlockMagicSkillLevel 5, index 5 is locked and index 6 unlocks.
        if(profiles.curLevelIndex < GameContext.Instance.UnlockMagicSkillLevel + 1)
        {
            Lock();
        } else
        {
            Unlock();
            ResetGZ(profiles.guoZaiAmount, profiles.gzEnergyleft, HeroController.instance.maxEnergy);
            if (CanUse())
                UseState();
            else
                CannotUseState();
        }

    }
    public void CheckBlack()
    {
        if (CanUse())
            UseState();
        else
            CannotUseState();
    }
    bool isLock;
    void Lock()
    {
        useLeft.SetActive(false);
        isLock = true;
        lockIcon.enabled = true;
        icon.sprite = iconDisable;
        iconFrame.sprite = frameDisable;
        CannotUseState();
    }
    void Unlock()
    {
        useLeft.SetActive(true);
        isLock = false;
        lockIcon.enabled = false;
        icon.sprite = iconEnable;
        iconFrame.sprite = frameEnable;
    }
    void Update () {
    }
    void CannotUseState()
    {
        fillMask.fillAmount = 1f;
        icon.material = greyMat;
        effect.enabled = false;
    }

    public void UseState()
    {
        fillMask.fillAmount = 0f;
        icon.material = null;
        effect.enabled = true;
        // Plays "ready_birth" once, then queues the looping "ready" with a delay equal to the
        // birth clip's length, so the loop starts where the birth ends.
        var track = effect.AnimationState.SetAnimation(0, "ready_birth", false);
        effect.AnimationState.AddAnimation(0, "ready", true, track.animation.duration);
    }

    void GetOneMoreEffect()
    {
        fillMask.fillAmount = 0f;
        icon.material = null;
        effect.enabled = true;
        var track = effect.AnimationState.SetAnimation(0, "ready_birth", false);
        effect.AnimationState.AddAnimation(0, "ready", true, track.animation.duration);
        fullEffect.PlayOnce();
    }
    public void SetProgress(int cur,int max)
    {
        if (profiles==null)
        {
            profiles = GameContext.Instance.GetUserProfiles();
        }
        // max must be nonzero. For cur=250 and max=100: progress is 2.5, gainedUses is 2 and
        // energyLeft is 50. ResetGZ below rewrites the bar from the remainder anyway.
        float progress = cur * 1.0f / max;
        energyBar.fillAmount = progress;
        int gainedUses = cur / max;
        int energyLeft = cur % max;
        if(gainedUses > 0)
        {
            AddGZAmount(gainedUses);
            GetOneMoreEffect();
            // prefull lets the "full" clip play only once per stretch of fills. It is cleared
            // again when an "increase" clip starts.
            if (source != null && !prefull)
            {
                source.clip = full;
                source.Play();
                prefull = true;
            }
        } else
        {
            // The increase clip only starts when nothing is playing, so rapid small gains do not
            // restart it.
            if (source != null && !source.isPlaying)
            {
                source.clip = increase;
                source.Play();
                prefull = false;
            }
        }
        profiles.gzEnergyleft = energyLeft;
        // Stores only the remainder. Whole uses have already gone into guoZaiAmount, so energy is
        // never counted twice.
        ResetGZ(profiles.guoZaiAmount,profiles.gzEnergyleft,max);
        if(!CanUse())
            CannotUseState();
    }
    private void ResetGZ(int useLeft,int cur,int max)
    {
        HeroController.instance.energy = cur;       
        // Once the cap of 3 uses is reached, the bar shows MAX and full, whatever energy is left
        // over.
        if(GameContext.Instance.GetUserProfiles().guoZaiAmount==3)
        {
            energyText.text = "MAX";
            energyBar.fillAmount = 1f;
        } else
        {
            energyText.text = cur+" / "+max;
            energyBar.fillAmount = cur * 1.0f / max;
        }
    }
    public void SetFullEnergy()
    {
        energyText.text = "MAX";
        energyBar.fillAmount = 1f;
    }
    bool CanUse()
    {
        return GameContext.Instance.GetUserProfiles().guoZaiAmount > 0;
    }

    private void AddGZAmount(int amount)
    {
        profiles.guoZaiAmount += amount;
        // Uses beyond 3 are dropped. For 2 stored plus 2 gained, the result is 3 and one use is
        // lost.
        if (profiles.guoZaiAmount > 3)
            profiles.guoZaiAmount = 3;
        HeroController.instance.SetGZUseLeftText(profiles.guoZaiAmount);
    }

    public void ReadyState()
    {
        icon.material = null;
        effect.enabled = true;
        effect.AnimationState.SetAnimation(0, "ready_birth", false);
    }
    void ActiveState()
    {
        effect.enabled = true;
        icon.material = null;
        effect.AnimationState.SetAnimation(0, "ready", true);
    }

    bool prefull;
    /// <summary>
    /// The checks run in order: lock, shrink animations, no uses left, shooting in progress. Only
    /// then does the press toggle the mode.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isLock)
        {
            return;
        }

        foreach (var item in btnAnimations)
        {
            item.Shrink();
        }

        if (GameContext.Instance.GetUserProfiles().guoZaiAmount<=0)
        {
            Debug.Log("过载的使用次数已经耗尽");
            SoundManager.instance.PlayClickNotReady();
            return;
        }
        if (BulletsManager.instance.IsShooting)
        {
            SoundManager.instance.PlayClickNotReady();
            return;
        }
        // A press in SuperMode switches back to normal and plays "ready_birth" once without the
        // loop. Otherwise it enters super mode with "ready" looping.
        if (TestGameManager.instance.CurMode is SuperMode)
        {
            ReadyState();
            SoundManager.instance.PlayClickReady();
            TestGameManager.instance.switchToNormalMode();
        }
        else
        {
            ActiveState();
            SoundManager.instance.PlayClickReady();
            TestGameManager.instance.switchToSuperMode();
        }
    }
}
