using System;
using UnityEngine;

/// <summary>
/// 存档
/// </summary>
[System.Serializable]
public class UserProfiles
{
    /// <summary>
    /// 幽灵怪的获得与否
    /// </summary>
    public int huoyanUnlock;
    /// <summary>
    /// 暗影怪的获得与否
    /// </summary>
    public int leidianUnlock;
    /// <summary>
    /// 烈焰怪的获得与否
    /// </summary>
    public int hanbingUnlock;

 
    /// <summary>
    /// 傲霜怪的生命+？
    /// </summary>
    public int HPLevel_aoshu;
    /// <summary>
    /// 猎魔人的生命+？
    /// </summary>
    public int HPLevel_huoyan;

    /// <summary>
    /// 幻影怪的生命+？
    /// </summary>
    public int HPLevel_leidian;

    /// <summary>
    /// 暗影怪的生命+？
    /// </summary>
    public int HPLevel_hanbing;
    
    /// <summary>
    /// 傲霜怪的伤害+？
    /// </summary>
    public int bulletLevel_aoshu;

    /// <summary>
    /// 猎魔人的伤害+？
    /// </summary>
    public int bulletLevel_huoyan;

    /// <summary>
    /// 幻影怪的伤害+？
    /// </summary>
    public int bulletLevel_leidian;

    /// <summary>
    /// 暗影怪的伤害+？
    /// </summary>
    public int bulletLevel_hanbing;
    
    /// <summary>
    /// 傲霜怪的技能+？
    /// </summary>
    public int EffectLevel_aoshu;

    /// <summary>
    /// 猎魔人的技能+？
    /// </summary>
    public int EffectLevel_huoyan;

    /// <summary>
    /// 幻影怪的技能+？
    /// </summary>
    public int EffectLevel_leidian;

    /// <summary>
    /// 暗影怪的技能+？
    /// </summary>
    public int EffectLevel_hanbing;
    
    
    /// <summary>
    /// 拥有的灵弹的数量
    /// </summary>
    public int guoZaiAmount;

    /// <summary>
    /// 拥有的技能的数量
    /// </summary>
    public int skillAmount;

    /// <summary>
    /// 灵弹摧毁敌人时回复的魔法能量
    /// </summary>
    public int gzEnergyleft;

    /// <summary>
    /// 技能摧毁敌人时回复的魔法能量
    /// </summary>
    public int skillEnergyleft;

    /// <summary>
    /// 体力
    /// </summary>
    public int stamina = 10;

    /// <summary>
    /// 金币
    /// </summary>
    public int gold;

    /// <summary>
    /// 钻石
    /// </summary>
    public int diamond;

    /// <summary>
    /// 魔法石球
    /// </summary>
    public int magicStone;

    /// <summary>
    /// 魔法精髓石
    /// </summary>
    public int hpStone;

    /// <summary>
    /// 物理精髓石分页数
    /// </summary>
    public int dmgStone;

    /// <summary>
    /// 特效精髓石分页数
    /// </summary>
    public int effectStone;

    /// <summary>
    /// 魔法书的分页数
    /// </summary>
    public int bookPage;

    /// <summary>
    /// 是否无限体力
    /// </summary>
    public int isInfinitePower;

    /// <summary>
    /// 无限体力的开始时间
    /// </summary>
    public string startDatetime;

    /// <summary>
    /// 无限体力的截至时间
    /// </summary>
    public string dueDatetime;

    /// <summary>
    /// 上次看复活的广告时间
    /// </summary>
    public string lastReviveAdDatetime;

    /// <summary>
    /// 上次看星级额外奖励的广告时间
    /// </summary>
    public string lastStarAdDatetime;

    /// <summary>
    /// 上次看体力的广告时间
    /// </summary>
    public string lastStaminaAdDatetime;


    /// <summary>
    /// 玩家第一次使用游戏的时候切的日期
    /// </summary>
    public int firstLoginDay = default;

    /// <summary>
    /// RateUs是否显示过了l4
    /// </summary>
    public int isRateUsEverShowLevel4 = default;

    /// <summary>
    /// RateUs是否显示过了Day3
    /// </summary>
    public int isRateUsEverShowDay3 = default;

    /// <summary>
    /// 开火后RateUs是否显示过了
    /// </summary>
    public int isRateUsEverShowFire = default;

    /// <summary>
    /// RateUs是否显示过了
    /// </summary>
    public int isRated = default;

    /// <summary>
    /// 顶出灵弹的技能是否取消
    /// </summary>
    public int bulletCancel;

    /// <summary>
    /// 上次登入游戏的日期
    /// </summary>
    public string lastLoginDatetime;

    /// <summary>
    /// 本日登记的日期，使用DayOfYear
    /// </summary>
    public int lastCheckDay = default;

    /// <summary>
    /// 登入游戏次数
    /// </summary>
    public int loginTimes;

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 当前的用户等级
    /// </summary>
    public int level;

    /// <summary>
    /// 用户已通关的最大关卡
    /// </summary>
    public int curBullet;
    /// <summary>
    /// 当前章节ID
    /// </summary>
    public int curLevelIndex;
    /// <summary>
    /// 当前关卡
    /// </summary>
    public int curGameLevelIndex;
    /// <summary>
    /// 加码过的实时战绩信息
    /// </summary>
    public string encodedLevelResult;
    
    
    /// <summary>
    /// 新敌人提示记录：见过的怪物编号按位记下
    /// </summary>
    public int mobTipsRecord1 ;

    /// <summary>
    /// 对对号获得记录2 记录闯关次数达到50次
    /// </summary>
    public int mobTipsRecord2 ;


    /// <summary>
    /// 是否已经移除广告了 (>=1)表示已经移除了
    /// </summary>
    public int removeAd;

    /// <summary>
    /// Default Unity JSON-style serialisation stores public fields; the properties below only wrap
    /// them.
    /// </summary>
    public int piggyBankGold;//小猪罐里存的金币


    public UserProfiles()
    {
        // Starting values for a new save. Stamina 10 repeats the field initialiser.
        guoZaiAmount = 3;
        skillAmount = 3;
        Stamina = 10;
        Gold = 0;
        piggyBankGold = 0;
        MagicStone = 0;
        Diamond = 0;
        loginTimes = 0;
        Name = "Name";
        level = 1;
        curLevelIndex = 0;
        curGameLevelIndex = 0;
        // Starting result string made of a leading 0 and then 9s; other code decodes it, so the
        // length and characters must be kept.
        encodedLevelResult = "0999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999";//初始结算信息
        // DayOfYear restarts every year, so comparing this across a new year goes backwards.
        lastCheckDay = DateTime.Today.DayOfYear;
        firstLoginDay = DateTime.Today.DayOfYear;
        // Empty strings, not null, mark times that have not happened yet, so they can be tested
        // without a null check.
        startDatetime = string.Empty;
        dueDatetime = string.Empty;
        lastReviveAdDatetime = string.Empty;
        lastStarAdDatetime = string.Empty;
        lastStaminaAdDatetime = string.Empty;
        lastLoginDatetime = string.Empty;
    }

    public int Stamina
    {
        get => this.stamina;
        set => this.stamina = value;
    }

    public int Gold
    {
        get => this.gold;
        set => this.gold = value;
    }

    public int Diamond
    {
        get => this.diamond;
        set => this.diamond = value;
    }

    public int MagicStone
    {
        get => this.magicStone;
        set => this.magicStone = value;
    }

    public int BookPage
    {
        get => this.bookPage;
        set => this.bookPage = value;
    }
}
