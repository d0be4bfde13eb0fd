/*
 * Runs a seven-day sign-in window whose progress lives in PlayerPrefs: a day counter under
 * CurrentDayID, one flag each for today's normal and doubled claim, and the day of year each claim
 * was last made. Start works out today's index, refreshes the daily flags through CheckDays and
 * wires the two buttons. The normal button pays SettleAccount for the index, marks that day's
 * button Signed and advances the counter; the double button pays payDoubleRwd directly in the
 * editor or after an ad on Android. Open and Close show and hide the window with a scale animation
 * and keep EscapeKeyCtr in step.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SignInWindowCtr : GameUITool
{
    #region 签到数值表的PlayerPrefs存储Key
    //下标如果放在7，就视为已经签到过7天，因为应该显示的是货品下标为7的货品
    public const string CurrentDayID = "CurrentDay";

    //CurrentDayID在signin时如果Data没重置会自动变为0
    //以下两个变量记录的数值用以比较时间，把重置签到状态换成改变上面的CurrentDayID;
    public const string LastSignDayNormal = "LastSignDay";
    /// <summary>
    /// CheckDays compares these day-of-year values against today. A missing key reads as 0, which
    /// no day of year equals, so a first run starts with both daily flags cleared.
    /// </summary>
    public const string LastSignDayDouble = "LastSignDayDouble";

    #endregion

    [SerializeField] private GameObject BlackMask;
    [SerializeField] private GameObject windowObjs;
    [SerializeField] private GameObject signInEntry;

    [SerializeField] private Button signInBtn;
    [SerializeField] private Button doubleRwdBtn;
    /// <summary>
    /// Seven buttons, one per day, indexed by the same 0 to 6 id that SettleAccount and
    /// payDoubleRwd switch on; m_startPos uses the same index as the launch point for each day's
    /// icons.
    /// </summary>
    [SerializeField] private SignInButtonCtr[] signInButtonCtrs;
    [SerializeField] private Transform[] m_startPos;
    [SerializeField] private Transform coinPos;
    [SerializeField] private Transform diamondPos;
    [SerializeField] private GameObject diamond;
    [SerializeField] private GameObject coin;


    [Header("关闭窗口动画时长")] public float closeDuration = 0.3f;

    [Header("关闭窗口动画曲线")] public AnimationCurve animationCloseCurve;

    void Start()
    {
        // Both click handlers capture id, and it moves forward on each normal sign-in, so the
        // double button sees the updated value in the same session.
        int id = getNextDay();
        CheckDays();

        // CheckDays has already run, so a flag left over from an earlier day is cleared before the
        // sprite is chosen.
        signInBtn.GetComponent<ButtonSpriteCtr>().SetSprite(PlayerPrefs.GetInt("SignInToday") == 0);
        signInBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            // Today's reward is paid once; a click that still reaches the grey button pays nothing.
            if (PlayerPrefs.GetInt("SignInToday") == 1) return;
            // Order matters here: the day is paid and marked for the current id before id moves
            // on. The stored counter is the next day's index, so signing day 6 stores 7, which
            // getNext turns back into 0 and a full reset.
            signInButtonCtrs[id].SignIn();
            SettleAccount(id);
            Invoke(nameof(refreshTopAsset), 0.5f);
            id++;
            PlayerPrefs.SetInt(CurrentDayID, id);
            PlayerPrefs.SetInt(LastSignDayNormal, DateTime.Today.DayOfYear);
            PlayerPrefs.SetInt("SignInToday", 1);
            signInBtn.GetComponent<ButtonSpriteCtr>().SetSprite(false);
            // Rechecks the flags so that the entry hides once both of the day's claims are done.
            CheckDays();
        });


        doubleRwdBtn.GetComponent<ButtonSpriteCtr>().SetSprite(PlayerPrefs.GetInt("DoubleRwdADToday") == 0);
        doubleRwdBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            // The double reward too is claimed once a day.
            if (PlayerPrefs.GetInt("DoubleRwdADToday") == 1) return;
            // canWatch is true only in the editor or on Android with an ad ready, so whenever this
            // branch is taken, one of the two branches below runs.
            if (canWatch())
            {
                // Once today's sign-in is done, id has already moved on, so the doubled reward
                // goes to the id before it, day 7's when id started again from 0 after day 7.
                int rwdid = PlayerPrefs.GetInt("SignInToday") != 1 ? id : (id + 6) % 7;
                doubleRwdBtn.GetComponent<ButtonSpriteCtr>().SetSprite(false);
                // The flag and the date are written before any payment, so a second click stops at
                // the guard above even while the ad is still playing.
                PlayerPrefs.SetInt("DoubleRwdADToday", 1);
                PlayerPrefs.SetInt(LastSignDayDouble, DateTime.Today.DayOfYear);
                if (Application.isEditor)
                {
                    payDoubleRwd(rwdid);
                    Invoke(nameof(refreshTopAsset), 0.5f);
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    GameContext.Instance.admgr.PlaySignInAd();
                    // On Android, payment is left to whatever calls
                    // UIActions.WatchedSignedDoubleAD; the chosen day is also saved under
                    // CurrentDoubleRwdID.
                    PlayerPrefs.SetInt("CurrentDoubleRwdID", rwdid);
                        UIActions.WatchedSignedDoubleAD = payDoubleRwd;
                }


                // Close does not touch EscapeKeyCtr, which is why the pop follows it explicitly.
                Close();
                //关闭后退到上一级独立窗口
                EscapeKeyCtr.Instance.PopOut();
                CheckDays();
            }
            else
            {
                GamePopOutTips.Instance.CreatTip(GamePopOutTips.Type.NoAdOption);
            }
        });

        foreach (var buttonCtr in signInButtonCtrs)
        {
            buttonCtr.init();
        }
    }

    /// <summary>
    /// 领取了双倍奖励
    /// </summary>
    public bool bothSigned => PlayerPrefs.GetInt("DoubleRwdADToday") == 1 && PlayerPrefs.GetInt("SignInToday") == 1;

    private void BothSigned(ref int id)
    {
    }

    /// <summary>
    /// Pays the same table as SettleAccount with each amount multiplied by multi, which at 1 gives
    /// the same numbers. It schedules its own top-bar refresh because the Android path in the click
    /// handler schedules none.
    /// </summary>
    private void payDoubleRwd(int id)
    {
        int multi = 1;
        Invoke(nameof(refreshTopAsset), 0.5f);
        switch (id)
        {
            case 0:
                GameContext.Instance.GetUserProfiles().Gold += 200 * multi;
                MoreFlyingGameobject(coin, m_startPos[id].position, 5, coinPos.position, 0.5f);
                break;
            case 1:
                PropRwdTipsAnima(1, 2 * multi);
                PlayerPrefs.SetInt("LuckyPotionAmount", 2 * multi + PlayerPrefs.GetInt("LuckyPotionAmount"));
                GameUITool.FindObjectInScene<PharmacyManager>().RefreshPharmacyNum();
                break;
            case 2:
                GameContext.Instance.GetUserProfiles().Diamond += 15 * multi;
                MoreFlyingGameobject(diamond, m_startPos[id].position, 5, diamondPos.position, 0.5f);
                break;
            case 3:
                PropRwdTipsAnima(0, 2 * multi);
                PlayerPrefs.SetInt("DamagePotionAmount", 2 * multi + PlayerPrefs.GetInt("DamagePotionAmount"));
                GameUITool.FindObjectInScene<PharmacyManager>().RefreshPharmacyNum();
                break;
            case 4:
                GameContext.Instance.GetUserProfiles().Gold += 300 * multi;
                MoreFlyingGameobject(coin, m_startPos[id].position, 5, coinPos.position, 0.5f);
                break;
            case 5:
                PropRwdTipsAnima(2, 2 * multi);
                PlayerPrefs.SetInt("MagicPotionAmount", 2 * multi + PlayerPrefs.GetInt("MagicPotionAmount"));
                GameUITool.FindObjectInScene<PharmacyManager>().RefreshPharmacyNum();
                break;
            case 6:
                GameContext.Instance.GetUserProfiles().Gold += 500 * multi;
                GameContext.Instance.GetUserProfiles().Diamond += 20 * multi;
                MoreFlyingGameobject(coin, m_startPos[id].position, 5, coinPos.position, 0.5f);
                MoreFlyingGameobject(diamond, m_startPos[id].position, 5, diamondPos.position, 0.5f);
                break;
        }

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(
            $"SignInDay{id}");
        GameContext.Instance.SaveAll();
    }

    /// <summary>
    /// The editor always counts as able to watch; any platform other than Android never does.
    /// </summary>
    private bool canWatch()
    {
        return Application.isEditor || (Application.platform == RuntimePlatform.Android &&
                                        GameContext.Instance.admgr.IsSignInAdReady());
    }

    /// <summary>
    /// 如果推到第二天, 重置签到状态.
    /// </summary>
    private void CheckDays()
    {
        // A flag is cleared whenever its stored day differs from today. For example, a claim on
        // day 40 followed by opening on day 41 gives 41 ≠ 40, so SignInToday returns to 0.
        if (DateTime.Today.DayOfYear != PlayerPrefs.GetInt(LastSignDayNormal))
        {
            PlayerPrefs.SetInt("SignInToday", 0);
        }

        if (DateTime.Today.DayOfYear != PlayerPrefs.GetInt(LastSignDayDouble))
        {
            PlayerPrefs.SetInt("DoubleRwdADToday", 0);
        }

        // A nonzero flag means claimed. The entry is hidden only when both are claimed, and
        // nothing in this class shows it again.
        if (PlayerPrefs.GetInt("SignInToday") != 0 && PlayerPrefs.GetInt("DoubleRwdADToday") != 0)
        {
            signInEntry.SetActive(false);
        }
    }

    private void SettleAccount(int id)
    {
        // Rewards per day: 0 gives 200 gold, 1 two lucky potions, 2 fifteen diamonds, 3 two damage
        // potions, 4 300 gold, 5 two magic potions, and 6 500 gold plus 20 diamonds. Potions go to
        // PlayerPrefs counters and show a tip; currency goes to the profile and flies five icons
        // to its target.
        switch (id)
        {
            case 0:
                GameContext.Instance.GetUserProfiles().Gold += 200;
                MoreFlyingGameobject(coin, m_startPos[id].position, 5, coinPos.position, 0.5f);
                break;
            case 1:
                PropRwdTipsAnima(1, 2);
                PlayerPrefs.SetInt("LuckyPotionAmount", 2 + PlayerPrefs.GetInt("LuckyPotionAmount"));
                GameUITool.FindObjectInScene<PharmacyManager>().RefreshPharmacyNum();
                break;
            case 2:
                GameContext.Instance.GetUserProfiles().Diamond += 15;
                MoreFlyingGameobject(diamond, m_startPos[id].position, 5, diamondPos.position, 0.5f);
                break;
            case 3:
                PropRwdTipsAnima(0, 2);
                PlayerPrefs.SetInt("DamagePotionAmount", 2 + PlayerPrefs.GetInt("DamagePotionAmount"));
                GameUITool.FindObjectInScene<PharmacyManager>().RefreshPharmacyNum();
                break;
            case 4:
                GameContext.Instance.GetUserProfiles().Gold += 300;
                MoreFlyingGameobject(coin, m_startPos[id].position, 5, coinPos.position, 0.5f);
                break;
            case 5:
                PropRwdTipsAnima(2, 2);
                PlayerPrefs.SetInt("MagicPotionAmount", 2 + PlayerPrefs.GetInt("MagicPotionAmount"));
                GameUITool.FindObjectInScene<PharmacyManager>().RefreshPharmacyNum();
                break;
            case 6:
                GameContext.Instance.GetUserProfiles().Gold += 500;
                GameContext.Instance.GetUserProfiles().Diamond += 20;
                MoreFlyingGameobject(coin, m_startPos[id].position, 5, coinPos.position, 0.5f);
                MoreFlyingGameobject(diamond, m_startPos[id].position, 5, diamondPos.position, 0.5f);
                break;
        }

        // Each payment logs a design event named after the day index and then saves all game data.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(
            $"SignInDay{id}");
        GameContext.Instance.SaveAll();
    }

    /// <summary>
    /// 构建刷新
    /// </summary>
    private void refreshTopAsset()
    {
        GameUIController.Instance.RefreshUserInfo();
    }

    /// <summary>
    /// Returns the index in the range 0 to 6 and, while today's sign-in is still unclaimed, marks
    /// that day's button as the one to press.
    /// </summary>
    private int getNextDay()
    {
        int nextDay = getNext();
        if (PlayerPrefs.GetInt("SignInToday") == 0)
        {
            signInButtonCtrs[nextDay % 7].SetBtnState(SignInButtonCtr.SignInBtnState.SignIn);
        }

        return nextDay;
    }

    private int getNext()
    {
        // A counter of 0 or any multiple of 7 starts a new week and sends every button back to
        // NotSignIn; for example, a stored 7 after day 6 gives 7 % 7 = 0.
        int result = PlayerPrefs.GetInt(CurrentDayID, 0) % 7;
        if (result == 0)
        {
            ResetSignInState();
        }

        return result;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Open()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        // Refreshes the highlighted day each time the window opens.
        getNextDay();
        BlackMask.SetActive(true);
        // Back from a close's shrink to 0, and a close still running no longer hides the window.
        windowObjs.transform.DOKill();
        windowObjs.transform.localScale = Vector3.one;
        windowObjs.SetActive(true);
        EscapeKeyCtr.Instance.AddDirections(() =>
        {
            Close();
        });
    }

    //关闭窗口函数
    void Close()
    {
        BlackMask.SetActive(false);
        // BlackMask is dropped at once, but the window is hidden only after the shrink finishes.
        windowObjs.transform.DOScale(0, closeDuration).SetEase(animationCloseCurve).OnComplete(() =>
        {
            windowObjs.SetActive(false);
        });
    }

    /// <summary>
    /// The same close as Close, but with the click sound and its own EscapeKeyCtr pop.
    /// </summary>
    public void Close_Drag()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        BlackMask.SetActive(false);
        windowObjs.transform.DOScale(0, closeDuration).SetEase(animationCloseCurve).OnComplete(() =>
        {
            windowObjs.SetActive(false);
        });
        EscapeKeyCtr.Instance.PopOut();
    }

    //将签到相关信息全部清0
    void ResetSignInState()
    {
        for (int i = 0; i < signInButtonCtrs.Length; i++)
        {
            signInButtonCtrs[i].SetBtnState(SignInButtonCtr.SignInBtnState.NotSignIn);
        }
    }

    /// <summary>
    /// Loads the tips prefab from Resources on every call and puts a copy on the first object named
    /// Canvas. The callers above use propId 0, 1 and 2 for the damage, lucky and magic potions.
    /// </summary>
    private void PropRwdTipsAnima(int propId, int num)
    {
        var tipsPrefab = Resources.Load("Prefabs/GetPropTips") as GameObject;
        GameObject anima = Instantiate(tipsPrefab, GameObject.Find("Canvas").transform);
        anima.GetComponent<GetPropTips>().SetContent(propId, num, 0.8f);
    }
}
