/// <summary>
/// 商品
/// </summary>
public enum GoodsId
{
    /// <summary>
    /// Values are implicit, so FreePack1 is 0 and GoldPack1699 is 17; inserting a member shifts
    /// every later value.
    /// </summary>
    FreePack1,
    FreePack2,
    FreePack3,
    skillPack199,
    NovicePack199,
    NovicePack499,
    Stamina699,
    GrowPack999,
    LuxuryPack1699,
    ExtraValuePack2999,
    diamondPack199,
    diamondPack499,
    diamondPack999,
    diamondPack1699,
    GoldPack199,
    GoldPack499,
    GoldPack999,
    GoldPack1699
}
