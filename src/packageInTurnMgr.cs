/*
 * Decides which gift-pack buttons show and rotates two of them daily. State lives in PlayerPrefs:
 * NewBiePackageEnable, plus ResourcesEnable and LightningEnable, where 1 shows a pack, -1 hides it
 * within the rotation, 2 marks it bought and -2 is the unset default. While one of the pair is 1
 * and the other -1, both flip sign every 24 hours. Buying either pack sets it to 2 and pins the
 * other at 1. The newbie pack hides the other two until its timer runs out or it is bought, which
 * starts the rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class packageInTurnMgr : MonoBehaviour
{
    #region Public
    /// <summary>
    /// 新手礼包界面
    /// </summary>
    [SerializeField]
    GameObject newBie;

    /// <summary>
    /// 资源礼包界面
    /// </summary>
    [SerializeField]
    GameObject resources;

    /// <summary>
    /// 精华礼包
    /// </summary>
    [SerializeField]
    GameObject Lightning;

    /// <summary>
    /// 轮回时间差
    /// </summary>
    TimeSpan inturnTimeSpan;

    /// <summary>
    /// 精华礼包购买界面
    /// </summary>
    [SerializeField]
    GameObject buylightningWindow;

    /// <summary>
    /// 精华礼包购买界面倒计时
    /// </summary>
    [SerializeField]
    Text lightningWindowCoutDownText;

    /// <summary>
    /// 内容
    /// </summary>
    [SerializeField]
    GameObject content;

    public static UnityAction OnLightingBuySuccess;  // 精华礼包购买成功
    #endregion

    #region Unity 生命周期
    // Use this for initialization
    void Start()
    {
        // The purchase checks run before init so that the first layout already reflects packs
        // bought earlier. Each check writes a one-time PlayerPrefs flag so it acts only once.
        IfHasBuyLightning();//检查是否已购买雷电礼包，如果是，调用已购买成功的方法
        IfHasBuyGrowUp();//检查是否已购买成长礼包
        IfHasBuyNovicePack();
        // Invoked by method name every second from the start, so renaming updateNewBie24hours
        // silently stops the newbie timer.
        InvokeRepeating("updateNewBie24hours", 0, 1);// 每秒更新新手礼包倒计时
        init();
        newBie.GetComponent<Button>().onClick.AddListener(() => { GameUIController.Instance.GotoPackageStore(); });
        resources.GetComponent<Button>().onClick.AddListener(() => { GameUIController.Instance.GotoPackageStore(); });
        Lightning.GetComponent<Button>().onClick.AddListener(() => { OpenLightningPackage(); });
    }

    // Update is called once per frame
    void Update()
    {
        if (isInTurn())
        {
            check24HoursInturn();
        }
    }
    #endregion

    /// <summary>
    /// 是否处于循环周期内
    /// </summary>
    /// <returns></returns>
    private bool isInTurn()
    {
        // The product is -1 only for the pairs (1, -1) and (-1, 1). The defaults (-2, -2) give 4,
        // and any pair holding a 2 or a -2 never gives -1.
        bool result = LightningEnable * ResourcesEnable == -1;
        return result;
    }


    /// <summary>
    /// 新手礼包是否显示
    /// </summary>
    /// <returns></returns>
    public int NewBiePackageEnable
    {
        get
        {
            // The key starts with a space. Every read and write of this flag, here and in
            // IfHasBuyNovicePack, must use the same spelling.
            int value = PlayerPrefs.GetInt(" NewBiePackageEnable");
            return value;
        }
        set
        {
            PlayerPrefs.SetInt(" NewBiePackageEnable", value);
            if (value == 1)
            {
                // Setting 1 ends the newbie phase: the rotation starts and the layout is rebuilt.
                startInTurn();
                init();
            }
        }
    }
    /// <summary>
    /// 检查是否已购买新手礼包
    /// </summary>
    private void IfHasBuyNovicePack()
    {
        StoreProfile storeProfile = GameContext.Instance.GetStoreProfiles();
        // isNovicePackSold comes from the store profile. The startInTurn flag keeps the rotation
        // from restarting on later launches.
        if (storeProfile.isNovicePackSold != 0 && PlayerPrefs.GetInt("startInTurn") == 0)
        {
            PlayerPrefs.SetInt(" NewBiePackageEnable", 1);
            startInTurn();
            init();
            PlayerPrefs.SetInt("startInTurn", 1);
        }
    }
    public string TimeInTurnStamp
    {
        get
        {
            return PlayerPrefs.GetString("StartInTurn", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("StartInTurn", value);
        }
    }

    /// <summary>
    /// 开始循环计时
    /// </summary>
    private void startInTurn()
    {
        LightningEnable = 1;
        ResourcesEnable = -1;
        // Saved as DateTime.ToString text, which check24HoursInturn passes to
        // GameTime.IsPassedHours to measure elapsed time.
        TimeInTurnStamp = System.DateTime.Now.ToString();
    }

    /// <summary>
    /// 资源礼包是否显示
    /// </summary>
    public int ResourcesEnable
    {
        get
        {
            return PlayerPrefs.GetInt(" ResourcesEnable", -2);
        }
        set
        {
            PlayerPrefs.SetInt(" ResourcesEnable", value);
            // Buying this pack pins the Lightning pack at 1 unless it was bought too. Either way
            // the pair leaves the rotation, because the product is no longer -1.
            if (value == 2)
            {
                if (LightningEnable != 2)
                {
                    LightningEnable = 1;
                    init();
                }
            }
        }
    }

    /// <summary>
    /// 是否已经购买成长礼包
    /// </summary>
    /// <returns></returns>
    private void IfHasBuyGrowUp()
    {
        StoreProfile storeProfile = GameContext.Instance.GetStoreProfiles();
        if (storeProfile.isGrowUpPackSold != 0 && PlayerPrefs.GetInt("hasSoldGrowUp") == 0)
        {
            PlayerPrefs.SetInt(" ResourcesEnable", 2);
            if (LightningEnable != 2)
            {
                LightningEnable = 1;
                init();
            }
            PlayerPrefs.SetInt("hasSoldGrowUp", 1);
        }
    }

    /// <summary>
    /// 精华礼包是否显示
    /// </summary>
    public int LightningEnable
    {
        get
        {
            return PlayerPrefs.GetInt(" LightningEnable", -2);
        }
        set
        {
            PlayerPrefs.SetInt(" LightningEnable", value);
            if (value == 2)
            {
                if (ResourcesEnable != 2)
                {
                    ResourcesEnable = 1;
                    init();
                }
            }
        }
    }

    /// <summary>
    /// 是否已经购买闪电礼包
    /// </summary>
    /// <returns></returns>
    private void IfHasBuyLightning()
    {
        StoreProfile storeProfile = GameContext.Instance.GetStoreProfiles();
        if (storeProfile.isThunderPackSold != 0 && PlayerPrefs.GetInt("hasSoldLightning") == 0)
        {
            PlayerPrefs.SetInt(" LightningEnable", 2);
            if (ResourcesEnable != 2)
            {
                ResourcesEnable = 1;
                init();
            }

            PlayerPrefs.SetInt("hasSoldLightning", 1);
        }
    }

    private bool newBiePackageEnable()
    {
        bool result;
        // An unset key reads as 0, so a new player sees the newbie pack.
        result = NewBiePackageEnable == 0 ? true : false;
        return result;
    }

    private bool resourcesEnable()
    {
        bool result = false;
        result = ResourcesEnable == 1 ? true : false;
        return result;
    }

    private bool lightningEnable()
    {
        bool result = false;
        result = LightningEnable == 1 ? true : false;
        return result;
    }

    /// <summary>
    /// 初始化界面显示
    /// </summary>
    public void Init()
    {
        init();
    }

    private void init()
    {
        // The newbie pack shows alone. The other two appear only once it is disabled, each when
        // its value is exactly 1.
        if (newBiePackageEnable())
        {
            newBie.SetActive(true);
            resources.SetActive(false);
            Lightning.SetActive(false);
        }
        else
        {
            newBie.SetActive(false);
            resources.SetActive(resourcesEnable());
            Lightning.SetActive(lightningEnable());
        }
    }

    /// <summary>
    /// 检查是否已经过了24小时，过了则切换礼包显示
    /// </summary>
    private void check24HoursInturn()
    {
        if (isInTurn())
        {
            // 判断是否过了24小时
            if (GameTime.IsPassedHours(System.DateTime.Now, TimeInTurnStamp, 24, ref inturnTimeSpan))
            {
                TimeInTurnStamp = System.DateTime.Now.ToString();
                // Flipping both signs swaps (1, -1) to (-1, 1), so the product stays -1 and the
                // rotation continues.
                ResourcesEnable *= -1;
                LightningEnable *= -1;
            }

            if (LightningEnable == 1)
            {
                // Hours come from TotalHours, so a span of 1 day 2 h 5 min 9 s shows as 26:05:09
                // rather than wrapping.
                lightningWindowCoutDownText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)inturnTimeSpan.TotalHours, inturnTimeSpan.Minutes, inturnTimeSpan.Seconds);
            }

            resources.SetActive(resourcesEnable());
            Lightning.SetActive(lightningEnable());
        }
    }

    /// <summary>
    /// 打开精华礼包购买界面
    /// </summary>
    public void OpenLightningPackage()
    {
        buylightningWindow.gameObject.SetActive(true);
        // Hands EscapeKeyCtr a callback that closes the window through CloseAnime.
        SolbeLor.Singleton<EscapeKeyCtr>.Instance.AddDirections(() =>
        {
            GameUIController.Instance.CloseAnime(content.transform, () => { buylightningWindow.SetActive(false); }, false);
        });
    }

    /// <summary>
    /// 关闭精华礼包
    /// </summary>
    public void CloseLightning()
    {
        GameUIController.Instance.CloseAnime(content.transform, () => { buylightningWindow.SetActive(false); }, true);
    }

    /// <summary>
    /// 购买精华礼包
    /// </summary>
    public void BuyLightningPackage()
    {
        GameContext.Instance.storeConfig.BuyThunderPackRequest();
        // The static callback is replaced on each purchase request; whoever invokes it after a
        // successful purchase runs showPurchasedDetail.
        OnLightingBuySuccess = showPurchasedDetail;//购买成功的函数在应用层回调
    }

    private void showPurchasedDetail()
    {
        GetLightingRole();
        AwardsForPlayer awards = new AwardsForPlayer();
        awards.contentInfoDic.Add(AwardsForPlayer.AwardItem.coin, 4000);
        awards.contentInfoDic.Add(AwardsForPlayer.AwardItem.diamond, 50);
        PlayerPurchase.ShowDetail(awards);

        // The amounts granted match the 4000 coins and 50 diamonds shown in the award panel just
        // above.
        GameContext.Instance.GetUserProfiles().Gold += 4000;
        GameContext.Instance.GetUserProfiles().Diamond += 50;
        // Marks the pack bought. The setter sets ResourcesEnable to 1 unless it is already 2,
        // which ends the rotation.
        LightningEnable = 2;
        init();
        GameUIController.Instance.CloseAnime(content.transform, () => { buylightningWindow.SetActive(false); }, false);
    }
    #region Private
    TimeSpan newBie24HoursSpan;
    private void updateNewBie24hours()
    {
        // Time remaining until the stored First24hDateTime. Once it reaches zero or less while the
        // flag is 0, the setter starts the rotation; later ticks find the flag at 1 and do
        // nothing.
        newBie24HoursSpan = System.Convert.ToDateTime(GameContext.First24hDateTime) - DateTime.Now;
        if (newBie24HoursSpan.TotalSeconds <= 0 && NewBiePackageEnable == 0)
        {
            NewBiePackageEnable = 1;
            return;
        }
    }
    #endregion
    #region Common Methods
    /// <summary>
    /// 获取新精灵
    /// </summary>
    private void GetLightingRole()
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/GetNewRole"), GameObject.Find("Canvas").transform) as GameObject;
        GetNewRolePanel getNewRolePanel = go.GetComponent<GetNewRolePanel>();
        getNewRolePanel.DisplayNewRole(2);

        getNewRolePanel.GetNewRole.AddListener(delegate ()
        {
            // Every RoleCtr in the scene whose ID is Lighting is unlocked and refreshed, then
            // every PlayerAttributeContentCtr refreshes its upgrade panel.
            RoleCtr[] roles = GameUITool.FindObjectsInScene<RoleCtr>();
            foreach (var role in roles)
            {
                if (role.m_RoleID == RoleCtr.RoleID.Lighting)
                {
                    role.M_Unlockchar.Unlock.Invoke();//获取精灵
                    role.RefereshRole();
                }
            }

            PlayerAttributeContentCtr[] panels = GameUITool.FindObjectsInScene<PlayerAttributeContentCtr>();
            foreach (var panel in panels)
            {
                panel.RefreshUpgradePanel();
            }
        });
    }
    #endregion


}
