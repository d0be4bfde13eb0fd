/*
 * Runs an in-battle spell purchase panel paid with diamonds. Its add button appears only while the
 * combat purchase service says a spell purchase is available, and pressing it opens the panel. The
 * panel offers either a buy button or a greyed can't-buy state, according to whether diamonds
 * cover spellPrice. Buying reports completion to the purchase service, refreshes every
 * WinLosePaneCallBack and resets the controls; the observer callback performs the same reset.
 * Update keeps the add button in sync every frame and closes the panel on presses that miss its
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class BuySpellTips : MonoBehaviour, IObserver {
    public GameObject BuyEnergyTips;
    public Button AddMagicEnergyBtn;
    public Button UseDiamondBuyBtn;
    public Button ClickotherSpaceClose;
    public Button grayButton;
    public GameObject CannotBuy;
    public int costDiamond = 10;
    public Text diamond;
    public Text diamondCannotBuy;
    UnityAction buyEnergy;
    public GraphicRaycaster m_Raycaster;
    PointerEventData m_PointerEventData;

    public bool ShowAddButton { get { return GameContext.Instance.combatPurchase.IsSpellPurchaseAvailable(); } }
    /// <summary>
    /// Enough means diamonds minus spellPrice is not negative; with 20 diamonds a price of 20
    /// passes and 21 fails.
    /// </summary>
    public bool EnoughDiamondBuyMagicEnergy { get { return GameContext.Instance.GetUserProfiles().Diamond - GameContext.Instance.combatPurchase.spellPrice >= 0 ? true : false; } }

    /// <summary>
    /// Brings the panel back to closed: the add button is first hidden, then shown again only if a
    /// purchase is available, and both price labels read spellPrice.
    /// </summary>
    void InitObjects()
    {
        BuyEnergyTips.SetActive(false);
        AddMagicEnergyBtn.gameObject.SetActive(false);
        UseDiamondBuyBtn.gameObject.SetActive(EnoughDiamondBuyMagicEnergy);
        CannotBuy.SetActive(!EnoughDiamondBuyMagicEnergy);
        SetMoreEnergyBtn();
        diamond.text = diamondCannotBuy.text = GameContext.Instance.combatPurchase.spellPrice.ToString();
    }

    void SetMoreEnergyBtn()
    {
        AddMagicEnergyBtn.gameObject.SetActive(ShowAddButton);
    }

    void Awake()
    {

    }
    private void Start()
    {
        InitObjects();

        //给UseDiamondBuyBtn增加Listener
        buyEnergy = BuyEnergy;
        //显示/隐藏-木板
        AddMagicEnergyBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickInGameBuySkill");
            BuyEnergyTips.SetActive(true);
        });


        //花钻石购买
        UseDiamondBuyBtn.onClick.AddListener(buyEnergy);

        // Registers a listener that does nothing, so pressing this button has no effect of its
        // own.
        ClickotherSpaceClose.onClick.AddListener(() => { });
        grayButton.onClick.AddListener(() =>
        {
            GamePopOutTips.Instance.CreatTip(0);
            AudioManager.Instance.Play(AudioManager.ButtonClosed);
            DoShake CanNotBuyShake = GetComponentInChildren<DoShake>();
            CanNotBuyShake.ShakeSelf();
        });
    }

    void CloseBuySkill()
    {
        BuyEnergyTips.SetActive(false);
    }

    void BuyEnergy()
    {
        if (EnoughDiamondBuyMagicEnergy)
        {
            Debug.Log("扣除钻石");

            GameContext.Instance.combatPurchase.OnPurchaseSpellComplete();
            Debug.Log("增加能量");

            // FindObjectsOfTypeAll includes inactive objects, so hidden result panels refresh as
            // well.
            var panels = Resources.FindObjectsOfTypeAll(typeof(WinLosePaneCallBack));
            foreach (WinLosePaneCallBack panel in panels)
            {
                panel.BackRoundRefreshAsset();
            }
        }
        // Always runs, even when diamonds fell short, so the panel closes after every buy press.
        InitObjects();
    }
    void Update()
    {
        SetMoreEnergyBtn();

        //点击屏幕外关闭
        if (BuyEnergyTips.activeInHierarchy && (Input.GetMouseButtonDown(0)))
        {
            //Set up the new Pointer Event
            m_PointerEventData = new PointerEventData(GetComponent<EventSystem>());
            m_PointerEventData.position = Input.mousePosition;

            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();

            //Raycast using the Graphics Raycaster and mouse click position
            m_Raycaster.Raycast(m_PointerEventData, results);

            //For every result returned, output the name of the GameObject on the Canvas hit by the Ray
            bool isClickOnBuy = false;
            bool isClickOnCannotBuy = false;

            // The loop stops at the first buyBtn hit, so a CannotBuy hit listed after it leaves
            // isClickOnCannotBuy false. With the grey button showing, that press still closes the
            // panel.
            foreach (RaycastResult result in results)
            {
                Debug.Log(result);
                if(result.gameObject.name=="buyBtn")
                {
                    isClickOnBuy = true;
                    break;
                }
                if (result.gameObject.name == "CannotBuy")
                {
                    isClickOnCannotBuy = true;
                }
            }
            
            // The panel closes if the press missed buyBtn while the buy button is active, or
            // missed CannotBuy while the grey button is active.
            if (!isClickOnBuy)
            {
                if (UseDiamondBuyBtn.gameObject.activeInHierarchy == true)
                    CloseBuySkill();
            }
            if (!isClickOnCannotBuy)
            {
                if (grayButton.gameObject.activeInHierarchy == true)
                    CloseBuySkill();
            }

        }
    }

    public void OnNotify()
    {
        InitObjects();
    }
}
