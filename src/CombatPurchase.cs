using System;

/// <summary>
/// 战斗中用钻石购买灵弹与法术次数
/// </summary>
[Serializable]
public class CombatPurchase
{
    public int gzPrice;
    public int spellPrice;

    public bool IsGZPurchaseAvailable()
    {
        throw new NotImplementedException("issue 10");
    }

    public bool IsSpellPurchaseAvailable()
    {
        throw new NotImplementedException("issue 10");
    }

    public void OnPurchaseGZComplete()
    {
        throw new NotImplementedException("issue 10");
    }

    public void OnPurchaseSpellComplete()
    {
        throw new NotImplementedException("issue 10");
    }
}
