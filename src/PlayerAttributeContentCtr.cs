/*
 * Drives one upgrade row (ball, defence or passive skill) for the current role. Every figure it
 * shows comes from CardInfo, which is rebuilt on each access from the role ID and m_CardType.
 * ReInit, InitUpgradePanel and RefreshUpgradePanel push those values into the button, progress
 * bar, stars, value text and max-level marker. The upgrade click checks the lock and coins, runs
 * the card's onUpgrade callback and redraws. A role switch, and each re-enable after Start has
 * run, also trigger a redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameAnalyticsSDK;


// Attributeline
public class PlayerAttributeContentCtr : MonoBehaviour
{
    [System.Serializable]
    public struct StarsAndUpgradeCost
    {
        public GameObject gameObject2;
        public GameObject addButton;
    }

    public Sprite[] SpritesSource;

    public Image templateImage;
    [Space] public Sprite levelUp;
    public Sprite NotlevelUp;
    public Button levelUpButton;

    [Space] public Sprite upLevelFlag_Green;
    public Sprite upLevelFlag_Gray;
    public Image upLevelImage;

    [Space] public Text neededCoin;

    [Space] [Header("资源进度条")]
    public GameObject progressGameObj;
    public Image fillAmount;
    public Text currentProgress;

    [Space] public GameObject MaxText;


    [Space] public Text ItemName, skillLevel;

    public UpgradeSkillEffectCtr m_upgradeSkillEffectCtr;

    public StarsAndUpgradeCost starsAndUpgradeCost;

    private UpgradeStarCtr skillStarCtr;
    private RolesManager rolesManager;
    /// <summary>
    /// Set at the end of Start so OnEnable can tell the first activation from later ones.
    /// </summary>
    private bool afterInitialize;

    public UpgradeCardInfo CardInfo
    {
        get
        {
            // For the last role index and above, an UpgradeCardInfo with no fields set is returned
            // instead of a real card.
            if (CurrentRoleID >= rolesManager.getRoleLength() - 1)
            {
                return new UpgradeCardInfo()
                {
                    
                };
            }
            // A new pack is built on every access, so a single redraw looks up the card many
            // times; the card array is indexed by the enum value, so its order must match
            // PlayerCardType.
            var infoPack = new UpgradeWindowInfoPack();
            var cards = infoPack.GetUpgradeCard((CharID) CurrentRoleID);
            return cards[(int)m_CardType];
        }
    }
 
    #region 声明变量

    private void Awake()
    {
        // Both references are set here because InitUpgradePanel in Start already reads them.
        skillStarCtr = GetComponentInChildren<UpgradeStarCtr>();
        rolesManager = FindObjectOfType<RolesManager>();

    }

    public PlayerCardType m_CardType;

    #endregion

    #region 入口：初始化

    void Start()
    {
        InitUpgradePanel();
        levelUpButton.onClick.AddListener(() =>
        {
            switch (m_CardType)
            {
                case PlayerCardType.Ball:
                    GameAnalytics.NewDesignEvent("ClickBallupgrade");
                    break;
                case PlayerCardType.Defence:
                    GameAnalytics.NewDesignEvent("ClickBarrierupgrade");
                    break;
                case PlayerCardType.PassiveSkill:
                    GameAnalytics.NewDesignEvent("ClickMagicupgrade");
                    break;
            }
            // A locked role, and a role with too few coins, both return early and skip the
            // tutorial callback at the end.
            if (IsLock)
            {
                Debug.Log("<color=purple>先解锁该角色</color>");
                return;
            }
            // CanUpdate reflects the card's isEnable flag only; coins are checked separately
            // below.
            if (CanUpdate)
            {
                if (!IsEnoughCoin)
                {
                    Debug.Log("<color=purple>金币不足</color>");
                    GameUIController.Instance.GotoCoinStore();
                    return;
                }
                // onUpgrade is read from a freshly built card, so the upgrade itself happens
                // inside that callback.
                if (CardInfo.onUpgrade != null)
                {
                    CardInfo.onUpgrade();    
                }

                m_upgradeSkillEffectCtr.PlayEffect();

                // The stars play from Score, which is read after onUpgrade has run.
                transform.GetComponentInChildren<UpgradeStarCtr>().PlayStarAnima(Score);
                RefreshUpgradePanel();
                RedPointPoolManager.Instance.RemoveRedPointFromList("RedPointCharacter");
                AudioManager.Instance.Play(1);
                // The true argument includes inactive achievement items, so hidden entries are
                // refreshed as well.
                var achieveItems = CanvasRoot.Instance.GetComponentsInChildren<AchieveItem>(true);
                foreach (var item in achieveItems)
                {
                    item.RefreshAchieveItem();
                }
                
            }
            else
            {
                // Both shortages are checked independently, so both messages can appear for the
                // same click.
                if (!IsEnoughCoin)
                {
                    Debug.Log("<color=purple>金币不足</color>");
                }
                if (!IsEnoughStone)
                {
                    Debug.Log("<color=purple>升级石不足</color>");
                    GamePopOutTips.Instance.CreatTip((int)eNotice.LackForUpgradeStone);
                }
                DoShake shake = this.GetComponentInChildren<DoShake>(true);
                if (shake != null){
                    shake.ShakeSelf();
                }
                AudioManager.Instance.Play(AudioManager.ButtonClosed);
                RefreshUpgradePanel();
            }
            // 教学方案3新流程   20180507
            if (TutorialManager.Instance.lastStepTutorial != null)
            {
                // The callback is cleared after it runs, so it fires at most once.
                TutorialManager.Instance.lastStepTutorial();
                TutorialManager.Instance.lastStepTutorial = null;
            }
        });
        // Switching roles redraws this row against the new role's card.
        rolesManager.SwitchRoles.AddListener(()=>
        {
            RefreshUpgradePanel();
        });
        afterInitialize = true;
    }

    void SetLevelButtonActive(bool active)
    {
        levelUpButton.transform.parent.gameObject.SetActive(active);
        // For the last role index the parent is hidden whatever value active holds.
        if (RolesManager.CurrentRoleID >= rolesManager.getRoleLength() - 1)
        {
            levelUpButton.transform.parent.gameObject.SetActive(false);

        }
    }
    #endregion

    private void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so the flag skips that redraw and
        // leaves the first draw to InitUpgradePanel.
        if (afterInitialize)
        {
            RefreshUpgradePanel();    
        }
    }

    void Update()
    {

    }

    #region 外部条件
    public bool IsEnoughCoin {
            get {
                // A tie counts as enough: with a cost of 300 and 300 gold this is true.
                return CoinNeed <= GameContext.Instance.GetUserProfiles().gold;
            }
    }
    bool IsEnoughStone {
            get {
                return StoneNeed <= CurrentCardStone();
            }
    }

    int CurrentCardStone()
    {
        // Each card type reads its own stone field, and an unknown type has 0 stones.
        switch (m_CardType)
        {
            case PlayerCardType.Ball:
                return GameContext.Instance.GetUserProfiles().dmgStone;
            case PlayerCardType.Defence:
                return GameContext.Instance.GetUserProfiles().hpStone;
            case PlayerCardType.PassiveSkill:
                return GameContext.Instance.GetUserProfiles().effectStone;
            default:
                return 0;
        }
    }
    #endregion

    #region 内部变量


    #region 属性变量

    public bool CanUpdate {
            get {
                return CardInfo.isEnable;
            }
    }

    public int CurrentRoleID
    {
            get {
                return RolesManager.CurrentRoleID;
            }
    }


        
    public int CoinNeed
    {
            get
            {
                return CardInfo.goldCost;
            }
    }

    int StoneNeed
    {
            get
            {
                return  CardInfo.stoneCost;
            }
    }

    //当前升级所需拥有碎片进度
    public int CurrentProgressValue
    {
            get
            {
                return  CardInfo.stonePossessed;
            }
    }

    //当前升级所需碎片总数
    public int NeededProgressValue
    {
            get
            {
                return  CardInfo.stoneCost;
            }
    }

    //等级，经过的角色
    public int Score
    {
            get
            {
                return CardInfo.level;
            }
    }

    //是否开启皮肤按钮
    public bool IsLock
    {
            get {
                // The role comes from the static RolesManager.CurrentRoleID and indexes the
                // rolesManager instance's Roles list.
                return rolesManager.Roles[RolesManager.CurrentRoleID].IsLocked;
            }
    }

    //是否是满级别
    public bool IsMaxLevel
    {
            get
            {
                return CardInfo.isMax;
            }
    }

    //技能名称
    public string ItemNameString
    {
            get
            {
                return CardInfo.name;
            }
    }

    //技能等级数值
    public string SkillLevel
    {
            get
            {
                return CardInfo.value.ToString();
            }
    }

    public bool IsCharacterStage {
        get {
            // This searches the scene on each read.
            return FindObjectOfType<CharacterStage>() != null;
        }
    }

    #endregion

    #endregion

    #region 设置界面显示,刷新方法


    public void ReInit()
    {
        SetUpSkillButtonAppearanceLocked(IsLock);

        if (!IsLock)
            SetUpSkillButtonAppearanceUnlock(CanUpdate);

        SetTemplatePanleSprite(CurrentRoleID);
        SetNeededCoin(CoinNeed);
        SetProgress(CurrentProgressValue, NeededProgressValue);
        SetScore(Score);
        setTextName(ItemNameString);
        SetSkillLevel(SkillLevel);
        ReachMaxLevel(IsMaxLevel);
    }


    void setBuyStoneBtn()
    {
    }

    void InitUpgradePanel()
    {
        // The locked setup always runs first and hides the button's parent, and the unlocked setup
        // shows it again only for an unlocked role.
        SetUpSkillButtonAppearanceLocked(IsLock);

        if (!IsLock)
            SetUpSkillButtonAppearanceUnlock(CanUpdate);

        // The first draw picks the sprite by the profile's curBullet, while later redraws use
        // CurrentRoleID; both must be valid indexes into SpritesSource.
        SetTemplatePanleSprite(GameContext.Instance.GetUserProfiles().curBullet);
        SetNeededCoin(CoinNeed);
        SetProgress(CurrentProgressValue, NeededProgressValue);
        SetScore(Score);
        setTextName(ItemNameString);
        SetSkillLevel(SkillLevel);
        ReachMaxLevel(IsMaxLevel);
    }

    public void RefreshUpgradePanel()
    {
        SetUpSkillButtonAppearanceLocked(IsLock);

        if (!IsLock)
            SetUpSkillButtonAppearanceUnlock(CanUpdate);

        SetTemplatePanleSprite(CurrentRoleID);
        SetNeededCoin(CoinNeed);
        SetProgress(CurrentProgressValue, NeededProgressValue);
        SetScore(Score);
        setTextName(ItemNameString);
        SetSkillLevel(SkillLevel);
        // Unlike ReInit, this also refreshes the player info bar, so a coin spend shows at once.
        GameUIController.Instance.RefreshUserInfo();
        ReachMaxLevel(IsMaxLevel);
    }

    void SetTemplatePanleSprite(int currentRoleID)
    {
        // SetNativeSize resizes the image to match each role's sprite.
        templateImage.sprite = SpritesSource[currentRoleID];
        templateImage.SetNativeSize();
    }

    // 设置升级按钮显示状态： 已解锁 未解锁
    void SetUpSkillButtonAppearanceLocked(bool isLock)
    {
        levelUpButton.gameObject.SetActive(!isLock);
        SetLevelButtonInteractive(!isLock);
        upLevelImage.sprite = isLock ? upLevelFlag_Gray : upLevelFlag_Green;
        if (!isLock)
        {
            upLevelImage.GetComponent<DOTweenAnimation>().DOPlay();
        }
        else
        {
            upLevelImage.GetComponent<DOTweenAnimation>().DOPause();
            upLevelImage.GetComponent<DOTweenAnimation>().DORewind();
        }
        levelUpButton.image.SetNativeSize();
        upLevelImage.SetNativeSize();


        neededCoin.color = isLock ? new UnityEngine.Color(0.5019608f, 0.5254902f, 0.6392157f) : Color.white;

        // The parent is hidden here, and SetUpSkillButtonAppearanceUnlock turns it back on when
        // the role is unlocked.
        SetLevelButtonActive(false);
    } 

    // 设置升级按钮 可不可升级
    void SetUpSkillButtonAppearanceUnlock(bool canUpdate)
    {
        SetLevelButtonActive(true);
        // The button and the progress bar swap places: an upgradable card shows the button, and
        // any other card shows the stone progress.
        levelUpButton.gameObject.SetActive(canUpdate);
        progressGameObj.SetActive(!canUpdate);
        upLevelImage.sprite = !canUpdate ? upLevelFlag_Gray : upLevelFlag_Green;

        if (canUpdate)
        {
            upLevelImage.GetComponent<DOTweenAnimation>().DOPlay();
            LevelUpButtonSetAnima(ButtonAnimation.MouseDown);
        }
        else
        {
            upLevelImage.GetComponent<DOTweenAnimation>().DOPause();
            upLevelImage.GetComponent<DOTweenAnimation>().DORewind();
            LevelUpButtonSetAnima(ButtonAnimation.Vibration);
        }

        levelUpButton.image.SetNativeSize();
        upLevelImage.SetNativeSize();

        // A card that cannot be upgraded shows the cost in the same fixed colour used for a locked
        // role, instead of white.
        neededCoin.color = !canUpdate ? new UnityEngine.Color(0.5019608f, 0.5254902f, 0.6392157f) : Color.white;
    }

    // 升级按钮特效
    void LevelUpButtonSetAnima(ButtonAnimation anima)
    {
        // Vibration turns off the button's state transition, MouseDown switches to animation
        // transitions, and any other value leaves the transition unchanged.
        switch (anima)
        {
            case ButtonAnimation.Vibration:
                levelUpButton.transition = Selectable.Transition.None;
                break;

            case ButtonAnimation.MouseDown:
                levelUpButton.transition = Selectable.Transition.Animation;
                break;

            default:
                break;
        }
    }

    void SetNeededCoin(int need)
    {
        neededCoin.text = need.ToString();
    }

    //进度条
    void SetProgress(int currentValue, int needValue)
    {
        currentProgress.text = currentValue + "/" + needValue;
        // A stone cost of zero (the placeholder's empty card) shows an empty bar.
        fillAmount.fillAmount = needValue == 0 ? 0 : (float)currentValue / needValue;
    }

    //星星
    void SetScore(int score)
    {
        skillStarCtr.SetScore(score);
    }
    //名字
    void setTextName(string name)
    {
    }
    //数值(暴击倍数， 血量)
    void SetSkillLevel(string lv)
    {
        // Passive skill values get a percent sign, for example 15 becomes 15%.
        if(m_CardType == PlayerCardType.PassiveSkill)
            skillLevel.text = lv + "%";
        else{
            skillLevel.text = lv;
        }

    }

    //等级达到最大
    void ReachMaxLevel(bool isMaxLevel)
    {
        // This runs last in each redraw, so its raycast setting overrides the one made by the lock
        // setup; a max-level card hides the stars, the cost and the progress bar.
        MaxText.SetActive(isMaxLevel);

        GameUITool.SetActive(!isMaxLevel, starsAndUpgradeCost.gameObject2, starsAndUpgradeCost.addButton);

        SetLevelButtonInteractive(!isMaxLevel);

        if (isMaxLevel)
        {
            progressGameObj.SetActive(false);
        }
        else
        {
            setBuyStoneBtn();
        }
    }

    //能否显示技能升级金币和露珠的值
    void SetLevelButtonInteractive(bool active)
    {
        levelUpButton.image.raycastTarget = active;
    }

    public bool HasNewUpgradeItem()
    {
        // True only when the role is unlocked, the card is enabled, the coins are enough, and no
        // CharacterStage is in the scene; stones are not checked here.
        bool hasNewItem = false;
        if (!IsLock)
        {
            if (CanUpdate)
            {
                if (IsEnoughCoin)
                {
                    if (!IsCharacterStage)
                    {
                        hasNewItem = true;
                    }
                }
            }
        }
        return hasNewItem;
    }
        #endregion

}
