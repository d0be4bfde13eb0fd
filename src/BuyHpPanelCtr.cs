/*
 * Controls the stamina shop panel. A bar and a label show stamina out of 10. The buy button, a
 * grey buy button and an ad button are shown or hidden based on stamina, the infinite-power flag,
 * the daily buy count kept in PlayerPrefs, and diamonds. A purchase goes BuyBtn, then Check, which
 * opens the confirm panel, then the confirm button, then Deducting, which takes diamonds, adds
 * stamina and saves. After that an icon flies to the top bar. Every second,
 * CheckDayChangeContinously lets GameContext handle a day change and refreshes the panel, using
 * separate button logic in the battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using DG.Tweening;
using com.adjust.sdk;
using GameAnalyticsSDK;

public class BuyHpPanelCtr : ITextFormatter
{
    /// <summary>
    /// Shown by Check when diamonds are under 20, and hidden through an Escape-key action
    /// registered at the same moment.
    /// </summary>
    public GameObject diamondNotEnough;

    [Serializable]
    public struct GetStaminaPanel
    {
        public GameObject panel;
        public Button button;
        public GameObject datili;
    }

    [Serializable]
    public struct Fill
    {
        public Text text;
        public Image image;
    }

    public GetStaminaPanel getStamina;
    public static BuyHpPanelCtr Instance;
    public Button BuyBtn;
    public Button GrayBuyBtn;
    public GameObject ADGetStamina;
    public Fill staminaFill;
    public GameObject infinite;
    /// <summary>
    /// Called by FlyOneByOne after the last icon has landed and a further 1.5 s has passed.
    /// </summary>
    UnityAction adFlyingOnComplete;

    /// <summary>
    /// Buys left today. It is loaded from PlayerPrefs with GameContext's default when no value is
    /// stored, and written back on each deduction.
    /// </summary>
    int currentLimitTimes;
    bool IsInfinite
    {
        // Infinite power is on only when the profile flag equals exactly 1.
        get { return GameContext.Instance.GetUserProfiles().isInfinitePower == 1 ? true : false; }
    }
    bool IsFullStamina
    {
        get
        {
            // Full means 10 or more, matching the /10 shown in the label.
            return GameContext.Instance.GetUserProfiles().Stamina >= 10 ? true : false;
        }
    }
    public Text buyTimes;
    [Space(height: 25)]
    [Header("稍后恢复体力")]
    public GameObject RecoverStaminaTip;
    public GameObject StaminaFull;
    StaticTextLanguageSelector m_staticTextLanguageSelector;
    public Transform topStaminaPos;
    public GameObject AdStamina;
    /// <summary>
    /// Each flag guards a one-time replacement of GrayBuyBtn's listeners in the battle scene.
    /// Nothing in this class resets them, so each swap happens at most once for the panel's
    /// lifetime.
    /// </summary>
    bool hasRegistedDiamondNotEnough = false;
    bool hasRegistedEnoughStamina = false;
    internal void SetLanguageSelector(StaticTextLanguageSelector staticTextLanguageSelector)
    {
        m_staticTextLanguageSelector = staticTextLanguageSelector;
    }

    private void Awake()
    {
        Instance = this;
        // The default applies only when no count has been saved yet.
        currentLimitTimes = PlayerPrefs.GetInt(GameContext.MAX_BUY_STAMINA_TIMES, GameContext.Instance.buyStaminaMaxTimes);

       
        BuyBtn.onClick.AddListener(delegate ()
        {
            GameAnalytics.NewDesignEvent("ClicktPurchaseSrength");
            // Check only opens the confirm panel; the actual charge is made in Deducting when the
            // purchase is confirmed.
            Check(5, ref GameContext.Instance.GetUserProfiles().stamina, ref currentLimitTimes, ref GameContext.Instance.GetUserProfiles().diamond, 10);
        });
        // This first handler shows tip 6 when no buys are left and tip 5 otherwise. In the battle
        // scene it may be replaced by CheckDayChangeContinously, which removes all listeners.
        GrayBuyBtn.onClick.AddListener(delegate ()
        {
            bool noBuysLeft = false;
            if (currentLimitTimes <= 0)
            {
                noBuysLeft = true;

            }
            AudioManager.Instance.Play(AudioManager.ButtonClosed);
            int tip = noBuysLeft ? 6 : 5;//这里要检测次数用尽
            GameObject topTip = GamePopOutTips.Instance.CreatTip(tip);
            topTip.gameObject.transform.SetParent(gameObject.transform);
        });
        getStamina.button.onClick.AddListener(delegate ()
        {
            // The confirm panel is hidden first, so it cannot be confirmed twice for the same
            // opening.
            getStamina.panel.SetActive(false);
            Debug.Log("Get stamia success");
            GameAnalytics.NewDesignEvent("PurchaseStrengthFinish");
            // Charges 20 diamonds for 10 stamina, while Check's cost of 5 is not used; Check
            // also tests for 20 diamonds. The charge comes before the fly-in, so a buy made
            // meanwhile is checked against the new balance.
            Deducting(20, ref GameContext.Instance.GetUserProfiles().stamina, ref currentLimitTimes, ref GameContext.Instance.GetUserProfiles().diamond, 10);
            RefreshRemaneTimes();
            // Copies getStamina.datili under the object named Canvas, removes its first child and
            // draws it on top. The copy then flies to topStaminaPos, and on arrival plays clip 10,
            // destroys itself and refreshes the user info if a GameUIController exists.
            GameObject staminaFly = Instantiate(getStamina.datili, GameObject.Find("Canvas").transform);
            Destroy(staminaFly.transform.GetChild(0).gameObject);

            staminaFly.transform.SetAsLastSibling();
            GameUITool.FlyToTarget(staminaFly.transform, topStaminaPos, () =>
            {
                AudioManager.Instance.Play(10);
                Destroy(staminaFly);
                if (GameUIController.Instance != null)
                {
                    GameUIController.Instance.RefreshUserInfo();
                }
            });

        });
        // Called by method name, first after one second and then every second.
        InvokeRepeating("CheckDayChangeContinously", 1, 1);
    }

    private void Start()
    {
        // Dividing by 10f gives a ratio; 7 stamina gives 0.7. Image clamps fillAmount to 0..1, so
        // 12 stamina shows a full bar while the label reads 12/10.
        staminaFill.image.fillAmount = GameContext.Instance.GetUserProfiles().Stamina / 10f;
        staminaFill.text.text = GameContext.Instance.GetUserProfiles().Stamina + "/10";
        if (staminaFill.image.fillAmount >= 1f || IsInfinite)
        {
            RecoverStaminaTip.SetActive(false);
            StaminaFull.SetActive(true);
        }
        else
        {
            RecoverStaminaTip.SetActive(true);
            StaminaFull.SetActive(false);
        }
        // The panel sets itself up and then hides, so it stays hidden until something activates
        // it.
        gameObject.SetActive(false);
        infinite.SetActive(IsInfinite);
        staminaFill.text.gameObject.SetActive(!IsInfinite);
        ADGetStamina.SetActive(!IsInfinite);
        bool OverSoulLimitStamina = staminaFill.image.fillAmount >= 1f ? true : false;
        bool isInInfiniteTime = IsInfinite;
        bool NoTimesInThisDay = currentLimitTimes <= 0 ? true : false;
        bool hasSufficentDiamond = false;
        // The flag is true only when stamina is under 10, power is not infinite and at least one
        // buy remains; the diamond balance is not read here. For example, with 7 stamina and 2
        // buys left BuyBtn shows, and with 0 buys left GrayBuyBtn shows.
        if (OverSoulLimitStamina || isInInfiniteTime || NoTimesInThisDay)
        {
            hasSufficentDiamond = false;
        }
        else if (!OverSoulLimitStamina && !isInInfiniteTime && !NoTimesInThisDay)
        {
            hasSufficentDiamond = true;
        }
        BuyBtn.gameObject.SetActive(hasSufficentDiamond);
        GrayBuyBtn.gameObject.SetActive(!hasSufficentDiamond);
        // This call comes after the one above and decides the ad button. It shows whenever stamina
        // is under 10, whether power is infinite or not.
        ADGetStamina.SetActive(!IsFullStamina);
    }
    /// <summary>
    /// Repeats Start's display logic without hiding the panel, then re-initialises the ADButton
    /// found among the children, inactive ones included. Such a child must exist.
    /// </summary>
    private void RefreshGameObjectDispaly() {
  
        staminaFill.image.fillAmount = GameContext.Instance.GetUserProfiles().Stamina / 10f;
        staminaFill.text.text = GameContext.Instance.GetUserProfiles().Stamina + "/10";
        if (staminaFill.image.fillAmount >= 1f || IsInfinite)
        {
            RecoverStaminaTip.SetActive(false);
            StaminaFull.SetActive(true);
        }
        else
        {
            RecoverStaminaTip.SetActive(true);
            StaminaFull.SetActive(false);
        }

    
        infinite.SetActive(IsInfinite);
        staminaFill.text.gameObject.SetActive(!IsInfinite);
        ADGetStamina.SetActive(!IsInfinite);
        bool overSoulLimitStamina = staminaFill.image.fillAmount >= 1f ? true : false;
        bool isInInfiniteTime = IsInfinite;
        bool NoTimesInThisDay = currentLimitTimes <= 0 ? true : false;
        bool hasSufficentDiamond = false;
        if (overSoulLimitStamina || isInInfiniteTime || NoTimesInThisDay)
        {
            hasSufficentDiamond = false;
        }
        else if (!overSoulLimitStamina && !isInInfiniteTime && !NoTimesInThisDay)
        {
            hasSufficentDiamond = true;
        }
        BuyBtn.gameObject.SetActive(hasSufficentDiamond);
        GrayBuyBtn.gameObject.SetActive(!hasSufficentDiamond);
        ADGetStamina.SetActive(!IsFullStamina);
        ADButton adbtn = GetComponentInChildren<ADButton>(true);
        adbtn.InitADBtn();
    }
    /// <summary>
    /// 1 刷新对应的panel的文本
    /// </summary>
    private void RefreshBuyBtn()
    {
        staminaFill.image.fillAmount = GameContext.Instance.GetUserProfiles().Stamina / 10f;
        staminaFill.text.text = GameContext.Instance.GetUserProfiles().Stamina + "/10";

        bool notEnough = GameContext.Instance.GetUserProfiles().diamond >= 5 ? false : true;//钻石不足
        bool overSoulLimitStamina = staminaFill.image.fillAmount >= 1f ? true : false;
        bool isInInfiniteTime = IsInfinite;
        bool NoTimesInThisDay = currentLimitTimes <= 0 ? true : false;
        if (notEnough || overSoulLimitStamina || isInInfiniteTime || NoTimesInThisDay)
        {
            BuyBtn.gameObject.SetActive(false);
            GrayBuyBtn.gameObject.SetActive(true);

        }
        else if (!notEnough && !overSoulLimitStamina && !isInInfiniteTime && !NoTimesInThisDay)
        {
            BuyBtn.gameObject.SetActive(true);
            GrayBuyBtn.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Outside the battle scene, identified by its scene name, the full display is refreshed. In
    /// the battle scene only the buy buttons are refreshed, and the grey button's handler may be
    /// swapped.
    /// </summary>
    void CheckDayChangeContinously()
    {
        GameContext.Instance.CheckDayChange();
        if (gameObject.scene.name != "xh3_battleScene")
            RefreshGameObjectDispaly();
        else
        {
            RefreshBuyBtn();

            bool hasSufficentDiamond = false;
            bool overSoulLimitStamina = staminaFill.image.fillAmount >= 1f ? true : false;
            bool isInInfiniteTime = IsInfinite;
            //2 当体力足够或体力无限时 设置body的状态 给灰色按钮注册点击事件。
            if (overSoulLimitStamina || isInInfiniteTime)
            {
                // Here the flag means stamina is full or infinite, which is the reverse of the
                // same-named flag in Start.
                hasSufficentDiamond = true;
            }
            else if (!overSoulLimitStamina && !isInInfiniteTime)
            {
                hasSufficentDiamond = false;
            }


            // While diamonds are under 5, the grey button's listeners are replaced once with a
            // shake and tip 0.
            if (!hasRegistedDiamondNotEnough && GameContext.Instance.GetUserProfiles().diamond < 5)
            {
                GrayBuyBtn.onClick.RemoveAllListeners();
                GrayBuyBtn.onClick.AddListener(delegate
                {
                    //播放声音
                    AudioManager.Instance.Play(AudioManager.ButtonClosed);
                    transform.GetComponentInChildren<DoShake>().ShakeSelf();
                    GameObject topTip = GamePopOutTips.Instance.CreatTip(0);//壶灵不足tips
                    topTip.gameObject.transform.SetParent(gameObject.transform);
                });
                hasRegistedDiamondNotEnough = true;
            }
            else if (!hasRegistedEnoughStamina)
            {
                //防止用户点击还没有切换过来的灰色按钮，导致3
                if (hasSufficentDiamond)
                {
                    GrayBuyBtn.onClick.RemoveAllListeners();
                    GrayBuyBtn.onClick.AddListener(delegate
                    {
                        AudioManager.Instance.Play(AudioManager.ButtonClosed);
                        transform.GetComponentInChildren<DoShake>().ShakeSelf();
                        GameObject topTip = GamePopOutTips.Instance.CreatTip(5);
                        topTip.gameObject.transform.SetParent(gameObject.transform);
                    });
                    hasRegistedEnoughStamina = true;
                }
               
            }
        }
    }

    /// <summary>
    /// //点击购买时所带来的钻石扣费 比较扣费余额
    /// </summary>
    /// <param name="cost"></param>
    /// <param name="stamina"></param>
    /// <param name="limitTimes"></param>
    /// <param name="extraStamina"></param>
    /// <param name="stone"></param>
    public void Check(int cost, ref int stamina, ref int limitTimes, ref int stone, int extraStamina)
    {
        if (stone < 20)
        {
            Debug.Log("钻石不足");                                                                                                                                                           
            diamondNotEnough.SetActive(true);
            EscapeKeyCtr.Instance.AddDirections(delegate
            {
                diamondNotEnough.SetActive(false);
            }
            );
           
            return;
        }
        if (stone >= 20&&limitTimes > 0)
        {
            getStamina.panel.SetActive(true);
        }
        if (limitTimes <= 0)
        {
            PlayerPrefs.SetInt(GameContext.MAX_BUY_STAMINA_TIMES, limitTimes); //存储赎银币体力的剩余可购买次数
            limitTimes = PlayerPrefs.GetInt(GameContext.MAX_BUY_STAMINA_TIMES);
            Debug.Log("购买次数到达上限");
            GameObject topTip = GamePopOutTips.Instance.CreatTip(6);//上限提示
            topTip.gameObject.transform.SetParent(gameObject.transform);
            PlayerPrefs.Save();
            return;
        }

    }

    //点击购买时所带来的钻石扣费

    static void Deducting(int cost, ref int stamina, ref int limitTimes, ref int stone, int extraStamina)
    {
        stone -= cost;
        limitTimes -= 1;
        PlayerPrefs.SetInt(GameContext.MAX_BUY_STAMINA_TIMES, limitTimes); //存储赎银币体力的剩余可购买次数
        limitTimes = PlayerPrefs.GetInt(GameContext.MAX_BUY_STAMINA_TIMES);
        stamina += extraStamina;
        // Reports the purchase to Adjust as a single event.
        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
        Adjust.trackEvent(adjustEvent);
        // The profile is saved through GameContext, and PlayerPrefs.Save then writes the stored
        // buy count to disk.
        GameContext.Instance.SaveAll();
        PlayerPrefs.Save();
    }

    internal void ChangeLanguage(string v)
    {

    }

    /// <summary>
    /// Restores 3 buys in memory and in PlayerPrefs without calling Save. The buttons pick up the
    /// new count on the next per-second refresh.
    /// </summary>
    public void RefreshBuyStaminaTimes()
    {
        currentLimitTimes = 3;
        PlayerPrefs.SetInt(GameContext.MAX_BUY_STAMINA_TIMES, currentLimitTimes);
        
    }
    /// <summary>
    /// 在钻石扣费和购买回体力之后刷新
    /// 对应左下角可购买回体力次数的文本
    /// 文本不用刷新时也刷新，这个刷新不影响效果，开销小了点。
    /// </summary>
    public void RefreshRemaneTimes()
    {
        // Does nothing until SetLanguageSelector has provided a selector.
        if(m_staticTextLanguageSelector!=null)
            m_staticTextLanguageSelector.buyHpDeduct.Invoke();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // Also closes the win/lose background panel if one exists in the scene.
        WinLosePaneCallBack winLosePaneCallBack = FindObjectOfType<WinLosePaneCallBack>();
        if (winLosePaneCallBack != null)
            winLosePaneCallBack.CloseBgPanel();
    }

    public override object GetParameterAtStart()
    {
        // Returns the buys left, boxed as an object.
        return currentLimitTimes;
    }


    /// <summary>
    /// Sends 3 copies of AdStamina to topStaminaPos, each taking 0.3 s and playing clip 10 as it
    /// lands. Returns the panel so calls can be chained.
    /// </summary>
    public BuyHpPanelCtr AdStaminaFly()
    {
        MoreFlyingGameobject(AdStamina, AdStamina.transform.position, 3, topStaminaPos.position, 0.3f, 10);
        return this;
    }
    public UnityAction AdFlyingOnComplete
    {
        get { return adFlyingOnComplete; }
        set { adFlyingOnComplete = value; }
    }
    /// <summary>
    /// All copies are created at once at startPos, active and drawn on top, then queued so they can
    /// be released one at a time.
    /// </summary>
    void MoreFlyingGameobject(GameObject obj, Vector3 startPos,int num, Vector3 target, float time, int assetType = 21)
    {
        Queue<GameObject> flying = new Queue<GameObject>();
        for (int i = 0; i < num; i++)
        {
            GameObject flyer = Instantiate(obj, GameObject.Find("Canvas").transform);
            flyer.transform.SetAsLastSibling();
            flyer.transform.position = startPos;
            flyer.gameObject.SetActive(true);
            flying.Enqueue(flyer);
        }
        StartCoroutine(FlyOneByOne(flying, 0.3f, target, time, assetType));
    }

    /// <summary>
    /// Each copy starts its move, and the loop waits for that move's duration before releasing the
    /// next. With 3 copies at 0.3 s, the last lands at about 0.9 s, and the callback fires 1.5 s
    /// later, about 2.4 s in all.
    /// </summary>
    IEnumerator FlyOneByOne(Queue<GameObject> flying, float intervalTime, Vector3 target, float time, int assetType)
    {
        int count = 0;
        while (flying.Count > 0)
        {
            count++;
            GameObject flyer = flying.Dequeue();

            Sequence move_scale = DOTween.Sequence();
            // The sequence holds only the move, so OnComplete runs as the copy arrives, playing
            // the sound and destroying it.
            move_scale.Append(flyer.transform.DOMove(target, time, false)).OnComplete(() =>
            {
                AudioManager.Instance.Play(assetType);
                Destroy(flyer);

            });
            yield return new WaitForSeconds(time);
        }
        yield return new WaitForSeconds(1.5f);
        if (adFlyingOnComplete!=null)
        {
            adFlyingOnComplete();
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        // Completes and then kills every running DOTween tween, not just this panel's, so pending
        // OnComplete callbacks still run.
        DOTween.KillAll(true);
  
    }
}
