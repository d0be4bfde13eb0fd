/// <summary>
/// 提示编号（提示表的行），接在数字编号 0-9 之后
/// </summary>
public enum eNotice
{
    LackForUpgradeStone = 10,
    PiggyNoFull = 11,
    DrinkLuckyHasLock = 12,
    DrinkAttackHasLock = 13,
    DrinkMagicHasLock = 14
}
