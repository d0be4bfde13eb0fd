using UnityEngine;

/// <summary>
/// The player's language: 0 En, 1 Zh, 2 ZhFan, 3 Fa, 4 De, 5 XiBanYa, 6 PuTaoYa, 7 TuerQi, 8 Russian.
/// Kept in PlayerPrefs under "LanguageID".
/// </summary>
public static class LanguageIDRecord
{
    public static int LanguageID
    {
        get { return PlayerPrefs.GetInt("LanguageID", 0); }
        set
        {
            PlayerPrefs.SetInt("LanguageID", value);
            PlayerPrefs.Save();
        }
    }
}
