/*
 * Runs the pre-level panel: it shows the level's stamina cost and the player's stamina, plays any
 * pending potion-unlock effects, lets the player read about and buy potions, and starts the level.
 * A map icon opens it and calls InitPanel to fill it. The Fight button then deducts stamina unless
 * stamina is unlimited, plays a short fly-and-burst animation and loads scene 4 when that ends.
 * The enterGame flag blocks a second start while the animation runs. The two potion windows share
 * currentOpeningWindow and each registers a close action with EscapeKeyCtr, which the close-button
 * path pops again.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class SelectSkillPanel : ITextFormatter, ITextFormatterDynamic
{
    /// <summary>
    /// Write-only shortcut for the top stamina label found in Awake.
    /// </summary>
    public string StaminaLeftTop
    {
        set
        {
            staminaTextTop.text = value;
        }
    }

    public bool IsInfiniteStamina
    {
        get
        {
            // Only the exact value 1 counts as unlimited stamina.
            return GameContext.Instance.GetUserProfiles().isInfinitePower == 1;
        }
    }

    public GameObject staminaPrefab;
    public Transform staminaPrefabMoveTo;

    Button addHpbutton;
    Text staminaTextTop;
    public Transform hp;

    public Toggle arcaneBullet;
    public Toggle fireBullet;

    public Text titleText;
    public Text staminaText;

    private int staminaNeed;
    private int currentLevelIndex;

    /// <summary>
    /// Set as soon as the start animation begins and not cleared in this class, so later presses of
    /// Fight are ignored.
    /// </summary>
    private bool enterGame = false;
    public SkeletonGraphic effect;
    [Header("上部资源栏")]
    public GameObject topBar;

    private StaticTextLanguageSelector selector;

    public RolesManager roleManager;

    [Header("关闭窗口动画曲线")]
    public AnimationCurve animationCloseCurve;
    [Header("关闭窗口动画时长")]
    public float closeDuration = 0.3f;

    [Serializable]
    public struct PropDescChildren
    {
        [Header("spine icon")]
        public GameObject[] iconSpines;
        [Header("OK按钮")]
        public Button OK;
    }
    public PropDescChildren propDescChildren;
    [Serializable]
    public struct buyPropWindowChildren
    {
        [Header("icon")]
        public GameObject[] content;
        [Header("购买按钮")]
        public Button buy;
    }
    public buyPropWindowChildren buyPropWindow;

    [Space]
    [Header("道具说明窗口")]
    [SerializeField] GameObject propDescObj;
    [Space]
    [Header("购买道具窗口")]
    [SerializeField] GameObject buyPropWindowObj;
    [SerializeField] Text price_buyProp;
    public PharmacyManager pharmacyManager;

    GameObject currentOpeningWindow;

    private void Awake()
    {
        // Finds the button and the label by child name under hp; InitPanel and StaminaLeftTop
        // depend on these references.
        addHpbutton = hp.transform.Find("HpAddButton").GetComponent<Button>();
        staminaTextTop = hp.transform.Find("staminaTextTop").GetComponent<Text>();
        addHpbutton.onClick.AddListener(()=>
        {
        });
    }

    private void OnEnable()
    {
        // The top resource bar is shown each time the panel is shown; ClosePanel hides it.
        topBar.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        // The panel hides itself once initialized and waits for a map icon to activate it.
        gameObject.SetActive(false);
    }
    void Update()
    {
        // Test keys for the potion windows, in debug builds only.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.O))
        {
            // Random.Range with int bounds excludes the upper bound, so the id is 0, 1 or 2, one
            // per potion.
            autoOpenProDesc(UnityEngine.Random.Range(0, 3));
        }
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.P))
        {
            OpenBuyPharmacyEntry(UnityEngine.Random.Range(0, 3));
        }
    }

    public void ClosePanel()
    {
        Transform tr = transform.GetChild(0);
        // Shrinks the first child to zero and deactivates the panel only when the tween completes,
        // while the top bar hides at once.
        tr.DOScale(0f, closeDuration).SetEase(animationCloseCurve).OnComplete(() => {
            transform.gameObject.SetActive(false);
        });
        topBar.SetActive(false);
        AudioManager.Instance.Play(AudioManager.ButtonClick);
		EscapeKeyCtr.Instance.PopOut();
        //close all pharmacies
        PharmacyCtr[] pcs = GameUITool.FindObjectsInScene<PharmacyCtr>();
        // Every PharmacyCtr in the scene is reset when the panel closes.
        foreach (PharmacyCtr pc in pcs)
        {
           pc.recoverState();
        }
    }
    public void OnFightPressed()
    {
        // The analytics event is sent on every press, before the guard that ignores repeats.
        GameAnalytics.NewDesignEvent("ClickStart");
        if (enterGame)
        {
            return;
        }
        AudioManager.Instance.Play(18);
        // When stamina is short, Fight opens the buy panel and leaves enterGame false, so the
        // player can press again.
        Fight();
        GameUIController.Instance.RefreshUserInfo();
        DeductStamina();
    }
    void DeductStamina()
    {
    }

    internal void InitPanel(int levelIndex)
    {
        currentLevelIndex = levelIndex;
        // Formatted texts are re-run only once a selector has been registered; this includes texts
        // on inactive children, so they pick up the new level.
        if (selector != null)
        {
            StaticTextLanguageSelector[] texts = transform.GetComponentsInChildren<StaticTextLanguageSelector>(true);

            foreach (var item in texts)
            {
                if (item.hasFormatter)
                {
                    item.textInit.Invoke();
                }
            }
        }
        staminaTextTop.text = GameContext.Instance.GetUserProfiles().stamina.ToString();
       
        // The cost shown and charged comes from GetSelectedLevelData, not from the levelIndex
        // argument.
        LevelData levelData = GameContext.Instance.GetSelectedLevelData();
        staminaText.text = levelData.stamina.ToString();
        // staminaNeed is stored from the level data; Fight deducts it.
        staminaNeed = levelData.stamina;

        EnterGameTip[] startBgs = GetComponentsInChildren<EnterGameTip>();
        foreach (EnterGameTip startBg in startBgs)
        {
            // Every tip shows the result of the profile's current level, not the one passed in as
            // levelIndex.
            startBg.SetBg_Spot_Star(startBg.orderID, GameContext.Instance.GetLevelResult(GameContext.Instance.GetUserProfiles().curGameLevelIndex));
        }
        //Check药剂解锁
        CheckIfUnlockPharmacy();
    }

    private void CheckIfUnlockPharmacy()
    {
        // Uses the first CombatItemManager found; ids 0, 1 and 2 are the lucky, damage and magic
        // potions, the same mapping GetPrice uses.
        CombatItemManager combatItemManager = GameUITool.FindObjectsInScene<CombatItemManager>()[0];
        // Each pending unlock plays once and is then marked as shown so it does not replay;
        // several can play in one call.
        if (combatItemManager.NeedDisplayLuckyPotionUnlock())
        {
            pharmacyManager.playUnlock(0);
            combatItemManager.OnDisplayLuckyPotionUnlock();
        }
        if (combatItemManager.NeedDisplayDamagePotionUnlock())
        {
            pharmacyManager.playUnlock(1);
            combatItemManager.OnDisplayDamagePotionUnlock();
        }
        if (combatItemManager.NeedDisplayMagicPotionUnlock())
        {
            pharmacyManager.playUnlock(2);
            combatItemManager.OnDisplayMagicPotionUnlock();
        }
    }

    public void ChangeLanguage(string _lan)
	{
	}

    void Fight()
    {
        // Clearing the cached level result first keeps an earlier result from carrying into the
        // new level.
        ClearGameDataCache();

        // With unlimited stamina nothing is deducted; otherwise DeDuctStamina must succeed before
        // anything else happens.
        if (IsInfiniteStamina)
        {
            GameObject staPre = Instantiate(staminaPrefab, GameObject.Find("FlyStaminaPosition").transform);
            // Set before the tween starts, so presses during the 0.3 s flight and the 0.467 s
            // burst are rejected.
            enterGame = true;
            Sequence sq = DOTween.Sequence();
            sq.Append(staPre.transform.DOMove(staminaPrefabMoveTo.position, 0.3f).SetEase(Ease.Linear))
            .AppendCallback(() =>
            {
                staPre.transform.position = staminaPrefabMoveTo.position;
                effect.freeze = false;
                effect.AnimationState.SetAnimation(0, "animation", false);
                AudioManager.Instance.Play(7);
                // The tween on t serves only as a 0.467 s timer that lets the burst animation play
                // before the scene loads.
                float t = 0;
                DOTween.To(() => t, x => t = x, 1, 0.467f).OnComplete(() =>
                {
                    enterGame = true;
                    GameContext.enterGame = true;
                    GameContext.gaming = true;
                    Back2Shop.gotoDiamondShop = false;
                    Back2Shop.gotoCoinShop = false;

                    GameContext.Instance.ApplyAllSpecialUpgrade();
                    com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
                    com.adjust.sdk.Adjust.trackEvent(adjustEvent);
                    // Scene build index 4 loads only after the entry flags are set and the special
                    // upgrades are applied.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(4);
                    AudioManager.Instance.Play(AudioManager.ButtonClick);
                    GameContext.Instance.UpdateStaminaRecover();
                });
            });
        }
        else
        {
            // On failure the current UI state is stored before the buy panel opens, and the method
            // returns without spawning the prefab or setting enterGame.
            if (!GameContext.Instance.DeDuctStamina(staminaNeed))
            {
                Debug.Log("Not Stamina To Play Game...");
                CanvasRoot.Instance.StoreTotalUIState();
                GameUIController.Instance.OpenBuyHpPanel();
                return;
            }
            GameObject staPre = Instantiate(staminaPrefab, GameObject.Find("FlyStaminaPosition").transform);
            enterGame = true;
            Sequence sq = DOTween.Sequence();
            sq.Append(staPre.transform.DOMove(staminaPrefabMoveTo.position, 0.3f).SetEase(Ease.Linear))
            .AppendCallback(() =>
            {
                staPre.transform.position = staminaPrefabMoveTo.position;
                effect.freeze = false;
                effect.AnimationState.SetAnimation(0, "animation", false);
                AudioManager.Instance.Play(7);
                float t = 0;
                DOTween.To(() => t, x => t = x, 1, 0.467f).OnComplete(() =>
                 {
                     GameContext.enterGame = true;
                     GameContext.gaming = true;
                     Back2Shop.gotoDiamondShop = false;
                     Back2Shop.gotoCoinShop = false;

                     GameContext.Instance.ApplyAllSpecialUpgrade();

                     UnityEngine.SceneManagement.SceneManager.LoadScene(4);
                     GameContext.Instance.UpdateStaminaRecover();
                 });
            });
        }
         
        
        // Runs at once, before the tweens finish, so the chosen role is set before scene 4 loads;
        // ids other than 0 to 3 leave the selection unchanged.
        switch (roleManager.CurrentSelectedID)
        {
            case 0:
                GameContext.Instance.SelectArcane();
                break;
            case 1:
                GameContext.Instance.SelectFire();
                break;
            case 2:
                GameContext.Instance.SelectLightning();
                break;
            case 3:
                GameContext.Instance.SelectHanBing();
                break;
        }
    }

    public override object GetParameterAtStart()
    {
        // Returns the level index stored by InitPanel, boxed as an object.
        return currentLevelIndex;
    }

    public void SetLanguageSelector(StaticTextLanguageSelector selector)
    {
        // A non-null selector turns on the text refresh in InitPanel.
        this.selector = selector;
    }

    private void ClearGameDataCache()
    {
        GameDataCache.LevelResult = null;
    }

    #region pharmacy handler
    /// <summary>
    /// 自动弹出特定药剂简介
    /// </summary>
    /// <param name="order">物品ID</param>
    public void autoOpenProDesc(int order)
    {
        int price = GetPrice(order);
        setPropWindowContents(order);
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        currentOpeningWindow = propDescObj;
        propDescObj.SetActive(true);
        // Escape closes this window through the registered action.
        EscapeKeyCtr.Instance.AddDirections(() =>
         {
             CloseCurPharmacyWindow();
         });
    }
    private static int GetPrice(int order)
    {
        // The first active CombatItemManager found supplies the settings; ids outside 0 to 2 give
        // a price of 0.
        int price = 0;
        CombatItemManager cim = UnityEngine.Object.FindObjectOfType<CombatItemManager>();
        switch (order)
        {
            case 0:
                price = cim.luckyPotionSetting.price;
                break;
            case 1:
                price = cim.damagePotionSetting.price;
                break;
            case 2:
                price = cim.magicPotionSetting.price;
                break;
            default:
                break;
        }
        return price;
    }

    /// <summary>
    /// Pops the escape entry added when the window opened, then closes the window; the OK button
    /// and the purchase callback both use this path.
    /// </summary>
    public void CloseCurrentPharmacy_click()
    {
        //close current
        EscapeKeyCtr.Instance.PopOut();
        CloseCurPharmacyWindow();
    }

    public void CloseCurPharmacyWindow()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        // Animates child 1 of the open window and hides the window when the shrink ends;
        // currentOpeningWindow must already have been set by one of the open methods.
        Transform tr = currentOpeningWindow.transform.GetChild(1);
        tr.DOScale(0f, closeDuration).SetEase(animationCloseCurve).OnComplete(() =>
        {
            currentOpeningWindow.gameObject.SetActive(false);
        });
    }

    public void OpenBuyPharmacyEntry(int order)
    {
        setBuyPharmacyWindowContents(order);
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        currentOpeningWindow = buyPropWindowObj;
        buyPropWindowObj.SetActive(true);
        // The price label uses the same lookup as the purchase itself.
        price_buyProp.text = GetPrice(order).ToString();
        EscapeKeyCtr.Instance.AddDirections(() =>
        {
            CloseCurPharmacyWindow();
        });
    }

    private void setPropWindowContents(int id)
    {
        //set icon
        foreach (var item in propDescChildren.iconSpines)
        {
            item.gameObject.SetActive(false);
        }
        // Every icon is hidden, then the one at id is shown; an id outside the array throws
        // IndexOutOfRangeException.
        propDescChildren.iconSpines[id].gameObject.SetActive(true);
        //handle ok button
        propDescChildren.OK.onClick.RemoveAllListeners();
        // Listeners added from script are cleared first, so reopening the window does not stack
        // close calls.
        propDescChildren.OK.onClick.AddListener(() =>
        {
            CloseCurrentPharmacy_click();
        });
    }
    private void setBuyPharmacyWindowContents(int id)
    {
        //set icon & name
        foreach (var item in buyPropWindow.content)
        {
            item.gameObject.SetActive(false);
        }
        buyPropWindow.content[id].gameObject.SetActive(true);
        //handle buyButton
        buyPropWindow.buy.onClick.RemoveAllListeners();
        // The click captures id, so the buy button buys the potion the window was last opened
        // with.
        buyPropWindow.buy.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            buyPharmacy(id);
        });
    }
    private void buyPharmacy(int id)
    {

        int price = GetPrice(id);
        int unit = GetUnit(id);
        // The profile's diamond count is passed by reference so purchaseCheck can change it; the
        // first callback adds the potions, and the third closes the window.
        PlayerPurchase.purchaseCheck(ref GameContext.Instance.GetUserProfiles().diamond, price, () =>
        {
            switch (id)
            {
                case 0:
                    // Adds unit to the stored count, so a unit of 3 on a stored 2 leaves 5; an
                    // unset key reads as 0.
                    PlayerPrefs.SetInt("LuckyPotionAmount", unit + PlayerPrefs.GetInt("LuckyPotionAmount"));
                    GameAnalytics.NewDesignEvent("PurchaseLuckyPotion");
                    Debug.Log("PurachaseLuckyPotion");
                    break;
                case 1:
                    PlayerPrefs.SetInt("DamagePotionAmount", unit + PlayerPrefs.GetInt("DamagePotionAmount"));
                    GameAnalytics.NewDesignEvent("PurchaseDamagePotion");
                    Debug.Log("PurchaseDamagePotion");
                    break;
                case 2:
                    PlayerPrefs.SetInt("MagicPotionAmount", unit + PlayerPrefs.GetInt("MagicPotionAmount"));
                    GameAnalytics.NewDesignEvent("PurchaseMagicPotion");
                    Debug.Log("PurchaseMagicPotion");
                    break;
            }
            PharmacyCtr[] pcs = GameUITool.FindObjectsInScene<PharmacyCtr>();
            foreach (var item in pcs)
            {
                // Only the first PharmacyCtr with a matching ID is refreshed.
                if (item.ID == id)
                {
                    item.afterPurchase();
                    break;
                }
            }
        }
        , null, () =>
         {
             CloseCurrentPharmacy_click();
         });

    }

    private int GetUnit(int id)
    {
        // Uses the same id mapping as GetPrice; unknown ids give 0 units.
        int unit = 0;
        CombatItemManager cim = UnityEngine.Object.FindObjectOfType<CombatItemManager>();
        switch (id)
        {
            case 0:
                unit = cim.luckyPotionSetting.unit;
                break;
            case 1:
                unit = cim.damagePotionSetting.unit;
                break;
            case 2:
                unit = cim.magicPotionSetting.unit;
                break;
            default:
                break;
        }
        return unit;
    }
    #endregion
}
