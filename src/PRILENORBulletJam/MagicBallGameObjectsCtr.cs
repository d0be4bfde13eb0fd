/*
 * Controls the magic-energy skill panel on a hero. InitObjects sets which of the unlocked or
 * locked view, buy tip and buy or cannot-buy parts show, from the fixed lock flag and the
 * profile's diamonds. Start wires the buttons: open and close the buy tip, buy for diamonds, and
 * spend energy through the child GridAnimationCtr. Update keeps the add-energy button in step with
 * whether energy is ready every frame.
 */
using com.adjust.sdk;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRILENORBulletJam
{
    /// <summary>
    /// 控制魔法石英雄上的外观展示
    /// </summary>
    public class MagicBallGameObjectsCtr : MonoBehaviour
    {
        /// <summary>
        /// 技能是否解锁
        /// </summary>
        public GameObject UnlockedSkill;

        /// <summary>
        /// 技能是否加锁
        /// </summary>
        public GameObject lockedSkill;

        /// <summary>
        /// 买能量
        /// </summary>
        public GameObject BuyMagicEnergyTips;

        public Button AddMagicEnergyBtn;
        public Button UseDiamondBuyBtn;
        public Button ClcikotherSpaceClose;
        public GameObject CannotBuy;
        public Text diamond;
        public Text diamondCannotBuy;
        public Button ActiveSkillBtn;
        /// <summary>
        /// Cached in Awake from active children only, while HasEnergyToUse searches inactive
        /// children too.
        /// </summary>
        private GridAnimationCtr GridAnimationCtr;

        private UnityAction buyEnergy;

        /// <summary>
        /// Diamond price of one purchase, set per instance in the inspector; 10 unless changed.
        /// </summary>
        public int costDiamond = 10;

        /// <summary>
        /// 检查这个能量球能否发动
        /// </summary>
        public bool CanActiveThisSkill => true;

        /// <summary>
        /// 检查这个技能能否解锁
        /// </summary>
        public bool IsLock => false;

        /// <summary>
        /// 能量条写进去了就表示可以用了
        /// </summary>
        public bool HasEnergyToUse
        {
            get
            {
                // Looks the child up on every call, and Update calls this each frame.
                return GetComponentInChildren<GridAnimationCtr>(true).CanReleaseAEnergy;
            }
        }

        /// <summary>
        /// 钻石足够购买
        /// </summary>
        public bool EnoughDiamondBuyMagicEnergy =>
            (GameContext.Instance.GetUserProfiles().Diamond - costDiamond < 0) ? false : true;

        private void InitObjects()
        {
            UnlockedSkill.SetActive(!IsLock);
            lockedSkill.SetActive(IsLock);
            BuyMagicEnergyTips.SetActive(false);
            // Hidden here, then SetMoreEnergyBtn below immediately sets it from the energy state.
            AddMagicEnergyBtn.gameObject.SetActive(false);
            UseDiamondBuyBtn.gameObject.SetActive(EnoughDiamondBuyMagicEnergy);
            CannotBuy.SetActive(!EnoughDiamondBuyMagicEnergy);
            SetMoreEnergyBtn();
            // Both labels show the same current diamond count.
            diamondCannotBuy.text = diamond.text = GameContext.Instance.GetUserProfiles().Diamond.ToString();
        }

        void SetMoreEnergyBtn()
        {
            AddMagicEnergyBtn.gameObject.SetActive(!HasEnergyToUse);
        }

        private void Awake()
        {
            GridAnimationCtr = transform.GetComponentInChildren<GridAnimationCtr>();
        }

        void Start()
        {
            InitObjects();

            // Stored as an UnityAction delegate so the same one is added as the buy button's
            // listener.
            buyEnergy = BuyEnergy;

            AddMagicEnergyBtn.onClick.AddListener(delegate { BuyMagicEnergyTips.SetActive(true); });
            UseDiamondBuyBtn.onClick.AddListener(buyEnergy);
            ActiveSkillBtn.onClick.AddListener(() =>
            {
                if (CanActiveThisSkill)
                {
                    // CanActiveThisSkill is always true, so every click spends energy through the
                    // grid controller.
                    GridAnimationCtr.CostEnergy();
                }
            });

            ClcikotherSpaceClose.onClick.AddListener(delegate { BuyMagicEnergyTips.SetActive(false); });
        }

        void BuyEnergy()
        {
            
            if (EnoughDiamondBuyMagicEnergy)
            {
                Debug.Log("扣除钻石");
                // Deducts the price from the saved profile, then reports the purchase event
                // through the Adjust SDK.
                GameContext.Instance.GetUserProfiles().Diamond -= costDiamond;
                AdjustEvent adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN");
                Adjust.trackEvent(adjustEvent);
                Debug.Log("增加能量");
            }

            // Refreshes the panel even when the purchase is refused; this also hides the buy tip
            // and updates the diamond labels.
            InitObjects();
        }

        void Update()
        {
            // Keeps the add-energy button matching whether a charge is ready.
            SetMoreEnergyBtn();
        }
    }
}
