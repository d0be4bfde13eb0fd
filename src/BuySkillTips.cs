/*
 * Drives an in-battle purchase panel for an item priced in diamonds. An add button opens the
 * panel, and it is visible while the combat purchase service reports the item available. The panel
 * then shows either a buy button or a greyed can't-buy state, depending on whether the user's
 * diamonds cover gzPrice. A successful buy reports completion to the purchase service, refreshes
 * every WinLosePaneCallBack and rebuilds the controls. The observer callback runs the same
 * rebuild, and Update re-checks the add button each frame and closes the panel on presses that
 * miss its buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class BuySkillTips : MonoBehaviour,IObserver {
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

    public bool ShowAddButton { get { return GameContext.Instance.combatPurchase.IsGZPurchaseAvailable(); } }
    /// <summary>
    /// True when diamonds minus the price is zero or more, so a balance of exactly the price (30
    /// against 30) still counts as enough.
    /// </summary>
    public bool EnoughDiamondBuyMagicEnergy { get { return GameContext.Instance.GetUserProfiles().Diamond - GameContext.Instance.combatPurchase.gzPrice >= 0 ? true : false; } }

    /// <summary>
    /// Resets to the closed state: the panel is hidden, and the buy button and the can't-buy object
    /// get opposite visibility. The add button is hidden and then shown again only if the item is
    /// available.
    /// </summary>
    void InitObjects()
    {
        BuyEnergyTips.SetActive(false);
        AddMagicEnergyBtn.gameObject.SetActive(false);
        UseDiamondBuyBtn.gameObject.SetActive(EnoughDiamondBuyMagicEnergy);
        CannotBuy.SetActive(!EnoughDiamondBuyMagicEnergy);
        SetMoreEnergyBtn();
        diamond.text = diamondCannotBuy.text = GameContext.Instance.combatPurchase.gzPrice.ToString();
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
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickInGameBuySuperball");
            BuyEnergyTips.SetActive(true);
        });


        //花钻石购买
        UseDiamondBuyBtn.onClick.AddListener(buyEnergy);

        grayButton.onClick.AddListener(() =>
        {
            GamePopOutTips.Instance.CreatTip(0);
            AudioManager.Instance.Play(AudioManager.ButtonClosed);
            // Shakes the first DoShake found on this object or its children.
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
            Debug.Log("增加能量");

            GameContext.Instance.combatPurchase.OnPurchaseGZComplete();

            // FindObjectsOfTypeAll also returns inactive objects, so panels that are currently
            // hidden are refreshed too.
            var panels = Resources.FindObjectsOfTypeAll(typeof(WinLosePaneCallBack));
            foreach (WinLosePaneCallBack panel in panels)
            {
                panel.BackRoundRefreshAsset();
            }
        }
        // Runs whether or not the purchase went through, so the panel closes and the price and
        // button states are refreshed after every buy press.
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
            foreach (RaycastResult result in results)
            {
                Debug.Log(result);
                if (result.gameObject.name == "buyBtn")
                {
                    isClickOnBuy = true;
                }
                if (result.gameObject.name == "CannotBuy")
                {
                    isClickOnCannotBuy = true;
                }
            }

            // The panel closes if the press missed buyBtn while the buy button is showing, or
            // missed CannotBuy while the grey button is showing.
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
