/*
 * Drives one skill button, for either the Overload or the Spell skill. Lock state comes from
 * comparing the player's current level index with that skill's unlock level in GameContext. Start
 * uses it to pick the frame and icon sprites and to show a red dot the first time the skill is
 * seen unlocked, recorded in PlayerPrefs. Clicking an unlocked skill opens its description window
 * and pushes a close onto the escape stack. Clicking a locked one plays the child
 * DOTweenAnimation, a sound and a tip chosen by skill type.
 */
using DG.Tweening;
using SolbeLor;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPositiveSkillCtr : MonoBehaviour
{
    #region member variable
    public enum SkillType
    {
        Overload,
        Spell
    }
    public SkillType m_SkillType;

    public Image frame;
    public Image item;
    public Button skillButton;
    /// <summary>
    /// Index 0 is the locked sprite and index 1 the unlocked one, so each array needs at least two
    /// entries.
    /// </summary>
    public Sprite[] frames;
    public Sprite[] items;
    public GameObject upGradeSkillWindow;
    public GameObject lockImage;
    public GameObject redPoint;
    public Text desc;

    [Header("关闭窗口动画曲线")]
    public AnimationCurve animationCloseCurve;
    [Header("关闭窗口动画时长")]
    public float closeDuration = 0.3f;
    #endregion

    private void Start()
    {
        InitFrameAndItem();
        skillButton.onClick.AddListener(() => {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            if (!IsLock)
            {
                SetActiveSkillDescWindow(true);
                // The escape-stack close hides the window at once, while CloseSkillDescWindow
                // animates it and pops the stack itself.
                Singleton<EscapeKeyCtr>.Instance.AddDirections(() => {
                    SetActiveSkillDescWindow(false);
                });
            }
            else
            {
                GetComponentInChildren<DOTweenAnimation>().DOPlay();
                AudioManager.Instance.Play(25);
                switch (m_SkillType)
                {
                    case SkillType.Overload:
                        {
                            GamePopOutTips.Instance.CreatTip(3);
                        }
                        break;
                    case SkillType.Spell:
                        {
                            GamePopOutTips.Instance.CreatTip(2);
                        }
                        break;
                }
            }
        });
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Locked while curLevelIndex is at or below the unlock level: with an unlock level of 5, index
    /// 5 is locked and 6 is unlocked.
    /// </summary>
    public bool IsLock
    {
        get
        {
            switch (m_SkillType)
            {
                case SkillType.Overload:
                    return GameContext.Instance.GetUserProfiles().curLevelIndex > GameContext.Instance.UnlockMagicSkillLevel ? false : true;
                case SkillType.Spell:
                    return GameContext.Instance.GetUserProfiles().curLevelIndex > GameContext.Instance.UnlockSpellLevel ? false : true;
            }
            return false;
        }
        
    }

    /// <summary>
    /// True only when the skill is unlocked and its PlayerPrefs flag is still 0, which is also what
    /// GetInt returns for a missing key.
    /// </summary>
    public bool UnlockThisNewSkill
    {
        get
        {
            switch (m_SkillType)
            {
                case SkillType.Overload:
                    {
                        if (GameContext.Instance.GetUserProfiles().curLevelIndex > GameContext.Instance.UnlockMagicSkillLevel && PlayerPrefs.GetInt("RedPointOverloadHasShowed") == 0 )
                            return true;
                        return false;
                    }
                case SkillType.Spell:
                    {
                        if (GameContext.Instance.GetUserProfiles().curLevelIndex > GameContext.Instance.UnlockSpellLevel && PlayerPrefs.GetInt("RedPointSpellHasShowed") == 0)
                            return true;
                        return false;
                    }
            }
            return false;
        }
    }

    private void InitFrameAndItem()
    {
        // The lock check sets the sprites; the new-skill check then sets the red dot.
        SetButtonState(IsLock);
        SetFrameAndItemAppearance(UnlockThisNewSkill);
    }

    /// <summary>
    /// this for ctr btn refresh UpgradeCanvas when recive onRefreshData event.
    /// </summary>
    public void RefreshCanUpgradeRedDot()
    {
        SetFrameAndItemAppearance(UnlockThisNewSkill);
    }

    private void SetButtonState(bool isLock)
    {
        frame.sprite = isLock ? frames[0] : frames[1];
        item.sprite = isLock ? items[0] : items[1];
        lockImage.SetActive(isLock);
        // The description text shows only while the skill is locked.
        desc.gameObject.SetActive(isLock);
    }

    private void SetFrameAndItemAppearance(bool unlocknewskill)
    {
        // The flag is saved as soon as the dot is shown, so the next check returns false and the
        // next RefreshCanUpgradeRedDot hides the dot.
        redPoint.SetActive(unlocknewskill);
        if (unlocknewskill)
        {
            switch (m_SkillType)
            {
                case SkillType.Overload:
                    {
                        PlayerPrefs.SetInt("RedPointOverloadHasShowed", 1);
                    }
                    break;
                case SkillType.Spell:
                    {
                        PlayerPrefs.SetInt("RedPointSpellHasShowed", 1);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// click the skill panel will active the skill description window;
    /// </summary>
    /// <param name="active"> false</param>
    public void SetActiveSkillDescWindow(bool active)
    {
        upGradeSkillWindow.SetActive(active);
    }

    public void CloseSkillDescWindow()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        // Shrinks the window's first child to 0 along animationCloseCurve over closeDuration and
        // deactivates the window when done; the escape stack is popped at once, not after the
        // tween.
        Transform content = upGradeSkillWindow.transform.GetChild(0).transform;

        content.DOScale(0, closeDuration)
            .SetEase(animationCloseCurve)
            .OnComplete(() => {
                upGradeSkillWindow.SetActive(false);
            });
        Singleton<EscapeKeyCtr>.Instance.PopOut();
    }
}
