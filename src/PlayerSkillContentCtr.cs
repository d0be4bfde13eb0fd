/*
 * Fills a skill upgrade panel for the current role and one card type. Awake finds the child
 * UpgradeStarCtr and the scene's RolesManager. Start fills the panel, then refills it whenever the
 * level-up button is clicked or RolesManager raises SwitchRoles. Coins, progress and score come
 * from constant properties, so each refill differs only in the role sprite.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkillContentCtr : MonoBehaviour
{
    #region member variable
    public Sprite[] SpritesSource;

    public Image templateImage;

    [Space]
    public Sprite levelUp;
    public Sprite NotlevelUp;
    public Button levelUpButton;

    [Space]
    public Sprite upLevelFlag_Green;
    public Sprite upLevelFlag_Gray;
    public Image upLevelImage;

    [Space]
    public Text neededCoin;

    [Space]
    public GameObject progressGameObj;
    public Image fillAmount;
    public Text currentProgress;

    private UpgradeStarCtr skillStarCtr;
    private RolesManager rolesManager;

    /// <summary>
    /// retrave player want to upgrade which card type,info from current player role.
    /// </summary>
    public PlayerCardType m_CardType;
    #endregion

    /// <summary>
    /// Builds a new UpgradeWindowInfoPack on every read and indexes the role's card list by
    /// m_CardType's enum value, so that list must be longer than that value.
    /// </summary>
    public UpgradeCardInfo CardInfo
    {
        get
        {
            UpgradeWindowInfoPack upgradeWindowInfoPack = new UpgradeWindowInfoPack();
            List<UpgradeCardInfo> curUpCards = upgradeWindowInfoPack.GetUpgradeCard((CharID)CurrentRoleID);
            return curUpCards[(int)m_CardType];
        }
    }

    private void Awake()
    {
        skillStarCtr = GetComponentInChildren<UpgradeStarCtr>();
        rolesManager = FindObjectOfType<RolesManager>();
    }

    private void Start()
    {
        InitUpgradePanel();

        levelUpButton.onClick.AddListener(() => {
            RefreshUpgradePanel();
        });

        rolesManager.SwitchRoles.AddListener(() => {
            RefreshUpgradePanel();
        });
    }

    private void Update()
    {
        
    }

    #region current player info

    public bool CanUpdate
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Reads the static role ID on RolesManager; it indexes SpritesSource, which needs an entry for
    /// every role ID.
    /// </summary>
    public int CurrentRoleID
    {
        get
        {
            return RolesManager.CurrentRoleID;
        }
    }

    public int CoinNeed
    {
        get
        {
            return 10;
        }
    }

    public int CurrentProgressValue
    {
        get
        {
            return 8;
        }
    }

    public int NeededProgressValue
    {
        get
        {
            return 19;
        }
    }

    public int Score
    {
        get
        {
            return 3;
        }
    }

    /// <summary>
    /// An auto-property that defaults to false; nothing here sets it.
    /// </summary>
    public bool IsLock { set;get;}
    #endregion

    private void InitUpgradePanel()
    {
        SetUpSkillButtonState(IsLock);
        SetTemplatePanleSprite(CurrentRoleID);
        // Runs after SetUpSkillButtonState and overwrites the same two sprites, so with CanUpdate
        // true the panel shows levelUp and the green flag whatever IsLock is; only the coin text
        // color still follows IsLock.
        SetUpSkillButtonAppearance(CanUpdate);
        SetNeededCoin(CoinNeed);
        SetProgress(CurrentProgressValue, NeededProgressValue);
        SetScore(Score);
    }

    #region Refresh data on panel
    public void RefreshUpgradePanel()
    {
        SetUpSkillButtonState(IsLock);
        SetTemplatePanleSprite(CurrentRoleID);
        SetUpSkillButtonAppearance(CanUpdate);
        SetNeededCoin(CoinNeed);
        SetProgress(CurrentProgressValue, NeededProgressValue);
        SetScore(Score);
    }
    #endregion

    #region set data to panel
    
    /// <summary>
    /// fetch the current panel`s source from spritesources by current roleID
    /// </summary>
    /// <param name="currtRoleID">this id will be the unique ID of every role </param>
    private void SetTemplatePanleSprite(int currtRoleID)
    {
        templateImage.sprite = SpritesSource[currtRoleID];
        templateImage.SetNativeSize();
    }
    
    /// <summary>
    /// set upgrade button on control picture 
    /// </summary>
    /// <param name="isLock">is the player can not use the skill(false)</param>
    private void SetUpSkillButtonState(bool isLock)
    {
        levelUpButton.image.sprite =  isLock == false ? NotlevelUp : levelUp;
        upLevelImage.sprite = isLock == false ? upLevelFlag_Gray : upLevelFlag_Green;
        levelUpButton.image.SetNativeSize();
        upLevelImage.SetNativeSize();
        // False gives the color (128, 134, 163)/255, about (0.50, 0.53, 0.64); true gives white.
        neededCoin.color = isLock == false ? new Color(128 / (float)255, 134 / (float)255, 163 / (float)255) : Color.white ;
    }
    
    /// <summary>
    /// set upgrade button on touch picture
    /// </summary>
    /// <param name="canUpdate"> can player afford</param>
    private void SetUpSkillButtonAppearance(bool canUpdate)
    {
        levelUpButton.image.sprite = canUpdate == false ? NotlevelUp : levelUp;
        levelUpButton.image.SetNativeSize();
        upLevelImage.sprite = canUpdate == false ? upLevelFlag_Gray : upLevelFlag_Green;
        upLevelImage.SetNativeSize();
    }

    private void SetNeededCoin(int need)
    {
        neededCoin.text = need.ToString();
    }

    private void SetProgress(int currentValue, int needValue)
    {
        currentProgress.text = currentValue + "/" + needValue;
        // The float cast avoids integer division: 8 and 19 give the text "8/19" and a fill of
        // about 0.42, where integer division would give 0.
        fillAmount.fillAmount = (float)currentValue / needValue;
    }
    
    private void SetScore(int score)
    {
        // Throws if Awake found no UpgradeStarCtr among the children.
        skillStarCtr.SetScore(score);
    }

    #endregion
}
