/*
 * Drives the main menu scene's UI. It wires the top, bottom, side and chapter buttons to view
 * switches, keeps the top-bar resource counters in step with the player profile, and opens and
 * closes pop-out panels with a scale tween. Awake publishes the static Instance and creates the
 * audio object that the handlers play through. Start then pushes the base escape entry, picks the
 * first view, registers listeners and starts two once-a-second timers. Escape handling goes
 * through the EscapeKeyCtr singleton: openers push an entry with AddDirections, and ClosePanel,
 * CloseAnime and the map back button call PopOut.
 */
using DG.Tweening;
using System;
using Newtonsoft.Json;
using UnityEngine.Events;
using SolbeLor;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Assertions.Must;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
    [SerializeField, Header("体力，钻石，金币")]
    private TopPanel topPanel;

    [SerializeField]
    internal BottomPanel bottomPanel;

    [SerializeField]
    private SidePanel sidePanel;

    [SerializeField, Header("弹出的Panel")]
    public PopOutPanel popOutPanel;

    [Header("章节面板")]
    [SerializeField]
    internal Chapter chapter;

    [Header("人物角色面板")]
    [SerializeField]
    private Characters charactersPanel;

    [Header("成就面板")]
    [SerializeField]
    private Achievement achievementPanel;

    [Header("商店面板")]
    [SerializeField]
    private Store store;

    private bool aNewDay;
    /// <summary>
    /// Most recent panel shown by OpenPanel. The close methods tween it away and clear it when the
    /// tween ends, unless a newer panel has replaced it by then.
    /// </summary>
    private GameObject currentOpenPanel;

    private event Action ANewDayComingEvent;

    [Header("关闭窗口动画时长")]
    public float closeDuration = 0.3f;
    [Header("关闭窗口动画曲线")]
    public AnimationCurve animationCloseCurve;

    [Header("Hierarchy Instance")]
    public BuyHpPanelCtr buyHpInstance;
    [SerializeField] GameObject UIbg;  //只用在战斗结算、商店、副本关卡界面中

    /// <summary>
    /// Passed by ref to GameTime.IsPassedHours every second from CheckPassed24Hours; no other code
    /// in this class writes it.
    /// </summary>
    internal TimeSpan remainentInfiniteStaminaTime;
    [SerializeField, Header("给点击成就按钮添加事件")]
    public OnClickContent onClickAchievementContent;
    [SerializeField]
    public OnClickContent onClickOtherContentExceptAchievement;
    [SerializeField, Header("给点击商店添加事件")]
    public OnClickContent onClickStore;
    [SerializeField]
    public OnClickContent onClickOtherExceptStore;
    [Serializable] public class OnClickContent : UnityEvent { }

    [SerializeField, Header("点击UI上部钻石按钮")]
    public OnClickTopButton clickTopDiamondButton;
    [SerializeField, Header("点击UI上部金币按钮")]
    public OnClickTopButton clickTopCoinButton;
    [Serializable] public class OnClickTopButton : UnityEvent { }

    [SerializeField, Header("点击礼包商店按钮")]
    public UnityEvent clickPackageCatagory;

    [HideInInspector]
    public static GameUIController Instance;
    public UnityAction openHelpNationTips;

    private bool allowAddDiamondNumber = true;
    private bool allowAddHpNumber = true;
    private bool allowAddCoinNumber = true;
    /// <summary>
    /// Set while the map's back-to-main-menu entry is on the escape-key stack, so the map's back
    /// button pops only an entry that was pushed.
    /// </summary>
    private bool mapEscapeEntryPushed;

    void Awake()
    {
        Instance = this;
        // Created in Awake because every button handler and close method calls
        // AudioManager.Instance, and Start registers those handlers.
        GameObject audioManager = new GameObject("audioManager");
        audioManager.AddComponent<AudioManager>();
        //这里控制用户是否是第一次进入游戏  
        GameContext.playerHasPlayedGame = true;
    }

    void AddListenerForButtons()
    {
        //UI
        topPanel.hp.button.onClick.AddListener(() => {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClicktSrengthStatusBar");
            OpenBuyHpPanel();
        });
        // Order matters here: BackToMainMenu must run before ClickStoreButton. Otherwise the
        // ClickBattleButton call inside BackToMainMenu would switch the view back to the chapter
        // overview after the store was shown.
        topPanel.coin.button.onClick.AddListener(() => {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickGoldBar");
            BackToMainMenu();
            ClickStoreButton();
            clickTopCoinButton.Invoke();
        });
        topPanel.diamond.button.onClick.AddListener(() => {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickDiamondBar");
            BackToMainMenu();
            GotoDiamondStore();
        });
        // Each bottom tab sets UIbg first, then switches the view, then fires the inspector
        // events; only the character tab turns UIbg off.
        bottomPanel.chooseLevel.button.onClick.AddListener(() => {
            SetUIBGActive(true);
            ClickBattleButton();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            onClickOtherContentExceptAchievement.Invoke();
            onClickOtherExceptStore.Invoke();
        });
        bottomPanel.character.button.onClick.AddListener(() => {
            SetUIBGActive(false);
            ClickCharacterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            onClickOtherContentExceptAchievement.Invoke();
            onClickOtherExceptStore.Invoke();
            // The character red point is removed on the first visit. SetCharacterRedPoint is the
            // only code here that adds it, and only when an upgrade is available.
            RedPointPoolManager.Instance.RemoveRedPointFromList("RedPointCharacter");
        });
        bottomPanel.achievement.button.onClick.AddListener(() => {
            SetUIBGActive(true);
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            ClickAchieveBtn();
            onClickAchievementContent.Invoke();
            onClickOtherExceptStore.Invoke();
            RedPointPoolManager.Instance.RemoveRedPointFromList("RedPointAchievement");
        });
        bottomPanel.store.button.onClick.AddListener(() => {
            SetUIBGActive(true);
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            ClickStoreButton();
        });
        // The settings pop-out pushes an escape entry that closes whatever currentOpenPanel holds
        // at the moment the entry runs.
        sidePanel.Setting.onClick.AddListener(() => {
            OpenPanel(popOutPanel.settingPanel.SetPanel);
            SolbeLor.Singleton<EscapeKeyCtr>.Instance.AddDirections(() => ClosePanelForEscapeKey());
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });


        //------------内置-UI-动画-------------
        //Chapter1的UI动画
        chapter.ChapterEnterMapBtn.onClick.AddListener(() => {
            // Chapter buttons store a 0-based ChapterID (first button 0, tenth button 9) and save
            // it as LastPlayingChapter before switching to the map.
            GameInfo.ChapterID = 0;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            // Only the first chapter's button pushes a map escape entry, and only outside a
            // tutorial level. The entry's own action clears mapEscapeEntryPushed, so the map back
            // button will not pop a second time after that entry has run.
            if (!TutorialManager.Instance.HasTutorialThisLevel)
            {
                UnityAction action = null;
                action = delegate
                { BackToMainMenu(); mapEscapeEntryPushed = false; };
                SolbeLor.Singleton<EscapeKeyCtr>.Instance.AddDirections(action);
                mapEscapeEntryPushed = true;
            }
            AudioManager.Instance.Play(AudioManager.ButtonClick);

            // With tutorial progress 0, clicking the first tutorial level button also hides the
            // main-menu tutorial tips, through that button's animation action.
            if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
            {
                var tutorialCtrl = FindObjectOfType<TutorialManager>();
                tutorialCtrl.Chapter1Level1Button()
                    .GetComponent<UIPanelAnimationCtr>()
                    .action.AddListener(() =>
                        tutorialCtrl.TutorialTipsInMainMenu().SetActive(false));
            }
        });
        chapter.ChapterEnterMapBtn2.onClick.AddListener(() => {
            GameInfo.ChapterID = 1;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn3.onClick.AddListener(() => {
            GameInfo.ChapterID = 2;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn4.onClick.AddListener(() => {
            GameInfo.ChapterID = 3;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn5.onClick.AddListener(() => {
            GameInfo.ChapterID = 4;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn6.onClick.AddListener(() => {
            GameInfo.ChapterID = 5;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn7.onClick.AddListener(() => {
            GameInfo.ChapterID = 6;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn8.onClick.AddListener(() => {
            GameInfo.ChapterID = 7;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn9.onClick.AddListener(() => {
            GameInfo.ChapterID = 8;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        chapter.ChapterEnterMapBtn10.onClick.AddListener(() => {
            GameInfo.ChapterID = 9;
            PlayerPrefs.SetInt("LastPlayingChapter", GameInfo.ChapterID);
            ClickChapterBtn();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        });
        // Pops the map's escape entry only when one was pushed, by the first chapter button or by
        // AddDirectionToEscapeKey. A map opened through another chapter button, or during a
        // tutorial, leaves the stack untouched.
        chapter.backToMainUI_btn.onClick.AddListener(() => {
            BackToMainMenu();
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            if (mapEscapeEntryPushed)
                SolbeLor.Singleton<EscapeKeyCtr>.Instance.PopOut();
            mapEscapeEntryPushed = false;
        });
    }

    /// <summary>
    /// Works from any view. It hides a SelectSkillPanel if an active one exists (FindObjectOfType
    /// skips inactive objects by default), shows the chapter overview with the battle tab selected,
    /// restores the bars that ClickChapterBtn hides, and turns UIbg back on.
    /// </summary>
    public void BackToMainMenu()
    {
        if (FindObjectOfType<SelectSkillPanel>())
            FindObjectOfType<SelectSkillPanel>().gameObject.SetActive(false);
        ClickBattleButton();
        HideTopBottomUI(false);
        UIbg.SetActive(true);
    }

    /// <summary>
    /// The pushed escape entry closes whatever currentOpenPanel is when it runs, which right after
    /// this call is the buy-stamina panel.
    /// </summary>
    public void OpenBuyHpPanel()
    {
        OpenPanel(popOutPanel.buyHpPanel.BuyHpPanelObj);
        SolbeLor.Singleton<EscapeKeyCtr>.Instance.AddDirections(
            () => ClosePanelForEscapeKey());
        InitADButton();
    }


    void InitADButton()
    {
        // The true argument lets GetComponentInChildren find an ADButton under inactive children
        // as well.
        ADButton btn = buyHpInstance.GetComponentInChildren<ADButton>(true);
        btn.InitADBtn();
    }


    /// <summary>
    /// The three Goto*Store methods share one path: UIbg on, store view with the store tab
    /// selected, then the event that picks the section. They don't call BackToMainMenu, so the top
    /// and bottom bars keep whatever state they already had.
    /// </summary>
    public void GotoDiamondStore()
    {
        SetUIBGActive(true);
        ClickStoreButton();
        clickTopDiamondButton.Invoke();
    }

    public void GotoPackageStore()
    {
        SetUIBGActive(true);
        ClickStoreButton();
        clickPackageCatagory.Invoke();
    }

    public void GotoCoinStore()
    {
        SetUIBGActive(true);
        ClickStoreButton();
        clickTopCoinButton.Invoke();
    }

    /// <summary>
    /// BackToMainMenu runs first to restore the bars and hide a skill panel. ClickCharacterBtn then
    /// replaces the chapter overview, and UIbg is turned off last because BackToMainMenu has just
    /// turned it on.
    /// </summary>
    public void GotoCharacterStage()
    {
        BackToMainMenu();
        ClickCharacterBtn();
        SetUIBGActive(false);
    }


    /// <summary>
    /// Selects the store tab: its active image goes on and its disable image off, the reverse for
    /// the other three tabs. It then shows the store content and fires
    /// onClickOtherContentExceptAchievement and onClickStore.
    /// </summary>
    void ClickStoreButton()
    {
        bottomPanel.chooseLevel.active.gameObject.SetActive(false);
        bottomPanel.character.active.gameObject.SetActive(false);
        bottomPanel.achievement.active.gameObject.SetActive(false);
        bottomPanel.store.active.gameObject.SetActive(true);

        bottomPanel.chooseLevel.disable.gameObject.SetActive(true);
        bottomPanel.character.disable.gameObject.SetActive(true);
        bottomPanel.achievement.disable.gameObject.SetActive(true);
        bottomPanel.store.disable.gameObject.SetActive(false);
        ClickStoreBtn();
        onClickOtherContentExceptAchievement.Invoke();
        onClickStore.Invoke();
    }


    // Use this for initialization
    void Start()
    {

        // The first escape entry pushed in this scene opens a ConfirmExitWindow prefab. The prefab
        // is parented under CanvasTutorial on tutorial levels and under Canvas otherwise, and
        // moved to the last sibling so it draws over that canvas's other children.
        SolbeLor.Singleton<EscapeKeyCtr>.Instance.
            AddDirections(() => //返回主页面
            {
                if (TutorialManager.Instance.HasTutorialThisLevel)
                {
                    GameObject confirmWindow = Instantiate(
                            Resources.Load("Prefabs/ConfirmExitWindow"),
                            GameObject.Find("CanvasTutorial").transform) as GameObject;
                    confirmWindow.transform.SetAsLastSibling();
                    confirmWindow.GetComponent<ExcitGameCtr>().PopOut(null);
                }
                else
                {
                    GameObject confirmWindow = Instantiate(
                            Resources.Load("Prefabs/ConfirmExitWindow"),
                            GameObject.Find("Canvas").transform) as GameObject;
                    confirmWindow.transform.SetAsLastSibling();
                    confirmWindow.GetComponent<ExcitGameCtr>().PopOut(null);
                }
            });

        //Only one scene and need to be initialized when app play


        Initialize();
        // Listeners are registered after Initialize; the first view is chosen there by calling the
        // switch methods directly, not through button clicks.
        AddListenerForButtons();

        //设置关卡text, 胜利的关卡有几颗星就显示并显示百分比
        chapter.ChapterText.text = GameContext.Instance.GetChapterStars(1) + "/75";
        chapter.ChapterText2.text = GameContext.Instance.GetChapterStars(2) + "/75";
        chapter.ChapterText3.text = GameContext.Instance.GetChapterStars(3) + "/75";
        chapter.ChapterText4.text = GameContext.Instance.GetChapterStars(4) + "/75";
        chapter.ChapterText5.text = GameContext.Instance.GetChapterStars(5) + "/75";
        chapter.ChapterText6.text = GameContext.Instance.GetChapterStars(6) + "/75";
        chapter.ChapterText7.text = GameContext.Instance.GetChapterStars(7) + "/75";
        chapter.ChapterText8.text = GameContext.Instance.GetChapterStars(8) + "/75";
        chapter.ChapterText9.text = GameContext.Instance.GetChapterStars(9) + "/75";
        chapter.ChapterText10.text = GameContext.Instance.GetChapterStars(10) + "/75";

        // InvokeRepeating looks methods up by name, so renaming CountRecoverTime or
        // CheckPassed24Hours stops these timers without a compile error. Both first run one second
        // after Start and then every second.
        InvokeRepeating("CountRecoverTime", 1f, 1f);
        InvokeRepeating("CheckPassed24Hours", 1f, 1f);
        // Set after Initialize, so the counters drawn during this Start follow the flag's earlier
        // value; later RefreshUserInfo calls take the animated branch while it stays true.
        PlayerPurchase.AddProperty = true;

        SetCharacterRedPoint();
    }

    // Update is called once per frame
    void Update()
    {
    }


    void Initialize()
    {

        InitializePanelDisplay();
        InitUserTreasureInfo();
    }

    /// <summary>
    /// Scans every PlayerAttributeContentCtr under CanvasRoot, inactive ones included, and stops at
    /// the first with a new upgrade item. It only ever adds the character red point and never
    /// removes it.
    /// </summary>
    private void SetCharacterRedPoint()
    {
        PlayerAttributeContentCtr[] attributeContentCtrs = CanvasRoot.Instance.GetComponentsInChildren<PlayerAttributeContentCtr>(true);
        bool hasNewUpgradeItem = false;
        foreach (var ctr in attributeContentCtrs)
        {
            if (ctr.HasNewUpgradeItem())
            {
                hasNewUpgradeItem = true;
                break;
            }
        }
        if (hasNewUpgradeItem)
        {
            Transform parent = GameUITool.Find(GameObjectIdentifier.IDName.characterBottom);
            RedPointPoolManager.Instance.AddRedPointInList("RedPointCharacter", parent);
        }
    }

    private void InitializePanelDisplay()
    {
        // Tutorial progress 0 or 1 forces the chapter overview and returns early, so the enterGame
        // map view and the Back2Shop store jumps below are skipped in both cases.
        if (PlayerPrefs.GetInt("Tutorial", 0) == 0 ||
            PlayerPrefs.GetInt("Tutorial", 0) == 1)
        {
            //设置教程指示信息后面会调用
            ClickBattleButton();
            // Places the first chapter button at its parent's origin.
            chapter.ChapterEnterMapBtn.transform.localPosition = Vector3.zero;
            if (PlayerPrefs.GetInt("Tutorial", 0) == 1)
            {
                TutorialManager.Instance.InitBeforeStartTutorial();
            }
            return;
        }
        else if (GameContext.enterGame)
        {
            // Returning with enterGame set: the battle tab is selected, the map is shown with the
            // bars hidden, and the map escape entry is pushed 0.3 seconds later through Invoke by
            // name.
            BackFromGameBottomButtonsState();
            ClickChapterBtn();
            Invoke("AddDirectionToEscapeKey", 0.3f);
            FindObjectOfType<UnlockNewRoleCtr>().OnChooseLevelPage();
        }
        else
        {
            ClickBattleButton();
        }

        // Both flags can be set at once. In that case the coin store runs last, so its section
        // event is the last one fired.
        if (Back2Shop.gotoDiamondShop)
            GotoDiamondStore();
        if (Back2Shop.gotoCoinShop)
            GotoCoinStore();
    }

    /// <summary>
    /// Same guard and action as the first chapter button's escape entry, plus setting
    /// Back2MainPageDirInStack on EscapeKeyCtr to 100.
    /// </summary>
    private void AddDirectionToEscapeKey()
    {
        if (!TutorialManager.Instance.HasTutorialThisLevel)
        {
            SolbeLor.Singleton<EscapeKeyCtr>.Instance.AddDirections(() => //back to mainmenu
            {
                BackToMainMenu();
                mapEscapeEntryPushed = false;
            });
            mapEscapeEntryPushed = true;
            SolbeLor.Singleton<EscapeKeyCtr>.Instance.Back2MainPageDirInStack = 100;
        }
    }

    /// <summary>
    /// 返回主界面按钮状态
    /// </summary>
    private void BackFromGameBottomButtonsState()
    {
        bottomPanel.chooseLevel.active.gameObject.SetActive(true);
        bottomPanel.character.active.gameObject.SetActive(false);
        bottomPanel.achievement.active.gameObject.SetActive(false);
        bottomPanel.store.active.gameObject.SetActive(false);

        bottomPanel.chooseLevel.disable.gameObject.SetActive(false);
        bottomPanel.character.disable.gameObject.SetActive(true);
        bottomPanel.achievement.disable.gameObject.SetActive(true);
        bottomPanel.store.disable.gameObject.SetActive(true);
    }

    /// <summary>
    /// Two display modes for the same four counters. Without AddProperty, each value is clamped to
    /// 0..999999 and written at once: gold 1,250,000 shows "999999" and stamina -3 shows "0". With
    /// it, AccelerateNumber counts from the shown value to the new one. The ready-panel stamina
    /// label mirrors stamina in both modes.
    /// </summary>
    void InitUserTreasureInfo()
    {
        //只有在不增加金币的情况下才直接显示金币数
        if (!PlayerPurchase.AddProperty)
        {
            topPanel.hp.HpNum.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles()
                                                 .stamina, 0,
                                                 999999).ToString();
            topPanel.readyPanleStamina.text = topPanel.hp.HpNum.text;
            topPanel.diamond.DiamondNum.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles()
                                                           .diamond, 0,
                                                           999999).ToString();
            topPanel.coin.CoinNum.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles()
                                                     .gold, 0, 999999).ToString();
        }
        else
        {
            AccelerateNumber(GameContext.Instance.GetUserProfiles().diamond, topPanel.diamond.DiamondNum);
            AccelerateNumber(GameContext.Instance.GetUserProfiles().stamina, topPanel.hp.HpNum);
            AccelerateNumber(GameContext.Instance.GetUserProfiles().stamina, topPanel.readyPanleStamina);
            AccelerateNumber(GameContext.Instance.GetUserProfiles().gold, topPanel.coin.CoinNum);
        }
    }

    public void RefreshStamina()
    {
        // Writes stamina without the 0..999999 clamp used by InitUserTreasureInfo, then copies it
        // into the ready-panel label.
        topPanel.hp.HpNum.text = GameContext.Instance.GetUserProfiles().stamina.ToString();
        topPanel.readyPanleStamina.text = topPanel.hp.HpNum.text;
    }

    public void RefreshUserInfo()
    {
        // Redraws the counters and the red point, then calls ReInit on every attribute controller,
        // inactive ones included, so the character panel shows the new totals.
        InitUserTreasureInfo();
        SetCharacterRedPoint();
        GameUITool.Log("刷新资源");
        //刷新人物面板的属性数据
        PlayerAttributeContentCtr[] contentCtrs = CanvasRoot.Instance.GetComponentsInChildren<PlayerAttributeContentCtr>(true);
        foreach (PlayerAttributeContentCtr ctr in contentCtrs)
        {
            ctr.ReInit();
        }
    }

    /// <summary>
    /// Tweens a local copy of the shown number to num, clamped to 0..999999, over 0.5 seconds and
    /// writes it back on every update. For text "120" and num 200, the label counts up from 120 to
    /// 200. Text holding "/" restarts the count from 0; any other text must parse as an int.
    /// </summary>
    public void AccelerateNumber(int num, Text text)
    {
        if (text.text == null || text.text.Contains("/"))
            text.text = "0";
        int textV = int.Parse(text.text);
        DOTween.To(() => textV, (x) => textV = x,
                  Mathf.Clamp(num, 0, 999999), 0.5f)
          .OnUpdate(() => {
              text.text = textV.ToString();
          }); //计数器
    }

    //弹出的面板
    public void OpenPanel(GameObject panel)
    {
        // Replaces any earlier currentOpenPanel without closing it; the shared background is shown
        // for every pop-out.
        panel.SetActive(true);
        //保留当前弹出的gameobject有两个作用
        //1. 用于收起当前的hide后的gameObject
        //2. 在外部的体力的小加号按钮控制buy体力的gameObject
        popOutPanel.BgPanel.SetActive(true);
        currentOpenPanel = panel;
    }

    /// <summary>
    /// Closes like ClosePanel but doesn't call PopOut. It is the action that the settings and
    /// buy-stamina openers push with AddDirections.
    /// </summary>
    private void ClosePanelForEscapeKey()
    {
        if (currentOpenPanel != null)
        {
            // The panel is deactivated and the field is cleared only when the scale tween
            // completes, unless another panel was opened meanwhile. The background is hidden at
            // once, so for closeDuration seconds the panel is still shrinking with no backdrop.
            GameObject closing = currentOpenPanel;
            currentOpenPanel.transform
                .DOScale(0, closeDuration)
                .SetEase(animationCloseCurve)
                .OnComplete(() =>
                    {
                        closing.SetActive(false);
                        if (currentOpenPanel == closing)
                            currentOpenPanel = null;
                    });
            popOutPanel.BgPanel.SetActive(false);
            AudioManager.Instance.Play(AudioManager.ButtonClick);
        }
    }

    /// <summary>
    /// Same tween and background handling as ClosePanelForEscapeKey, followed by PopOut removing
    /// one escape entry. With no open panel it does nothing at all, including the pop.
    /// </summary>
    public void ClosePanel()
    {
        if (currentOpenPanel != null)
        {
            GameObject closing = currentOpenPanel;
            currentOpenPanel.transform
                .DOScale(0, closeDuration)
                .SetEase(animationCloseCurve)
                .OnComplete(() => 
                    { 
                        closing.SetActive(false);
                        if (currentOpenPanel == closing)
                            currentOpenPanel = null; 
                    });
            popOutPanel.BgPanel.SetActive(false);
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            SolbeLor.Singleton<EscapeKeyCtr>.Instance.PopOut();
        }
    }
    /// <summary>
    /// 不从池中弹出页面使用该方法
    /// </summary>
    /// <param name="target"></param>
    /// <param name="onComplete"></param>
    /// <param name="click">false表示只是关闭</param>
    public void CloseAnime(Transform target, UnityAction onComplete, bool click) 
    {
        // Scales the given transform to zero and runs onComplete when the tween ends.
        // currentOpenPanel and the background are left alone, so deactivating the target is up to
        // onComplete. onComplete is invoked directly, so it must not be null.
        target.DOScale(0, closeDuration)
            .SetEase(animationCloseCurve)
                .OnComplete(() => onComplete.Invoke());
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        if (click) {
            SolbeLor.Singleton<EscapeKeyCtr>.Instance.PopOut();
        }
    }

    public void RefreshBuyStaminaTimes()
    {
        // Forwards to the scene's buy-stamina instance.
        buyHpInstance.RefreshBuyStaminaTimes();
    }

    /// <summary>
    /// 什么都不做暂时
    /// </summary>
    private void ClickFightBtn()
    {

    }

    /// <summary>
    /// The tab methods keep one rule: the selected tab shows its active image and hides its disable
    /// image, and the other three do the reverse. ClickCharacterBtn, ClickAchieveBtn and
    /// ClickBattleButton set both the content panels and the tab images; ClickStoreBtn and
    /// ClickChapterBtn set content only.
    /// </summary>
    private void ClickCharacterBtn()
    {
        chapter.ChapterPanel.SetActive(false);
        chapter.ChapterOverview.SetActive(false);
        chapter.ChooseLevelMap.SetActive(false);
        charactersPanel.CharacterPanel.SetActive(true);
        achievementPanel.AchievementPanel.SetActive(false);
        store.storePanel.SetActive(false);

        //底部 UI按钮的状态
        bottomPanel.chooseLevel.active.gameObject.SetActive(false);
        bottomPanel.character.active.gameObject.SetActive(true);
        bottomPanel.achievement.active.gameObject.SetActive(false);
        bottomPanel.store.active.gameObject.SetActive(false);

        bottomPanel.chooseLevel.disable.gameObject.SetActive(true);
        bottomPanel.character.disable.gameObject.SetActive(false);
        bottomPanel.achievement.disable.gameObject.SetActive(true);
        bottomPanel.store.disable.gameObject.SetActive(true);
    }

    private void ClickAchieveBtn()
    {
        chapter.ChapterPanel.SetActive(false);
        chapter.ChapterOverview.SetActive(false);
        chapter.ChooseLevelMap.SetActive(false);
        charactersPanel.CharacterPanel.SetActive(false);
        store.storePanel.SetActive(false);
        achievementPanel.AchievementPanel.SetActive(true);

        //底部 UI按钮的状态
        bottomPanel.chooseLevel.active.gameObject.SetActive(false);
        bottomPanel.character.active.gameObject.SetActive(false);
        bottomPanel.achievement.active.gameObject.SetActive(true);
        bottomPanel.store.active.gameObject.SetActive(false);

        bottomPanel.chooseLevel.disable.gameObject.SetActive(true);
        bottomPanel.character.disable.gameObject.SetActive(true);
        bottomPanel.achievement.disable.gameObject.SetActive(false);
        bottomPanel.store.disable.gameObject.SetActive(true);
    }

    private void ClickStoreBtn()
    {
        chapter.ChapterPanel.SetActive(false);
        chapter.ChapterOverview.SetActive(false);
        chapter.ChooseLevelMap.SetActive(false);
        charactersPanel.CharacterPanel.SetActive(false);
        achievementPanel.AchievementPanel.SetActive(false);
        store.storePanel.SetActive(true);
    }

    /// <summary>
    /// Shows the level map inside the chapter panel and hides the top and bottom bars;
    /// BackToMainMenu turns the bars back on.
    /// </summary>
    private void ClickChapterBtn()
    {
        chapter.ChapterOverview.SetActive(false);
        chapter.ChooseLevelMap.SetActive(true);
        chapter.ChapterPanel.SetActive(true);
        charactersPanel.CharacterPanel.SetActive(false);
        achievementPanel.AchievementPanel.SetActive(false);
        store.storePanel.SetActive(false);
        HideTopBottomUI(true);

    }
    private void ClickBattleButton()
    {
        chapter.ChapterPanel.SetActive(true);
        chapter.ChapterOverview.SetActive(true);
        chapter.ChooseLevelMap.SetActive(false);
        charactersPanel.CharacterPanel.SetActive(false);
        achievementPanel.AchievementPanel.SetActive(false);
        store.storePanel.SetActive(false);
        bottomPanel.chooseLevel.active.gameObject.SetActive(true);
        bottomPanel.character.active.gameObject.SetActive(false);
        bottomPanel.achievement.active.gameObject.SetActive(false);
        bottomPanel.store.active.gameObject.SetActive(false);

        bottomPanel.chooseLevel.disable.gameObject.SetActive(false);
        bottomPanel.character.disable.gameObject.SetActive(true);
        bottomPanel.achievement.disable.gameObject.SetActive(true);
        bottomPanel.store.disable.gameObject.SetActive(true);
    }

    /// <summary>
    /// Passing true turns both bars off, because the argument is inverted before SetActive.
    /// </summary>
    private void HideTopBottomUI(bool hide)
    {
        topPanel.TopPanelGameobject.SetActive(!hide);
        bottomPanel.BottomPanelGameobject.SetActive(!hide);
    }

    /// <summary>
    /// 补充恢复体力
    /// </summary>
    public string CountRecoverTime()
    {
        // Called every second by InvokeRepeating, which discards the returned string; the stamina
        // recovery itself happens in GameContext.UpdateStaminaRecover.
        return GameContext.Instance.UpdateStaminaRecover();
    }

    public void CheckPassed24Hours()
    {
        // The profile's startDatetime and remainentInfiniteStaminaTime are passed by ref, so
        // IsPassedHours may update them. Once 24 hours are reported, the profile is reset
        // (isInfinitePower 0, Stamina 10, a new start time from DateTime.Now as text) and saved at
        // once, and the ADCoinWatchTimes preference is set to 4.
        if (GameTime.IsPassedHours(DateTime.Now, ref GameContext.Instance.GetUserProfiles().startDatetime, 24, ref remainentInfiniteStaminaTime))
        {
            GameContext.Instance.GetUserProfiles().isInfinitePower = 0;
            GameContext.Instance.GetUserProfiles().Stamina = 10;
            GameContext.Instance.GetUserProfiles().startDatetime = DateTime.Now.ToString();
            GameContext.Instance.SaveAll();
            string debugMsg = "<color=purple>" + string.Format("has passed 24 hours") + "</color>";
            Debug.Log(debugMsg);
            PlayerPrefs.SetInt("ADCoinWatchTimes", 4);
        }
    }

    private void SetUIBGActive(bool active)
    {
        UIbg.SetActive(active);
    }

    /// <summary>
    /// Switches to the character view through GotoCharacterStage before calling
    /// RolesManager.Jump2Role(1); Jump2LightningRole below passes 2.
    /// </summary>
    internal void Jump2FireRole()
    {
        GotoCharacterStage();
        SolbeLor.Singleton<RolesManager>.Instance.Jump2Role(1);

    }

    internal void Jump2LightningRole()
    {
        GotoCharacterStage();
        SolbeLor.Singleton<RolesManager>.Instance.Jump2Role(2);
    }
}
