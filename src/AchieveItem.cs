/*
 * Drives one row of the achievement list: it looks up the achievement entry for its type, shows
 * progress, rewards and the matching button, and derives m_State from that entry. Setup runs once,
 * from Start or from OnDisable if that fires first, and registers the row with the
 * AchievementsSort found on this object or a parent, which orders rows through CompareTo. The
 * claim button runs the entry's completion callback and then shows the reward panel. A full-screen
 * click on that panel rebuilds the row through init and drops the achievement red point once no
 * row can still be claimed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchieveItem : ITextFormatter, IComparable<AchieveItem>
{


    #region Fields
    /// <summary>
    /// Its contentSpritesPrefabs array is indexed by GetIndex(m_type), so it needs a prefab at
    /// every index GetIndex returns.
    /// </summary>
    [SerializeField] private SpriteSources spriteSources;

    [Header("--------点击领取，奖品飞向顶部--------")]
    public GameObject DiamondPrefab;
    public GameObject coinPrefab;

    public Transform diamondTransform;
    public Transform coinTransform;

    [Space]
    public Image tableCloth;

    public Image imaScaleFill;
    public GameObject tick;

    [Space(25)]
    public GameObject btNotGet;

    public GameObject btGet;
    public GameObject btFinish;
    public GameObject awards;

    [Space(25)]
    public Text Scale;

    [Space(25)]
    public Text texCoin;

    public Text texDiamond;

    public Text texOther;
    public Text titleDecription;

    public Text currentLevel;

    [Space]
    public Button GetRewardBtn;


    /// <summary>
    /// Entry matching m_type from the last init; GetAchieveListContents builds fresh objects on
    /// every call, so each init replaces it, together with the completion callback the claim button
    /// invokes.
    /// </summary>
    private AchieveListItem itlistItem;
    public Transform framePos;
    /// <summary>The content prefab the last init put under framePos.</summary>
    private GameObject content;

    private PlayerGetAssetDisplay panelContentCtr;

    /// <summary>
    /// Rebuilt only in init's unfinished branch and holds just the nonzero rewards of the tier
    /// being claimed; the reward panel reads it when the claim button is pressed.
    /// </summary>
    private AwardsForPlayer awardPanle;

    private AchievementsSort achievementsSort;

    public AchievementEnum m_type;

    /// <summary>
    /// Set by SetItemState on every init and compared by CompareTo, so the list order depends on
    /// the value it holds at sort time.
    /// </summary>
    public AchieveState m_State = AchieveState.Null;

    #endregion

    #region Public API
    private void Awake()
    {
        // init writes this flag once the UnlockSpell entry is also all complete; with the flag
        // set, a row configured as UnlockGZ starts as UnlockSpell and init looks up that entry
        // directly.
        if (PlayerPrefs.GetInt("ConvertToUnlockSpell") ==1 &&m_type == AchievementEnum.UnlockGZ)
        {
            m_type = AchievementEnum.UnlockSpell;
        }
        // Cached for registration in Start or OnDisable; the static red-point check below uses the
        // singleton instance instead.
        achievementsSort = GetComponentInParent<AchievementsSort>();

        // The callback increments the saved counter and pays out before the panel opens, so the
        // panel only displays awardPanle as built by the last init, not the next tier's rewards.
        GetRewardBtn.onClick.AddListener(
            () =>
            {
                itlistItem.OnCompleteCurrentAcheve();
                AudioManager.Instance.Play(3);

                panelContentCtr
                .SetActive()
                .SetAwardsContent(awardPanle)
                .SetContentsImageInfo()
                .FullScreenClick.AddListener(() =>
                {
                    // Re-running init moves the row to the next tier's entry, because the counter
                    // was just incremented.
                    RefreshInfo();
                    GameUIController.Instance.RefreshUserInfo();
                    RefreshAchievementRedPoint();
                });
            });

        // Pressing the unavailable button only gives feedback (sound, shake, tip); no achievement
        // state changes.
        btNotGet.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                AudioManager.Instance.Play(AudioManager.ButtonClosed);
                DoShake doShake = GetComponentInChildren<DoShake>();
                doShake.ShakeSelf();
                GamePopOutTips.Instance.CreatTip(9);
            });
    }

    /// <summary>
    /// Only removes the red point; SetItemState adds it again whenever an init finds a claimable
    /// entry. It checks every registered row, so claiming one of two claimable rows leaves the
    /// point in place.
    /// </summary>
    private static void RefreshAchievementRedPoint()
    {
        var achievementSort = SolbeLor.Singleton<AchievementsSort>.Instance;
        if (!achievementSort.HasNewAchievement2Get())
        {
            RedPointPoolManager.Instance.RemoveRedPointFromList("RedPointAchievement");
        }
    }

    /// <summary>
    /// Makes Start and OnDisable share a single first-time setup, whichever of them runs first.
    /// </summary>
    bool hasInitialized = false;
    void Start()
    {
        if (!hasInitialized)
        {
            panelContentCtr = FindObjectOfType<PlayerGetAssetDisplay>();
            panelContentCtr.SetTextDisplay(1);
            init();
            AddThisToAchievementSort();
            SetThisItemAsInitialized();
        }

    }

    private void AddThisToAchievementSort()
    {
        achievementsSort.AddToList(this);
    }

    /// <summary>
    /// Public entry point for outside refreshes; it does the same work as the full-screen click
    /// after a claim, minus the user-info and red-point updates.
    /// </summary>
    public void RefreshAchieveItem()
    {
        RefreshInfo();
    }

    private void RefreshInfo()
    {
        init();
        Debug.Log("<color=green>更新成就！！！</color>");
        if (m_type == AchievementEnum.UnlockSpell)
        {
            // Only UnlockSpell rows switch their text block; the selector shows obj1 for UnlockGZ
            // and obj2 otherwise.
            GetComponentInChildren<AchievementTextSelector>().RefreshText();
        }

        // Re-initialises the localized texts after init has rewritten labels and swapped the
        // content prefab.
        StaticTextLanguageSelector[] textLanguageSelectors = transform.GetComponentsInChildren<StaticTextLanguageSelector>();
        foreach (StaticTextLanguageSelector textLanguageSelector in textLanguageSelectors)
        {
            textLanguageSelector.Init();
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Rebuilds the whole row from a fresh entry list: it picks the entry, replaces the content
    /// prefab, fills either the finished or the in-progress layout, and finally sets m_State.
    /// </summary>
    void init()
    {
        var list = GameContext.Instance.achievementMgr.GetAchieveListContents();

        // Requires the list to contain an entry whose achieveType equals m_type; every later step
        // reads itlistItem.
        itlistItem = list.Find(x => x.achieveType.Equals(m_type));

        // Once the GZ chain is all complete, this row switches to UnlockSpell for the rest of its
        // life and shows that entry instead.
        if (itlistItem.isAllComplete && m_type == AchievementEnum.UnlockGZ)
        {
            m_type = AchievementEnum.UnlockSpell;
            itlistItem = GameContext.Instance.achievementMgr.GetAchieveListContents().Find(x => x.achieveType.Equals(m_type));
        }
        else if (itlistItem.isAllComplete && m_type == AchievementEnum.UnlockSpell)
        {
            Debug.Log("<color=green>当前升级技能为魔咒，itlistItem==null</color>");
            // Because Awake reads this flag, later sessions start the row as UnlockSpell without
            // first looking up the GZ entry.
            PlayerPrefs.SetInt("ConvertToUnlockSpell", 1);
            itlistItem = GameContext.Instance.achievementMgr.GetAchieveListContents().Find(x => x.achieveType.Equals(m_type));
        }


        //将框初始化
        tick.SetActive(false);

        // 将具体实例化开辟的内容物品改为预制体通过配置获得

        if (content != null)
        {
            // Destroy takes effect at the end of the frame, so the old child is still under
            // framePos while the new one is created.
            Destroy(content);
        }
        content = Instantiate(spriteSources.contentSpritesPrefabs[GetIndex(m_type)], framePos);

        // Each init replaces the content prefab under framePos with a new one.
        var content_framePos=content.GetComponent<FramePos>();
        // Hidden by default and turned on only in the finished branch.
        content_framePos.shining.SetActive(false);

        // Finished means the category's last tier has been claimed; the entry then carries a null
        // reward, which is why this branch hides the award texts and never reads reward.
        if (Finished(itlistItem))
        {
            btNotGet.SetActive(false);
            btGet.SetActive(false);
            btFinish.SetActive(true);
            texCoin.transform.parent.gameObject.SetActive(false);

            Scale.gameObject.SetActive(false);
            imaScaleFill.fillAmount = 1;
            if (LanguageIDRecord.LanguageID == 1)
                titleDecription.text = "已完成";
            else
                titleDecription.text = "Finished";
            tick.SetActive(true);

            content_framePos.shining.SetActive(true);
            awards.SetActive(false);

            if (m_type == AchievementEnum.UnlockSpell)
            {
                // UnlockSpell rows show level 2 in both branches; the other rows show level + 1.
                CurrentLevelText= "2";
            }
            else
            {
                // Here level equals the saved counter, so a category with 5 tiers whose counter
                // reached 4 shows 5.
                CurrentLevelText = (itlistItem.level + 1).ToString();
            }
        }
        else
        {
            // isComplete means the progress has reached the next tier's demand, which enables the
            // claim button instead of the unavailable one.
            SetAwardBtnState(itlistItem.isComplete);

            // The clamp writes back into the entry, so progress of 150 against a demand of 100
            // shows "100/100" and a full bar.
            itlistItem.currentValue = Mathf.Clamp(itlistItem.currentValue, 0, itlistItem.demandValue);
            Scale.text = itlistItem.currentValue.ToString() + "/" + itlistItem.demandValue.ToString();
            // The float cast avoids integer division: 3 of 10 fills 0.3 of the bar instead of 0.
            imaScaleFill.fillAmount = (float)itlistItem.currentValue / itlistItem.demandValue;
            
            // Here level is counter + 1, so a counter of 0 shows level 2, the same number shown
            // for the UnlockSpell override below.
            CurrentLevelText = (itlistItem.level + 1).ToString();
            if (m_type == AchievementEnum.UnlockSpell)
            {
                CurrentLevelText = "2";
            }
            // Each reward text is set first, then its parent is hidden when the text reads "0", so
            // only the kinds of reward actually granted stay visible.
            texCoin.text = itlistItem.reward.goldReward.ToString();
            ControlContentElements(texCoin);
            texDiamond.text = itlistItem.reward.diamondReward.ToString();
            ControlContentElements(texDiamond);
            texOther.text = itlistItem.reward.magicStoneReward.ToString();
            ControlContentElements(texOther);

            // A new dictionary on every init keeps the keyed Add calls from hitting duplicate keys
            // on later refreshes.
            awardPanle = new AwardsForPlayer();
            if (itlistItem.reward.goldReward != 0)
            {
                awardPanle.contentInfoDic.Add(AwardsForPlayer.AwardItem.coin, itlistItem.reward.goldReward);
            }
            if (itlistItem.reward.diamondReward != 0)
            {
                awardPanle.contentInfoDic.Add(AwardsForPlayer.AwardItem.diamond, itlistItem.reward.diamondReward);
            }
            if (itlistItem.reward.magicStoneReward != 0)
            {
                awardPanle.contentInfoDic.Add(AwardsForPlayer.AwardItem.greenStone, itlistItem.reward.magicStoneReward);
            }

        }
        // Runs after both branches, so m_State and the red point follow each rebuild.
        SetItemState();
    }

    private string CurrentLevelText { 
        get 
        {
            return currentLevel.text;
        }
        set 
        {
            currentLevel.text = value;
        }
    }
    /// <summary>
    /// The branches are checked in this order: claimable gives CanGet and adds the red point;
    /// otherwise all complete gives Finish; otherwise nonzero progress gives OnGoing, and zero
    /// progress gives NotStart. All-complete entries have isComplete false, so they reach the
    /// Finish branch.
    /// </summary>
    void SetItemState()
    {
        if (itlistItem.isComplete)
        {
            if(m_State== AchieveState.OnGoing)
            {
                //动画效果
            }
            m_State = AchieveState.CanGet;
            var target = GameUITool.Find(GameObjectIdentifier.IDName.achievment);
            RedPointPoolManager.Instance.AddRedPointInList("RedPointAchievement",target);
        }
        else
        {
            if (!itlistItem.isAllComplete)
            {
                if (itlistItem.currentValue != 0)
                {
                    m_State = AchieveState.OnGoing;
                }
                else
                {
                    m_State = AchieveState.NotStart;
                }
            }
            else
            {
                m_State = AchieveState.Finish;
            }
        }
    }

  


    /// <summary>
    /// Compares the text, not the number, so only an exact "0" hides the parent; any other value,
    /// negative ones included, stays visible.
    /// </summary>
    void ControlContentElements(Text text)
    {
        if(text.text=="0")
        {
            text.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            text.transform.parent.gameObject.SetActive(true);
        }
       
    }

    /// <summary>
    /// Same result as reading isAllComplete directly.
    /// </summary>
    bool Finished(AchieveListItem itlistItem)
    {
        if (itlistItem.isAllComplete)
        {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Turns on exactly one of the three buttons for each named state; a value outside the three
    /// cases leaves the buttons unchanged.
    /// </summary>
    private void SetAwardBtnState(BtnState btnState)
    {
        switch (btnState)
        {
            case BtnState.notCollect:
                btNotGet.SetActive(true);
                btGet.SetActive(false);
                btFinish.SetActive(false);
                break;
            case BtnState.Collect:
                btNotGet.SetActive(false);
                btGet.SetActive(true);
                btFinish.SetActive(false);
                break;
            case BtnState.Finish:
                btNotGet.SetActive(false);
                btGet.SetActive(false);
                btFinish.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The overload init uses; it never shows the finished button, because init handles that case
    /// in its finished branch.
    /// </summary>
    private void SetAwardBtnState(bool isComplete)
    {
        if (isComplete)
        {
            btNotGet.SetActive(false);
            btGet.SetActive(true);
            btFinish.SetActive(false);
        }
        else
        {
            btNotGet.SetActive(true);
            btGet.SetActive(false);
            btFinish.SetActive(false);
        }
    }

    /// <summary>
    /// Orders rows ascending by AchieveState's underlying value; equal states compare as 0, and
    /// because List.Sort is not stable, rows in the same state may swap places between sorts.
    /// </summary>
    public int CompareTo(AchieveItem other)
    {
        if(this.m_State> other.m_State)
        {
            return 1;
        }
        else if(this.m_State< other.m_State)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    private enum BtnState
    {
        notCollect = 0,
        Collect = 1,
        Finish = 2
    }

    /// <summary>
    /// Supplies the current entry's demand value to the text formatter, so it needs init to have
    /// set itlistItem first.
    /// </summary>
    public override object GetParameterAtStart()
    {
        return itlistItem.demandValue;
    }

    /// <summary>
    /// UnlockGZ, UnlockSpell and none all share prefab index 3; any type not listed returns -1,
    /// which is not a valid array index for the prefab lookup.
    /// </summary>
    private int GetIndex(AchievementEnum type)
    {
        switch (type)
        {
            case AchievementEnum.FinishLevel:
                return 0;
            case AchievementEnum.PerfectFinishLevel:
                return 1;
            case AchievementEnum.Combo:
                return 2;
            case AchievementEnum.UnlockGZ:
                return 3;
            case AchievementEnum.UnlockSpell:
                return 3;
            case AchievementEnum.Upgrade:
                return 4;
            case AchievementEnum.EarnGold:
                return 5;
            case AchievementEnum.killEnemy:
                return 6;
            case AchievementEnum.ownChar:
                return 7;
            case AchievementEnum.none:
                return 3;
            default:
                return -1;
        }
    }

    private void SetThisItemAsInitialized()
    {
        hasInitialized = true;
    }

    /// <summary>
    /// Covers a row that gets disabled before its Start has run, so it is still set up and
    /// registered for sorting.
    /// </summary>
    private void OnDisable()
    {
        if (!hasInitialized)
        {
            panelContentCtr = FindObjectOfType<PlayerGetAssetDisplay>();
            init();
            AddThisToAchievementSort();
            SetThisItemAsInitialized();
        }
    }

    /// <summary>
    /// Runs on every enable, including the first one, which comes before Start; this resets the
    /// shared display's text mode each time the row appears.
    /// </summary>
    private void OnEnable()
    {
        FindObjectOfType<PlayerGetAssetDisplay>().SetTextDisplay(1);
    }
}
