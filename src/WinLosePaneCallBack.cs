/*
 * Runs the end-of-level result panel for both the win and the loss flow. Open turns off in-game
 * input, then takes one of two paths. One path plays a timed win sequence that shows the panel,
 * refunds the level's stamina, shows stars and awards, and credits the reward. The other path
 * spawns a resurrection prefab after a delay. Top-bar stamina, diamond and gold texts come from
 * the user profile, clamped for display, and they are tweened again before leaving. On the win
 * panel, leaving is deferred through the AllFlyingAssetFinished callback, and hasClickExit blocks
 * repeated exit or restart clicks.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using com.adjust.sdk;
using DG.Tweening;
using GameAnalyticsSDK;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WinLosePaneCallBack : MonoBehaviour
{
    /// <summary>
    /// Upper display bound for the top-bar values: gold of 1250000 is shown as 999999, and negative
    /// values are shown as 0.
    /// </summary>
    private const int MaxValue = 999999;

    /// <summary>
    /// The instance.
    /// </summary>
    public static WinLosePaneCallBack Instance;

    /// <summary>
    /// 1-赢/2-输
    /// </summary>
    public int PanelID;

    [SerializeField]
    private AwardDetail detail;
    /// <summary>
    /// The open sound.
    /// </summary>
    [Space(30)]
    public AudioClip openSound;
    /// <summary>
    /// The object stars.
    /// </summary>
    public Transform objStars;
    /// <summary>
    /// 头上的体力或其他货币
    /// </summary>
    private Button addHpBtn;
    private Button addDiamondBtn;
    private Button addCoinBtn;
    private Transform Hp;
    private Text staminaTextTop;
    private Transform top_Diamond;
    private Text top_DiamondText;
    private Transform top_Coin;
    private Text top_CoinText;
    /// <summary>
    /// Index 1 is the fly target for ad coins in FlyingADCoin, so the array needs at least two
    /// entries.
    /// </summary>
    public Transform[] TopAssetBar;
    /// <summary>
    /// The buy hp.
    /// </summary>
    public GameObject buyHpPanel;
    /// <summary>
    /// The panel.
    /// </summary>
    public GameObject bgPanel;
    /// <summary>
    /// 体力UI的预制体
    /// </summary>
    public GameObject staminaPrefab;
    /// <summary>
    /// The stamina prefab move to next.
    /// </summary>
    public Transform staminaPrefabMoveToNext;
    public Transform staminaPrefabMoveToReplay;
    /// <summary>
    /// 重试按钮的体力消耗文本
    /// </summary>
    public Text ReplayNeed;
    /// <summary>
    /// 体力消耗文本
    /// </summary>
    public Text NextNeed;
    /// <summary>
    /// The stamina need.
    /// </summary>
    private int staminaNeed;
    /// <summary>
    /// The has clicked play game button.
    /// </summary>
    private bool hasClickedPlayGameButton;
    [Header("体力到位特效")]
    /// <summary>
    /// 下一关按钮处的体力到位特效
    /// </summary>
    public SkeletonGraphic effectNext;
    /// <summary>
    /// 重新挑战按钮处的体力到位特效
    /// </summary>
    public SkeletonGraphic effectReplay;

    /// <summary>
    /// The content elements.
    /// </summary>
    public GameObject[] contentElements;
    /// <summary>
    /// 重试按钮
    /// </summary>
    public GameObject replayBtn;
    /// <summary>
    /// 下一步按钮
    /// </summary>
    public GameObject confirmBtn;
    [SerializeField]
    WinInterfaceGoldBtn goldRwdBtn;

    /// <summary>
    /// Star count written by result.GetStar in OpenWinUI. PopOutButtons uses it to choose which
    /// buttons appear.
    /// </summary>
    private int star;
    public GameObject TutorialBlack, thumb;
    /// <summary>
    /// Holds the tutorial overlay's real colour, saved in Start before the overlay is made
    /// transparent and restored in WinPanelOutSomeObjects.
    /// </summary>
    Color blackPanelColor;
    /// <summary>
    /// One-shot continuation set by Exit or OnRestartClick on the win panel. RefreshTopAssetBar
    /// invokes it, then clears it, when the diamond count-up completes.
    /// </summary>
    UnityAction AllFlyingAssetFinished;
    public GameObject ADCoin;

    WinSpineAnimation winSpineAnimation;

    /// <summary>
    /// Once true, further Exit and OnRestartClick calls do nothing except play the click sound.
    /// </summary>
    bool hasClickExit = false;
    private bool hasCalledBuyHp;
    /// <summary>
    /// Reward already credited in OpenWinUI. ADRewardFullStar subtracts it so that only the extra
    /// amount is granted.
    /// </summary>
    private AchievementReward lastAward;

    /// <summary>
    /// Adds an inspector context-menu entry on this field that calls FlyingADCoin in the editor.
    /// </summary>
    [ContextMenuItem("看广告得金币", "FlyingADCoin")]
    public string watchADGetCoin;

    // Use this for initialization
    void Awake()
    {
	    // Children are looked up by name. If "Hp", "diamond" or "coin" or their inner objects are
	    // missing, the following Find or GetComponent calls throw.
	    Instance = this;
	    Hp = transform.Find("Hp");
	    top_Diamond = transform.Find("diamond");
	    top_Coin = transform.Find("coin");
	    staminaTextTop = Hp.Find("staminaText").GetComponent<Text>();
	    staminaTextTop.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().stamina, 0, MaxValue).ToString();
	    top_DiamondText = top_Diamond.Find("diamondText").GetComponent<Text>();
	    top_DiamondText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().diamond, 0, MaxValue).ToString();
	    top_CoinText = top_Coin.Find("coinText").GetComponent<Text>();
	    top_CoinText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().gold, 0, MaxValue).ToString();
	    addHpBtn = Hp.Find("Button").GetComponent<Button>();
	    addHpBtn.onClick.AddListener(() =>
	    {
		    AudioManager.Instance.Play(AudioManager.ButtonClick);
		    GameAnalytics.NewDesignEvent("ClicktSrengthStatusBar");
		    OpenBuyHpPanel();
	    });
	    addCoinBtn = top_Coin.Find("addcoinButton").GetComponent<Button>();
	    addCoinBtn.onClick.AddListener(() =>
	    {
		    AudioManager.Instance.Play(AudioManager.ButtonClick);
		    GameAnalytics.NewDesignEvent("ClickGoldBar");
		    // SceneManager.LoadScene finishes at the end of the frame, so the static flags set
		    // right after it are already in place when the shop scene starts.
		    SceneManager.LoadScene(1);
		    Back2Shop.gotoCoinShop = true;
		    GameContext.enterGame = false;
	    });
	    addDiamondBtn = top_Diamond.Find("adddiamondButton").GetComponent<Button>();
	    addDiamondBtn.onClick.AddListener((() =>
	    {
		    AudioManager.Instance.Play(AudioManager.ButtonClick);
		    GameAnalytics.NewDesignEvent("ClickDiamondBar");
			SceneManager.LoadScene(1);
		    Back2Shop.gotoDiamondShop = true;
		    GameContext.enterGame = false;
		}));
	}

    /// <summary>
    /// Same refresh as SetTopBarAssetValue, but public so that other objects can call it.
    /// </summary>
    public void BackRoundRefreshAsset()
    {
	    staminaTextTop.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().stamina, 0, MaxValue).ToString();
	    top_DiamondText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().diamond, 0, MaxValue).ToString();
	    top_CoinText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().gold, 0, MaxValue).ToString();
    }

    void SetTopBarAssetValue()
    {
        staminaTextTop.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().stamina, 0, MaxValue).ToString();
        top_DiamondText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().diamond, 0, MaxValue).ToString();
        top_CoinText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().gold, 0, MaxValue).ToString();
    }

    /// <summary>
    /// Spawns 5 copies of ADCoin at its own position. Each flies to TopAssetBar[1] in 0.5s and
    /// plays sound 21 on arrival, and no child image is hidden.
    /// </summary>
    internal void FlyingADCoin() {
        MoreFlyingGameobject(ADCoin, ADCoin.transform.position, 5, TopAssetBar[1].position, 0.5f, 21, true);
    }
    internal void WinPanelOutSomeObjects() {
        // Applies only during the prime tutorial on the win panel. It puts back the overlay colour
        // that Start made clear and shows the thumb.
        if (TutorialManager.Instance.IsPrimeTutorial && PanelID == 1) {
            TutorialBlack.GetComponent<Image>().color = blackPanelColor;
            ActiveThumb();

            EscapeKeyCtr.Instance.AddDirections(() => Exit());
        }

        if (PanelID == 1)
        {
            // The star value from OpenWinUI decides which buttons appear.
            PopOutButtons(star);
        }

	    // Set for both panel types, after the tutorial and button work.
	    GameStateViewer.Instance.gameState = GameState.WaitingBack2MainMenu;
    }

    /// <summary>
    /// The hide thumb.
    /// </summary>
    void ActiveThumb() {
        thumb.SetActive(true);
    }
    /// <summary>
    /// Opens the buy hp panel.
    /// </summary>
    void OpenBuyHpPanel()
    {
	    // The backdrop opens together with the buy panel. CloseBgPanel hides only the backdrop.
	    buyHpPanel.SetActive(true);
	    bgPanel.SetActive(true);
	    InitADButton(buyHpPanel);
    }

    // Use this for initialization
    void Start()
    {
        // Hides the panel at once, so it stays hidden until OpenWinUI or OpenLose turns it on
        // again.
        gameObject.SetActive(false);

        if (PanelID == 1) {
            // Both buttons stay hidden until PopOutButtons reveals them.
            replayBtn.SetActive(false);
            confirmBtn.SetActive(false);

            if (TutorialManager.Instance.IsPrimeTutorial) {
                TutorialBlack.SetActive(true);
                // The overlay is turned on but made transparent. Its colour is saved first so that
                // it can be restored later.
                blackPanelColor = TutorialBlack.GetComponent<Image>().color;
                TutorialBlack.GetComponent<Image>().color = Color.clear;
            }else {
                TutorialBlack.SetActive(false);
            }
        }

	    // Both buttons show the selected level's stamina cost.
	    LevelData data = GameContext.Instance.GetSelectedLevelData();
	    if (ReplayNeed != null)
	    {
		    ReplayNeed.text = data.stamina.ToString();
	    }
	    if (NextNeed != null)
	    {
		    NextNeed.text = data.stamina.ToString();
	    }

	    staminaNeed = data.stamina;
    }
    /// <summary>
    /// Open the specified result.
    /// </summary>
    /// <param name="result">Result.</param>
    /// 播放演出动画后，打开详情面板
    public void Open(LevelResult result)
    {
        // Turns off game interaction and hides the pause button's image before any result
        // animation starts.
        TestGameManager.instance.SetInteractable(false);

        BattlePauseButton btn;
        if(null != (btn = FindObjectOfType<BattlePauseButton>())){
            btn.GetComponent<Image>().enabled = false;
        }

        BeforeFightingUI battleMask = FindObjectOfType<BeforeFightingUI>();
        battleMask.ShowGameEnd(null);

        // GetInt returns 0 when the key is absent, so this branch runs on the first result only.
        // It also plays the win animation whatever PanelID is.
        if (PlayerPrefs.GetInt("Tutorial1") == 0)
        {
            PlayerPrefs.SetInt("Tutorial1", 1);

            // >>> Tutorial #1
            // [节点一: 赢] -> [节点二: 突出主角]
            TutorialManager.Instance.TutorialClass.EnterNextTutorial(
                new TutorialClass2_MainScene(TutorialManager.Instance), 1);

            PlayWinAnimation(result);
        }
        else if (PlayerPrefs.GetInt("TutorialClass3") == 1)
        {
            // Setting the key to -1 makes this tutorial step run only once.
            PlayerPrefs.SetInt("TutorialClass3", -1);
            TutorialManager.Instance.TutorialClass.EnterNextTutorial(
                new TutorialClass4_MainScene(TutorialManager.Instance), 3);

            PlayWinAnimation(result);
        }
        else if (PanelID == 1)
        {                                          
            PlayWinAnimation(result);
        }
        else
        {
            // Loss flow: after a 2s delay the resurrection panel opens instead of this panel.
            Sequence s = DOTween.Sequence();
            s.AppendInterval(2).AppendCallback(() =>
            {
                OpenResurrection();
            });
        }
    }

    /// <summary>
    /// 开启复活面板
    /// </summary>
    public void OpenResurrection()
    {
        // Loads the "Resurrection" prefab from Resources under the object named ResurrectLocation.
        // The escape key then closes it through its controller.
        GameObject resurrect = Instantiate(Resources.Load("Resurrection"), GameObject.Find("ResurrectLocation").transform) as GameObject;
        EscapeKeyCtr.Instance.AddDirections(() => resurrect.GetComponent<ResurrectGameObjCtr>().EscapeKeyClose());
    }

    void PlayWinAnimation(LevelResult result) {
        GameContext.WinGameOnTheLastOne = true;

        bool isUnlockSpellCharacter = GameContext.Instance.CheckUnlockCondition(CharID.HUO_YAN);
        bool isUnlockMagicCharacter = GameContext.Instance.CheckUnlockCondition(CharID.LEI_DIAN);

        // Timeline: at 2s the WinSpineAnimation found in the scene is shown, and at 4s it is
        // hidden and the result UI opens.
        Sequence sequence = DOTween.Sequence();

        sequence.AppendInterval(2).AppendCallback((() => {
            winSpineAnimation = FindObjectOfType<WinSpineAnimation>();
            winSpineAnimation.SetActive(true);
        } )).AppendInterval(2f).AppendCallback(()=> {
            winSpineAnimation.SetActive(false);

            OpenWinUI(result);
        });
    }

    /// <summary>
    /// Shows the panel and fills the top bar before the AD buttons and stars are set up, so the
    /// texts are current when the panel appears.
    /// </summary>
    void OpenWinUI(LevelResult result) {
        gameObject.SetActive(true);
        SetTopBarAssetValue();

        InitADButton(gameObject);

        if (!IsInfiniteStamina)
        {
            // Refunds what entering the level cost, unless stamina is infinite. For example, a
            // level costing 5 with 20 stamina left gives 25, which is saved and displayed.
            BackStaminaToPlayer(GetCurrentLevelNeededStamina);
        }
        // Hides every star. SetScore then turns on the first score stars, and PlayAnimation plays
        // the star spine.
        for (int i = 0; i < objStars.transform.childCount; i++)
        {
            objStars.GetChild(i).gameObject.SetActive(false);
        }

        GetComponent<DOTweenAnimation>().DOPlay();

        int score;
        // GetStar returns per-star flags and writes the star count into score.
        bool[] flg = result.GetStar(out score);

        star = score;
        if (result.IsWin)
        {
            // The award is rolled into the detail texts and credited straight away. It is kept in
            // lastAward so that a later three-star upgrade adds only the difference.
            AchievementReward award = result.GetFinalReward();
            lastAward = award;
            SetAwardDetail(
                award.diamondReward,
                award.goldReward,
                award.bookPageReward,
                award.dmgStone,
                award.hpStone,
                award.effectStone)
                .SetScore(score, result);
            UpdateUserProfiles(award);
        }
        // Starts the delayed star animation and the piggy-bank gold sequence.
        StartCoroutine(PlayAnimation(flg));

        // Writes the Level10 PlayerPrefs marker when the current level index equals the
        // spell-unlock level.
        if (GameContext.Instance.GetUserProfiles().curGameLevelIndex == GameContext.Instance.UnlockSpellLevel)
        {
            PlayerPrefs.SetString("Level10", "Passed");
        }
    }
    // 初始化看广告按钮
    void InitADButton(GameObject panel)
    {
        // Initialises the gold button first, then every ADButton under the panel, including
        // inactive ones, because true is passed.
        if (goldRwdBtn)
        {
            goldRwdBtn.Init();
        }
        ADButton[] adBtns = panel.transform.GetComponentsInChildren<ADButton>(true);
        foreach (var adBtn in adBtns)
        {
            adBtn.InitADBtn();
        }
    }

    /// <summary>
    /// Opens the lose.
    /// </summary>
    /// <returns>The lose.</returns>
    internal WinLosePaneCallBack OpenLose()
    {
        // Marks the last game as lost, then shows the panel with escape mapped to Exit.
        GameContext.WinGameOnTheLastOne = false;
        gameObject.SetActive(true);

        EscapeKeyCtr.Instance.AddDirections(() => Exit());
        SetTopBarAssetValue();

        SoundManager.instance.PlayAt(Vector3.zero, openSound, true);

        // Mutes the main camera's AudioSource while openSound plays, then restores its earlier
        // volume after 3s. The int tween from 0 to 1 only serves as a timer.
        AudioSource audio = Camera.main.GetComponent<AudioSource>();
        float volume = audio.volume;
        audio.volume = 0;
        int t = 0;
        DOTween.To(() => t, x => t = x, 1, 3f).OnComplete(() => { audio.volume = volume; });

        GameStateViewer.Instance.gameState = GameState.WaitingBack2MainMenu;
        return this;
    }

    internal void PlaySongOfWin() {
        AudioSource audio = Camera.main.GetComponent<AudioSource>();
        float volume = audio.volume;
        audio.volume = 0;
        int t = 0;
        // Same muting as in OpenLose, but it lasts 7.4s.
        DOTween.To(() => t, x => t = x, 1, 7.4f).OnComplete(() => { audio.volume = volume; });

        SoundManager.instance.PlayAt(Vector3.zero, openSound, true);
    }
    IEnumerator PlayAnimation(bool[] starScore)
    {
        // Stars play 1.1s after OpenWinUI, and the piggy bank collects gold 1.0s later, at 2.1s.
        yield return new WaitForSeconds(1.1f);
        GetComponentInChildren<GameWinStarSpineCtr>().PlayStarAnimation(starScore);

        yield return new WaitForSeconds(1.0f);
        GameUITool.FindObjectInScene<PiggyBankCtr>().GetGold();
    }

    /// <summary>
    /// Exit this instance.
    /// </summary>
    /// 点击屏幕直接离开本关回侧边栏
    public void Exit()
    {
	    // The click sound plays even when a repeated click is then ignored.
	    AudioManager.Instance.Play(AudioManager.ButtonClick);
	    if (hasClickExit)
	    {
		    return;
	    }
	    // On the win panel, the top bar counts up first and the exit waits for the 0.8s diamond
	    // tween to finish. Otherwise the exit is immediate.
	    if (PanelID == 1)
	    {
		    RefreshTopAssetBar();
		    AllFlyingAssetFinished = () => ExcitGame();
	    }
	    else
	    {
		    ExcitGame();
	    }
	    // The guard is set right away, so clicks during the 0.8s tween are ignored.
	    HasExcitCurrentGame(true);
    }

    void HasExcitCurrentGame(bool exit) {
        hasClickExit = exit;
    }
    /// <summary>
    /// Excits the game.
    /// </summary>
    void ExcitGame()
    {
	    GameAnalytics.NewDesignEvent("ClickNextgamelevel");

        // Shows an interstitial ad only when one is ready, then loads the return scene.
        if (GameContext.Instance.admgr.IsInterstitialAdAvailable()){
            GameContext.Instance.admgr.PlayInterstitialAd();
        }
	    SceneManager.LoadScene("xh5_BackFromGameLoading");
	}

    /// <summary>
    /// Raises the restart click event.
    /// </summary>
    public void OnRestartClick()
    {
	    AudioManager.Instance.Play(AudioManager.ButtonClick);

	    if (hasClickExit)
	    {
		    return;
	    }
	    if (PanelID == 1)
	    {
		    GameAnalytics.NewDesignEvent("ClickWinRestart");

		    RefreshTopAssetBar();
		    // As in Exit, the restart waits for the top-bar diamond tween to finish.
		    AllFlyingAssetFinished = () => RestartGame();
	    }
	    else
	    {
		    GameAnalytics.NewDesignEvent("ClickLoseRetart");
		    // The guard is set before RestartGame. If RestartGame cannot deduct stamina it clears
		    // the guard again, and the check below then returns so the player can retry after
		    // buying.
		    HasExcitCurrentGame(true);
		    RestartGame();

		    if (!hasClickExit) return;
	    }
	    HasExcitCurrentGame(true);
	}
    /// <summary>
    /// Restarts the game.
    /// </summary>
    void RestartGame()
    {
	    //无限体力的情况下直接挑战
	    if (IsInfiniteStamina)
	    {
		    // A stamina icon flies from StaminaPosition to the replay button in 0.6s. The replay
		    // effect then plays, and after 0.467s (0.667 - 0.2) scene 3 loads.
		    GameObject staminaFly = Instantiate(staminaPrefab, GameObject.Find("restartFlyHpPos").transform);
		    staminaFly.transform.position = GameObject.Find("StaminaPosition").transform.position;

		    staminaFly.transform.DOMove(staminaPrefabMoveToReplay.position, 0.6f).OnComplete(() =>
		    {
			    effectReplay.freeze = false;
			    effectReplay.AnimationState.SetAnimation(0, "animation", false);
			    float tempTime = 0;
			    DOTween.To(() => tempTime, x => tempTime = x, 1, 0.667f - 0.2f).OnComplete(() =>
			    {
				    // Time.timeScale is global and lasts across scene loads, so it is reset to 1
				    // before the level restarts. This branch also tracks an Adjust event.
				    Time.timeScale = 1f;
					TestGameManager.instance.StopAllCoroutines();

                    AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
                    Adjust.trackEvent(adjustEvent);

					SceneManager.LoadScene(3);
			    });

		    });
	    }
	    else
	    {
		    //挑战失败
		    if (!GameContext.Instance.DeDuctStamina(2))
		    {
			    // When the deduction fails, the buy panel opens and the guard is cleared so that
			    // restart can be clicked again.
			    Debug.Log("Not Stamina To Play Game...");
			    OpenBuyHpPanel();
			    HasExcitCurrentGame(false);
		    }
		    else
		    {
			    //当成功扣除本次的体力之后   重置头顶UI的体力值
			    staminaTextTop.text = GameContext.Instance.GetUserProfiles().Stamina.ToString();
			    GameObject staminaFly = Instantiate(staminaPrefab, GameObject.Find("restartFlyHpPos").transform);
			    staminaFly.transform.position = GameObject.Find("StaminaPosition").transform.position;
			    staminaFly.transform.DOMove(staminaPrefabMoveToReplay.position, 0.6f).OnComplete(() =>
			    {
				    effectReplay.freeze = false;
				    effectReplay.AnimationState.SetAnimation(0, "animation", false);
				    float tempTime = 0;
				    DOTween.To(() => tempTime, x => tempTime = x, 1, 0.667f - 0.2f).OnComplete(() =>
				    {
					    Time.timeScale = 1f;
						TestGameManager.instance.StopAllCoroutines();

					    SceneManager.LoadScene(3);
				    });
			    });
		    }
	    }
    }

    /// <summary>
    /// Sets the stone sprite.
    /// </summary>
    /// <param name="id">Identifier.</param>
    void SetStoneSprite(int id)
    {
    }

    /// <summary>
    /// Rolls each amount into its detail text, except the book count, which is written directly as
    /// "+N". Rows 0 to 5 follow this parameter order, so contentElements needs at least six
    /// entries. Returns this so that SetScore can be chained.
    /// </summary>
    WinLosePaneCallBack SetAwardDetail(int diamond, int coin, int book, int greenStone, int yellowStone, int purpleStone)
    {
        GameUITool.RollingNumber(detail.diamond, diamond);
        GameUITool.RollingNumber(detail.coin, coin);
        detail.book.text = "+"+book;
        GameUITool.RollingNumber(detail.greenStone, greenStone);
        GameUITool.RollingNumber(detail.yellowStone, yellowStone);
        GameUITool.RollingNumber(detail.purpleStone, purpleStone);

        ControlContentElements(diamond, 0);
        ControlContentElements(coin, 1);
        ControlContentElements(book, 2);
        ControlContentElements(greenStone, 3);
        ControlContentElements(yellowStone, 4);
        ControlContentElements(purpleStone, 5);
	    return this;
    }

    void ControlContentElements(int amount,int index) {
        // Only an exact zero hides the row. Any other amount, negative included, shows it.
        if (amount == 0) {
            contentElements[index].gameObject.SetActive(false);
        }else {
            contentElements[index].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Sets the score.
    /// </summary>
    /// <param name="star">Star.</param>
    /// <param name="result">Result.</param>
    void SetScore(int star, LevelResult result)
    {
	    EnterGameTip[] spotLists = null;
	    spotLists = GetComponentsInChildren<EnterGameTip>();

	    int score;
	    // Calls GetStar again to get the per-star flags for every EnterGameTip in the children.
	    var flg = result.GetStar(out score);
	    foreach (var spot in spotLists)
	    {
		    spot.SetBg_Spot_Star(spot.orderID, flg);
	    }

	    // Turns on the first star children. star must not exceed objStars' child count, or
	    // GetChild throws.
	    for (int i = 0; i < star; i++)
	    {
		    objStars.transform.GetChild(i).gameObject.SetActive(true);
	    }
    }
    /// <summary>
    /// Gets the score.
    /// </summary>
    /// <returns>The score.</returns>
    /// <param name="result">Result.</param>
    int GetScore(LevelResult result)
    {
	    // Returns 1 when the result is a win and 0 otherwise.
	    int point = 0;
	    if (result.IsWin)
	    {
		    point = 1;
	    }
	    else
	    {
		    int killCount;
		    if (result.IsWin && result.IsKillEnough(out killCount))
		    {
			    point = 2;
		    }
		    else if (result.IsWin && result.IsKillEnough(out killCount) && result.IsNoDamaged())
		    {
			    point = 3;
		    }
	    }
	    return point;
    }

    public void CloseBgPanel() {
        bgPanel.SetActive(false);
    }
    /// <summary>
    /// 刷新顶部会变化的资源
    /// </summary>
    internal void RefreshTopAssetBar() {
        // Stamina is written directly. The diamond and coin texts are parsed as starting values,
        // so they must hold plain integers, and each counts up to the profile value over 0.8s.
        staminaTextTop.text = GameContext.Instance.GetUserProfiles().stamina.ToString();

        int curDiamond = int.Parse(top_DiamondText.text);
        DOTween.To(() => curDiamond, x => curDiamond = x, GameContext.Instance.GetUserProfiles().diamond, 0.8f)
            .OnUpdate(()=> {
                top_DiamondText.text = Mathf.Clamp(curDiamond, 0, MaxValue).ToString();
            }).OnComplete(() => {
            top_DiamondText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().diamond, 0, MaxValue).ToString();

            // Only the diamond tween runs the pending continuation. It is cleared after running,
            // so it fires once.
            if (AllFlyingAssetFinished != null) {
                AllFlyingAssetFinished();
                AllFlyingAssetFinished = null;
            }
        });

        int curCoin = int.Parse(top_CoinText.text);
        DOTween.To(() => curCoin, x => curCoin = x, GameContext.Instance.GetUserProfiles().gold, 0.8f)
            .OnUpdate(() => {
                top_CoinText.text = Mathf.Clamp(curCoin, 0, MaxValue).ToString();
            }).OnComplete(() => {
            top_CoinText.text = Mathf.Clamp(GameContext.Instance.GetUserProfiles().gold, 0, MaxValue).ToString();
        });
    }

    /// <summary>
    /// 给玩家返回挑战本关需要花费的体力值
    /// </summary>
    /// <param name="stamina">Stamina.</param>
    void BackStaminaToPlayer(int stamina)
    {
	    // Adds to the profile through its Stamina property, saves, and then shows the raw new
	    // total without clamping.
	    GameContext.Instance.GetUserProfiles().Stamina += stamina;
	    GameContext.Instance.SaveAll();
	    staminaTextTop.text = GameContext.Instance.GetUserProfiles().Stamina.ToString();
    }

    /// <summary>
    /// Gets the current level needStamina.
    /// </summary>
    /// <value>The current level needed stamina.</value>
    int GetCurrentLevelNeededStamina
    {
	    // Read fresh from the selected level on every access.
	    get { return GameContext.Instance.GetSelectedLevelData().stamina; }
    }
    /// <summary>
    /// 当无限体力的时候
    /// </summary>
    /// <value><c>true</c> if this instance is infinite stamina; otherwise, <c>false</c>.</value>
    public bool IsInfiniteStamina
    {
	    // Infinite stamina is stored as the int flag value 1.
	    get { return GameContext.Instance.GetUserProfiles().isInfinitePower == 1; }
    }

    #region 本节点用到的运营任务重做包含的动画
    //演出1：弹出按钮
    public void PopOutButtons(int star = -1) {
        EscapeKeyCtr.Instance.AddDirections(() => Exit());

        // Replay shows only for exactly one star. Confirm always shows. The gold reward button
        // shows for any other star count, including the default of -1.
        replayBtn.SetActive(star==1);
        confirmBtn.SetActive(true);

        if (goldRwdBtn) {
            goldRwdBtn.gameObject.SetActive(star!=1);
        }
    }

    //演出2：被击倒的物品弹向空中
    public void PopOutObjects()
    {
        DOTweenAnimation rewardObject;

        // GetComponentInChildren checks this object first, so it can return the panel's own
        // DOTweenAnimation.
        rewardObject = GetComponentInChildren<DOTweenAnimation>();
        if (rewardObject)
        {
            rewardObject.DOPlay();
        }
    }

    /// <summary>
    /// 观看广告奖励满星
    /// </summary>
    public void ADRewardFullStar()
    {
        if (PanelID == 1)
        {
            // Plays the three-star animation and records three stars, then fetches the three-star
            // reward and credits only the difference from lastAward. For example, 100 gold already
            // given and 250 for three stars credits 150.
            Replay3StarAnima();
            RefershTo3Star();
            AchievementReward award = TestGameManager.instance.currentLevelResult.GetReward(3);

            SetAwardDetail(
                award.diamondReward,
                award.goldReward,
                award.bookPageReward,
                award.dmgStone,
                award.hpStone,
                award.effectStone);

            AchievementReward reward = new AchievementReward();

            reward.diamondReward = award.diamondReward - lastAward.diamondReward;
            reward.goldReward = award.goldReward - lastAward.goldReward;
            reward.bookPageReward = award.bookPageReward - lastAward.bookPageReward;
            reward.dmgStone = award.dmgStone - lastAward.dmgStone;
            reward.hpStone = award.hpStone - lastAward.hpStone;
            reward.effectStone = award.effectStone - lastAward.effectStone;

            UpdateUserProfiles(reward);
        }
    }

    /// <summary>
    /// 刷新过关明细界面的演出开关，包括3.界节点局部刷新赢的表格，4.胜利节点上分
    /// </summary>
    void RefershTo3Star()
    {
        // Records three stars for the level. Every tip then gets all-true flags and every star
        // child is shown.
        GameContext.Instance.SetLevelResult3Stars();
        GameUITool.Log("刷新过关明细");

        EnterGameTip[] spotLists = null;
        spotLists = GetComponentsInChildren<EnterGameTip>();

        bool[] flg = new bool[] { true, true, true };
        foreach (var spot in spotLists)
        {
            spot.SetBg_Spot_Star(spot.orderID, flg);
        }

        for (int i = 0; i < objStars.transform.childCount; i++)
        {
            objStars.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新过关界面的星星动画开关
    /// </summary>
    void Replay3StarAnima()
    {
        GameWinStarSpineCtr winCtr = GetComponentInChildren<GameWinStarSpineCtr>();
        winCtr.Play3Star();
    }
    #endregion 

    private void Update()
    {
        // Pressing R in any frame runs FlyingADCoin.
        if (Input.GetKeyDown(KeyCode.R))
        {
            FlyingADCoin();
        }
    }
    /// <summary>
    /// 创建一定数量的物体一个一个飞
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="startPos">Start position.</param>
    /// <param name="num">Number.</param>
    /// <param name="target">Target.</param>
    /// <param name="time">Time.</param>
    /// <param name="assetType">Sound played on arrival.</param>
    /// <param name="isSingleImage">Whether the object has no child image to hide.</param>
    void MoreFlyingGameobject(GameObject obj,Vector3 startPos,int num,Vector3 target,float time, int assetType = 21, bool isSingleImage = false) {

        // Every copy is created at once at startPos, then FlyOneByOne launches them 0.06s apart;
        // the 0.3f interval it is passed is not used for that gap.
        Queue<GameObject> flying = new Queue<GameObject>();
        // Copies go under the object named Canvas as the last sibling, so they draw on top.
        // Without isSingleImage, the first grandchild is hidden.
        if (!isSingleImage)
        {
            for (int i = 0; i < num; i++)
            {
                GameObject go = Instantiate(obj, GameObject.Find("Canvas").transform);
                go.transform.SetAsLastSibling();
                go.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                go.transform.position = startPos;
                go.gameObject.SetActive(true);
                flying.Enqueue(go);
            }
        }
        else
        {
            for (int i = 0; i < num; i++)
            {
                GameObject go = Instantiate(obj, GameObject.Find("Canvas").transform);
                go.transform.SetAsLastSibling();
                go.transform.position = startPos;
                go.gameObject.SetActive(true);
                flying.Enqueue(go);
            }
        }

        StartCoroutine(FlyOneByOne(flying, 0.3f, target, time, assetType));
    }
    /// <summary>
    /// 一个一个的飞
    /// </summary>
    /// <returns>The one by one.</returns>
    /// <param name="flying">Flying.</param>
    /// <param name="intervalTime">Interval time.</param>
    /// <param name="target">Target.</param>
    /// <param name="time">Time.</param>
    /// <param name="assetType">Sound played on arrival.</param>
    IEnumerator FlyOneByOne(Queue<GameObject> flying,float intervalTime, Vector3 target, float time, int assetType)
    {
        // One copy launches every 0.06s. With 5 copies, the last starts at 0.24s and, with a 0.5s
        // flight, lands at 0.74s. Each copy plays assetType and is destroyed on arrival.
        while (flying.Count>0)
        {
            GameObject go = flying.Dequeue();
            Sequence sequence = DOTween.Sequence();
            sequence.Append(go.transform.DOMove(target, time))
            .OnComplete(()=> {
                AudioManager.Instance.Play(assetType);
                Destroy(go);
            });
            yield return new WaitForSeconds(0.06f);
        }
    }

    public void UpdateUserProfiles(AchievementReward reward)
    {
        // Credits the reward through GameContext. ADRewardFullStar passes in a difference, not a
        // full award.
        GameContext.Instance.WithdrawReward(reward);
    }

    public void RollingCoinText(int coin)
    {
        // Rolls the detail coin text to its current value plus coin, so "120" plus 30 rolls to
        // 150. The text must parse as an int.
        int curCoin = int.Parse(detail.coin.text);
        int lastCoin = curCoin + coin;

        GameUITool.RollingNumber(detail.coin, lastCoin);
    }

   private void OnDestroy()
   {
        // Stops this panel's coroutines, then completes and kills every active DOTween tween,
        // including tweens started by other objects.
        StopAllCoroutines();
        DOTween.KillAll(true);
   }
} 
