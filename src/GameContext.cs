/*
 * Holds the game's persistent state: four profile objects loaded on wake and saved together, plus
 * rule values set in the inspector. Scene code changes the profiles through the getters and must
 * then call a save method, since nothing is written until SaveUserProfiles, SaveStoreProfiles or
 * SaveAll runs, or the app pauses or quits. Level progress is one string with a character per
 * level, which the star, chapter and unlock queries all decode. It also times stamina recovery,
 * records first monster sightings, applies character upgrades before battle and routes purchases
 * after payment.
 */
using System;
using GooglePlayBilling;
using UnityEngine;

/// <summary>
/// 游戏全局状态与存档
/// The game's state and save, on the scene object named "GameContext" and kept across scenes. It
/// loads the profiles from PlayerPrefs when it wakes and writes them back with SaveAll.
/// </summary>
public class GameContext : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake; later copies destroy themselves.
    /// </summary>
    public static GameContext Instance;

    /// <summary>
    /// 进入战斗
    /// </summary>
    public static bool enterGame;

    /// <summary>
    /// 战斗中
    /// </summary>
    public static bool gaming;

    /// <summary>
    /// 本次启动已经进过游戏
    /// </summary>
    public static bool playerHasPlayedGame;

    /// <summary>
    /// Keys for PlayerPrefsExtend; Load also checks CryptoPrefs for per-field keys formed as key +
    /// "." + field name.
    /// </summary>
    const string UserProfilesKey = "UserProfiles";
    const string AchieveProfilesKey = "AchievementProfiles";
    const string GameConfigsKey = "GameConfigs";
    const string StoreProfileKey = "StoreProfile";
    /// <summary>
    /// Holds the start of the current recovery interval, written with DateTime.ToString and read
    /// back with Convert.ToDateTime.
    /// </summary>
    const string StaminaRecoverKey = "StaminaRecoverTime";

    /// <summary>
    /// 剩余可购买体力次数的存档键
    /// </summary>
    public const string MAX_BUY_STAMINA_TIMES = "MaxBuyStaminaTimes";

    /// <summary>
    /// 最近使用的角色
    /// </summary>
    public static int RecentlyUsedRole;

    /// <summary>
    /// 刚刚赢下的是最新一关
    /// </summary>
    public static bool WinGameOnTheLastOne;

    /// <summary>
    /// 新手礼包结束的时间：第一次读到时起 24 小时
    /// </summary>
    public static string First24hDateTime
    {
        get
        {
            // Written on the first read only, so later reads return the same deadline.
            if (!PlayerPrefs.HasKey("First24hDateTime"))
            {
                PlayerPrefs.SetString("First24hDateTime", DateTime.Now.AddHours(24).ToString());
            }
            return PlayerPrefs.GetString("First24hDateTime");
        }
    }

    /// <summary>
    /// 体力上限
    /// </summary>
    public int MAX_STAMINA = 10;

    /// <summary>
    /// 恢复一点体力的分钟数
    /// </summary>
    public int staminaRecoverMinutes = 60;

    /// <summary>
    /// 每天可购买体力的次数
    /// </summary>
    public int buyStaminaMaxTimes = 3;

    /// <summary>
    /// 魔法球（过载）解锁关卡
    /// </summary>
    public int UnlockMagicSkillLevel = 3;

    /// <summary>
    /// 法术解锁关卡
    /// </summary>
    public int UnlockSpellLevel = 10;

    /// <summary>
    /// 每关怪物血量增长
    /// </summary>
    public float hpFactor = 1.25f;

    /// <summary>
    /// 一轮连击达到 bonusStartCombo 得 1 级战斗升级，之后每多 bonusLevelUpCombo 升一级
    /// </summary>
    public int bonusStartCombo = 10;
    public int bonusLevelUpCombo = 5;

    /// <summary>
    /// 各章看广告得金币的数量
    /// </summary>
    public int[] AdGoldReward = { 100, 150, 200, 250, 300, 350, 400, 450, 500, 550 };

    /// <summary>
    /// 新敌人提示：待显示的怪物编号，-1 为无
    /// </summary>
    public int MobTipsFlag = -1;

    public bool isFullUnlock;
    public bool skipTutorial;

    public AchievementMgr achievementMgr;
    public StoreConfig storeConfig;
    /// <summary>
    /// Other scripts reach the ad manager through GameContext.Instance.admgr to check readiness and
    /// play ads.
    /// </summary>
    public AdMobMgr admgr;
    public ChestMobMgr chestMgr;
    public CombatPurchase combatPurchase;

    /// <summary>
    /// 本场战斗所选角色的子弹技能
    /// </summary>
    [NonSerialized] public BulletSkill selectedBullet;

    /// <summary>
    /// 本场战斗所选角色升级后的血量
    /// </summary>
    [NonSerialized] public int selectedHeroHp;

    /// <summary>
    /// 全部关卡的数据
    /// </summary>
    public LevelTable levelTable;

    private UserProfiles userProfiles;
    private AchievementProfiles achievementProfiles;
    private GameConfigs gameConfigs;
    private StoreProfile storeProfile;

    void Awake()
    {
        // The loading scene is entered again later; the first instance stays.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // Kept across scene loads so the loaded profiles survive them.
        DontDestroyOnLoad(gameObject);
        LoadAll();
    }

    /// <summary>
    /// Replaces the four objects, so references taken earlier from the getters point at the old
    /// ones.
    /// </summary>
    public void LoadAll()
    {
        userProfiles = Load<UserProfiles>(UserProfilesKey);
        achievementProfiles = Load<AchievementProfiles>(AchieveProfilesKey);
        gameConfigs = Load<GameConfigs>(GameConfigsKey);
        storeProfile = Load<StoreProfile>(StoreProfileKey);
    }

    /// <summary>
    /// PlayerPrefsExtend gives 0 or "" for a field never saved, so a field never saved keeps its
    /// constructor's value (stamina 10, the level result string, Completed* at -1).
    /// </summary>
    static T Load<T>(string name) where T : new()
    {
        T loaded = PlayerPrefsExtend.GetValue<T>(name);
        T start = new T();
        // Only public instance fields are visited, as GetFields does by default.
        foreach (var field in typeof(T).GetFields())
        {
            // E.g. UserProfiles.Stamina counts as never saved when "UserProfiles.Stamina" is
            // missing, and then takes the constructor's value.
            if (!CryptoPrefs.HasKey(name + "." + field.Name))
            {
                field.SetValue(loaded, field.GetValue(start));
            }
        }
        return loaded;
    }

    /// <summary>
    /// Returns the live object, so a caller's changes persist once any save runs.
    /// </summary>
    public UserProfiles GetUserProfiles()
    {
        return userProfiles;
    }

    public void SaveUserProfiles()
    {
        // Writes only the user profile; achievement and config changes wait for SaveAll.
        PlayerPrefsExtend.Save(UserProfilesKey, userProfiles);
        PlayerPrefs.Save();
    }

    public AchievementProfiles GetAchieveProfiles()
    {
        return achievementProfiles;
    }

    public GameConfigs GetGameConfigProfiles()
    {
        return gameConfigs;
    }

    public StoreProfile GetStoreProfiles()
    {
        return storeProfile;
    }

    public void SaveStoreProfiles()
    {
        PlayerPrefsExtend.Save(StoreProfileKey, storeProfile);
        PlayerPrefs.Save();
    }

    public void SaveAll()
    {
        PlayerPrefsExtend.Save(UserProfilesKey, userProfiles);
        PlayerPrefsExtend.Save(AchieveProfilesKey, achievementProfiles);
        PlayerPrefsExtend.Save(GameConfigsKey, gameConfigs);
        PlayerPrefsExtend.Save(StoreProfileKey, storeProfile);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 离开屏幕或退出时存档
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        // Saves only when going to the background, not on resume.
        if (pause)
        {
            SaveAll();
        }
    }

    void OnApplicationQuit()
    {
        SaveAll();
    }

    /// <summary>
    /// 进入战斗前应用所选角色的全部升级
    /// </summary>
    public void ApplyAllSpecialUpgrade()
    {
        // curBullet is cast straight to CharID; a value the switch doesn't list keeps the AO_SHU
        // levels set below.
        CharID id = (CharID)userProfiles.curBullet;
        CharInfoTemplate info = GetCharInfo(id);
        int hpLevel = userProfiles.HPLevel_aoshu, bulletLevel = userProfiles.bulletLevel_aoshu, effectLevel = userProfiles.EffectLevel_aoshu;
        switch (id)
        {
            case CharID.HUO_YAN:
                hpLevel = userProfiles.HPLevel_huoyan; bulletLevel = userProfiles.bulletLevel_huoyan; effectLevel = userProfiles.EffectLevel_huoyan;
                break;
            case CharID.LEI_DIAN:
                hpLevel = userProfiles.HPLevel_leidian; bulletLevel = userProfiles.bulletLevel_leidian; effectLevel = userProfiles.EffectLevel_leidian;
                break;
            case CharID.HAN_BING:
                hpLevel = userProfiles.HPLevel_hanbing; bulletLevel = userProfiles.bulletLevel_hanbing; effectLevel = userProfiles.EffectLevel_hanbing;
                break;
        }
        // The values are written onto the prefab's own component, so copies made from it
        // afterwards carry them.
        selectedBullet = info.bulletSkillPrefab.GetComponent<BulletSkill>();
        selectedBullet.Damage = info.GetBulletDamage(bulletLevel);
        selectedBullet.EffectRate = info.GetTriggerRateofLevel(effectLevel);
        selectedBullet.Magazine = info.GetBulletAmount(bulletLevel);
        selectedHeroHp = info.GetHP(hpLevel);
    }

    /// <summary>
    /// 体力恢复：每 staminaRecoverMinutes 分钟恢复一点，直到上限；返回下一点的倒计时 "mm:ss"，满或无限体力时为空
    /// </summary>
    public string UpdateStaminaRecover()
    {
        // Full or infinite stamina clears the start time, so the next drop begins a fresh
        // interval.
        if (userProfiles.isInfinitePower == 1 || userProfiles.Stamina >= MAX_STAMINA)
        {
            PlayerPrefs.DeleteKey(StaminaRecoverKey);
            return string.Empty;
        }
        DateTime now = DateTime.Now;
        string start = PlayerPrefs.GetString(StaminaRecoverKey, string.Empty);
        // The first call after stamina drops starts the interval now.
        if (start.Length == 0)
        {
            start = now.ToString();
            PlayerPrefs.SetString(StaminaRecoverKey, start);
        }
        TimeSpan left = TimeSpan.Zero;
        // Each passed interval gives one point and moves the start on by one interval.
        while (userProfiles.Stamina < MAX_STAMINA && GameTime.IsPassedMinutes(now, start, staminaRecoverMinutes, out left))
        {
            // E.g. with 60 minutes and a start 150 minutes ago, two passes add 2 points and move
            // the start 120 minutes on.
            userProfiles.Stamina++;
            start = Convert.ToDateTime(start).AddMinutes(staminaRecoverMinutes).ToString();
            PlayerPrefs.SetString(StaminaRecoverKey, start);
            // Saved on each point, so a crash mid-loop keeps the points already given.
            SaveUserProfiles();
        }
        if (userProfiles.Stamina >= MAX_STAMINA)
        {
            PlayerPrefs.DeleteKey(StaminaRecoverKey);
            return string.Empty;
        }
        // (int)TotalMinutes lets minutes go past 59, e.g. 90 minutes left shows 90:00.
        return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }

    // ---- 关卡与章节 ----

    /// <summary>
    /// 每章的关卡数
    /// </summary>
    const int LEVELS_PER_CHAPTER = 25;

    /// <summary>
    /// 关卡所在章节，从 0 开始
    /// </summary>
    public int GetChapter(int levelIndex)
    {
        // Integer division: levels 0–24 are chapter 0, level 25 starts chapter 1.
        return levelIndex / LEVELS_PER_CHAPTER;
    }

    /// <summary>
    /// 第 chapter 章（从 1 开始）得到的星数
    /// </summary>
    public int GetChapterStars(int chapter)
    {
        int stars = 0;
        // Counts from 1, unlike GetChapter: chapter 2 sums levels 25–49.
        int first = (chapter - 1) * LEVELS_PER_CHAPTER;
        for (int i = first; i < first + LEVELS_PER_CHAPTER; i++)
        {
            stars += GetLevelStars(i);
        }
        return stars;
    }

    /// <summary>
    /// 每关的三项结算；未到达的关为 null
    /// </summary>
    public bool[][] GetLevelResult()
    {
        bool[][] results = new bool[userProfiles.encodedLevelResult.Length][];
        for (int i = 0; i < results.Length; i++)
        {
            results[i] = GetLevelResult(i);
        }
        return results;
    }

    /// <summary>
    /// 一关一个字符：'9' 未到达，其余是三项结算的位（1 胜利，2 击杀足够，4 无伤）
    /// </summary>
    public bool[] GetLevelResult(int levelIndex)
    {
        string encoded = userProfiles.encodedLevelResult;
        // '9' marks an unreached level.
        if (encoded[levelIndex] == '9')
        {
            return null;
        }
        // The digit is a 3-bit mask, e.g. '5' (1+4) is a win without damage but without enough
        // kills.
        int bits = encoded[levelIndex] - '0';
        return new bool[3] { (bits & 1) != 0, (bits & 2) != 0, (bits & 4) != 0 };
    }

    public int GetLevelStars(int levelIndex)
    {
        bool[] result = GetLevelResult(levelIndex);
        int stars = 0;
        // A null result gives 0 stars.
        for (int i = 0; result != null && i < result.Length; i++)
        {
            if (result[i])
            {
                stars++;
            }
        }
        return stars;
    }

    public string[] GetLevelResultStringArray()
    {
        string encoded = userProfiles.encodedLevelResult;
        string[] arrs = new string[encoded.Length];
        for (int i = 0; i < encoded.Length; i++)
        {
            arrs[i] = encoded[i].ToString();
        }
        return arrs;
    }

    public string EncodeLevelResult(bool[] results)
    {
        int bits = 0;
        for (int i = 0; i < results.Length; i++)
        {
            if (results[i])
            {
                // Bit i follows results[i]; all three true encode to "7", the only three-star
                // code.
                bits |= 1 << i;
            }
        }
        return bits.ToString();
    }

    /// <summary>
    /// 看广告满星：本关记为三星
    /// </summary>
    public void SetLevelResult3Stars()
    {
        // Uses the level just played and saves nothing; a later save writes it.
        SetLevelResult(userProfiles.curGameLevelIndex, new bool[3] { true, true, true });
    }

    /// <summary>
    /// 胜利：保存本关的最好结算；首次通过的关计入成就并开启下一关
    /// </summary>
    public void SaveLevelResult(LevelResult result)
    {
        int level = userProfiles.curGameLevelIndex;
        int star;
        bool[] flg = result.GetStar(out star);
        // Only a higher star count overwrites, so a worse replay keeps the old flags.
        if (star > GetLevelStars(level))
        {
            SetLevelResult(level, flg);
        }
        // Only a win on the frontier level advances progress; replays of earlier levels don't.
        if (level == userProfiles.curLevelIndex)
        {
            achievementProfiles.completeLevel++;
            userProfiles.curLevelIndex++;
            string[] arrs = GetLevelResultStringArray();
            // The new level's '9' becomes '0', reached with no stars, so GetLevelResult gives
            // three falses for it instead of null.
            arrs[userProfiles.curLevelIndex] = "0";
            userProfiles.encodedLevelResult = string.Join("", arrs);
        }
        SaveAll();
    }

    /// <summary>
    /// 写入一关的结算；第一次满三星计入成就
    /// </summary>
    void SetLevelResult(int level, bool[] results)
    {
        string[] arrs = GetLevelResultStringArray();
        // Reads the old stars before the string is rewritten below; replaying a three-star level
        // adds nothing.
        if (GetLevelStars(level) < 3 && EncodeLevelResult(results) == "7")
        {
            achievementProfiles.perfectCompleteLevel++;
        }
        arrs[level] = EncodeLevelResult(results);
        userProfiles.encodedLevelResult = string.Join("", arrs);
    }

    public LevelData GetSelectedLevelData()
    {
        // curGameLevelIndex indexes the level table directly.
        return levelTable.levels[userProfiles.curGameLevelIndex];
    }

    public int GetCurrentLevelHpRequirement()
    {
        return GetSelectedLevelData().hpRequirement;
    }

    /// <summary>
    /// 怪物第一次出场时记下它（mobTipsRecord1 按编号记位）并把它设为待显示的新敌人提示
    /// </summary>
    public void UpdateMobEnterTips(int mobCode)
    {
        // Each monster code owns one bit, e.g. code 3 is bit 8.
        int bit = 1 << mobCode;
        if ((userProfiles.mobTipsRecord1 & bit) != 0)
        {
            return;
        }
        userProfiles.mobTipsRecord1 |= bit;
        SaveUserProfiles();
        // Only the latest first sighting is kept; a second new monster before the tip shows
        // replaces the first.
        MobTipsFlag = mobCode;
    }

    /// <summary>
    /// 扣除体力，不够时不扣并返回 false
    /// </summary>
    public bool DeDuctStamina(int stamina)
    {
        // E.g. 3 stamina and a cost of 5 returns false and leaves 3.
        if (userProfiles.Stamina < stamina)
        {
            return false;
        }
        userProfiles.Stamina -= stamina;
        SaveUserProfiles();
        return true;
    }

    /// <summary>
    /// 新的一天：恢复当天可购买体力的次数和看石头广告的次数
    /// </summary>
    public void CheckDayChange()
    {
        int today = DateTime.Today.DayOfYear;
        // Any stored day other than today's DayOfYear triggers the reset once, then today is
        // stored.
        if (userProfiles.lastCheckDay == today)
        {
            return;
        }
        userProfiles.lastCheckDay = today;
        SaveUserProfiles();
        // BuyHpPanelCtr.Instance must exist when this runs.
        BuyHpPanelCtr.Instance.RefreshBuyStaminaTimes();
        AdMgr.ResetStoneRecord();
    }

    // ---- 设置 ----

    /// <summary>
    /// 记下音乐音量，并用到场景里正在放的背景音乐上
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        // Nothing is saved here; the value is written by a later save.
        gameConfigs.musicVolume = volume;
        foreach (BGMVolume bgm in FindObjectsOfType<BGMVolume>())
        {
            // Each BGMVolume object needs an AudioSource.
            bgm.GetComponent<AudioSource>().volume = volume;
        }
    }

    public void SetSoundVolume(float volume)
    {
        gameConfigs.soundVolume = volume;
    }

    // ---- 角色 ----

    /// <summary>
    /// 角色信息表：Resources/CharInfo/<角色>
    /// </summary>
    public CharInfoTemplate GetCharInfo(CharID id)
    {
        // Loaded by the enum's name, e.g. CharInfo/HUO_YAN, on every call.
        return Resources.Load<CharInfoTemplate>("CharInfo/" + id);
    }

    public HPIncreItem GetHPUpgradeItem(CharID id, int level)
    {
        return GetCharInfo(id).hpUpgradeTable[level];
    }

    public BulletUpgradeItem GetBulletUpgradeItem(CharID id, int level)
    {
        return GetCharInfo(id).ballUpgradeTable[level];
    }

    public EffectUpgradeItem GetEffectUpgradeItem(CharID id, int level)
    {
        return GetCharInfo(id).effectUpgradeTable[level];
    }

    /// <summary>
    /// 角色的解锁信息：是否拥有、是否选中、解锁所需关卡与星数和当前进度、价格，以及解锁与选择的回调
    /// </summary>
    public UnlockChar SwitchUnlockChar(int roleID)
    {
        CharID id = (CharID)roleID;
        CharInfoTemplate info = GetCharInfo(id);
        UnlockChar unlock = new UnlockChar();
        unlock.type = id;
        unlock.isUnlocked = IsCharUnlocked(id);
        // Marks the character now selected for battle.
        unlock.isEnabled = userProfiles.curBullet == roleID;
        unlock.level = info.GetUnlockLevel();
        unlock.curLevel = userProfiles.curLevelIndex;
        // E.g. a frontier index of 12 against a requirement of 10 passes.
        unlock.levelCheck = unlock.curLevel >= unlock.level;
        unlock.star = info.GetUnlockStar();
        unlock.curStar = GetTotalStars();
        unlock.starCheck = unlock.curStar >= unlock.star;
        unlock.price = info.purchasePrice;
        // The delegates capture the id, so the caller can unlock or select without knowing which
        // character it is.
        unlock.Unlock = () => UnlockChar(id);
        unlock.Select = () => SelectChar(id);
        return unlock;
    }

    /// <summary>
    /// 奥术是初始角色，其余看解锁标记
    /// </summary>
    bool IsCharUnlocked(CharID id)
    {
        switch (id)
        {
            case CharID.HUO_YAN:
                return userProfiles.huoyanUnlock != 0;
            case CharID.LEI_DIAN:
                return userProfiles.leidianUnlock != 0;
            case CharID.HAN_BING:
                return userProfiles.hanbingUnlock != 0;
        }
        // AO_SHU and any unlisted id count as unlocked.
        return true;
    }

    /// <summary>
    /// 全部关卡得到的星数
    /// </summary>
    int GetTotalStars()
    {
        int stars = 0;
        // Recomputed from the string on each call.
        for (int i = 0; i < userProfiles.encodedLevelResult.Length; i++)
        {
            stars += GetLevelStars(i);
        }
        return stars;
    }

    public void UnlockChar(CharID id)
    {
        switch (id)
        {
            case CharID.HUO_YAN:
                userProfiles.huoyanUnlock = 1;
                break;
            case CharID.LEI_DIAN:
                userProfiles.leidianUnlock = 1;
                break;
            case CharID.HAN_BING:
                userProfiles.hanbingUnlock = 1;
                break;
        }
        // Writes every profile, not only the user profile.
        SaveAll();
    }

    /// <summary>
    /// 通过的关卡数与星数都达到角色的解锁要求
    /// </summary>
    public bool CheckUnlockCondition(CharID id)
    {
        UnlockChar unlock = SwitchUnlockChar((int)id);
        return unlock.levelCheck && unlock.starCheck;
    }

    public void SelectArcane()
    {
        SelectChar(CharID.AO_SHU);
    }

    public void SelectFire()
    {
        SelectChar(CharID.HUO_YAN);
    }

    public void SelectLightning()
    {
        SelectChar(CharID.LEI_DIAN);
    }

    public void SelectHanBing()
    {
        SelectChar(CharID.HAN_BING);
    }

    /// <summary>
    /// 记下所选角色，下一场战斗用它
    /// </summary>
    void SelectChar(CharID id)
    {
        // Stored as an int and cast back in ApplyAllSpecialUpgrade.
        userProfiles.curBullet = (int)id;
        // The static copy lasts only for this run.
        RecentlyUsedRole = (int)id;
        SaveUserProfiles();
    }

    /// <summary>
    /// 成就：角色升级次数加一
    /// </summary>
    public void OnUpgraded()
    {
        // Not saved here; a later save writes it.
        achievementProfiles.upGradeTimes++;
    }

    // ---- 战斗 ----

    /// <summary>
    /// 一轮发射结束：连击达到升级起点，成就的连击次数加一
    /// </summary>
    public void OnComboFinished(int combo)
    {
        // Equal counts too: with the default 10, a combo of 10 counts.
        if (combo >= bonusStartCombo)
        {
            achievementProfiles.comboTimes++;
        }
    }

    // ---- 奖励与商店 ----

    /// <summary>
    /// 领取奖励并保存；得到的金币和魔法石计入成就
    /// </summary>
    public void WithdrawReward(AchievementReward reward)
    {
        // The amounts go into the achievement totals before the reward is given.
        achievementProfiles.gainGold += reward.goldReward;
        achievementProfiles.gainMagicStone += reward.magicStoneReward;
        AchievementReward.GetReward(reward);
    }

    /// <summary>
    /// 真钱购买交给应用商店结算，付款后才发货
    /// </summary>
    public void Buy(string productId)
    {
        // Delivery happens only in OnPurchaseResult once the billing callback reports payment.
        BillingClient.LaunchPurchase(productId, OnPurchaseResult);
    }

    void OnPurchaseResult(string productId, bool paid)
    {
        // An unpaid result is logged and gives nothing.
        if (!paid)
        {
            Debug.Log("purchase not paid: " + productId);
            return;
        }
        // The piggy bank and thunder pack have their own handlers; every other product goes to the
        // store config and then marks spending.
        if (productId == PiggyBankCtr.IapProductId)
        {
            GameUITool.FindObjectInScene<PiggyBankCtr>().OnPurchaseResult();
        }
        else if (productId == StoreConfig.ThunderPackProductId)
        {
            storeConfig.OnBuyThunderSuccess();
        }
        else
        {
            storeConfig.OnBuySuccess(productId);
            SolbeLor.Singleton<StorePanelCtr>.Instance.HasSpending();
        }
    }

    /// <summary>
    /// 从 lastTime 那天起已过了 days 天
    /// </summary>
    public bool CheckDateDue(string lastTime, int days)
    {
        // An empty lastTime is never due; dates are compared by day, so a time yesterday evening
        // with days 1 is due from midnight.
        return lastTime.Length > 0 && Convert.ToDateTime(lastTime).Date.AddDays(days) <= DateTime.Today;
    }

    /// <summary>
    /// 从 lastTime 起已过了 hours 小时
    /// </summary>
    public bool CheckTimeDue(string lastTime, int hours)
    {
        TimeSpan left = TimeSpan.Zero;
        // The remaining time is not used here.
        return GameTime.IsPassedHours(DateTime.Now, lastTime, hours, ref left);
    }

    /// <summary>
    /// 距 lastTime 之后 hours 小时还剩的时间 "hh:mm:ss"，已到时为空
    /// </summary>
    public string GetTimeLeftString(string lastTime, int hours)
    {
        TimeSpan left = TimeSpan.Zero;
        // An empty lastTime also returns empty.
        if (GameTime.IsPassedHours(DateTime.Now, lastTime, hours, ref left) || lastTime.Length == 0)
        {
            return string.Empty;
        }
        // (int)TotalHours lets hours go past 23, e.g. 30 hours left shows 30:00:00.
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    // ---- 云存档 ----

    /// <summary>
    /// 用云端存档替换本地存档（各项资料、新手引导进度、药水）并保存
    /// </summary>
    public void SyncSavedGameFromClound(CloudSaveData data)
    {
        // References are replaced, so objects handed out earlier by the getters are no longer the
        // saved ones; gameConfigs keeps its local settings.
        userProfiles = data.userProfile;
        storeProfile = data.storeProfile;
        achievementProfiles = data.achieveProfile;

        // Tutorial progress goes straight into the PlayerPrefs key "Tutorial".
        PlayerPrefs.SetInt("Tutorial", data.TutorialPrgress);
        // Needs a CombatItemManager on this same object.
        CombatItemManager combat = GetComponent<CombatItemManager>();
        combat.LuckyPotionAmount = data.LuckyPotionAmount;
        combat.DamagePotionAmount = data.DamagePotionAmount;
        combat.MagicPotionAmount = data.MagicPotionAmount;
        combat.IsLuckyPotionUnlocked = data.IsLuckyPotionUnlocked;
        combat.IsDamagePotionUnlocked = data.IsDamagePotionUnlocked;
        combat.IsMagicPotionUnlocked = data.IsMagicPotionUnlocked;

        // Writes the new profiles and flushes PlayerPrefs, which includes the tutorial key.
        SaveAll();
    }
}
