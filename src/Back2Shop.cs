/// <summary>
/// Set before the main menu loads to open its diamond or coin store page.
/// </summary>
public static class Back2Shop
{
    public static bool gotoDiamondShop;
    public static bool gotoCoinShop;
}
