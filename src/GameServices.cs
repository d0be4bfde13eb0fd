/*
 * Converts the game's progress to and from one JSON snapshot for cloud saving. GetCurrentGameData
 * gathers the profiles held by GameContext, the potion counts and unlock ints from the
 * CombatItemManager, and the tutorial progress from PlayerPrefs into a CloudSaveData.
 * SerializeSaveData turns that object into indented JSON. In the other direction,
 * DeSerializeSaveData rebuilds the object and SyncGameDataToLocal passes it back to GameContext to
 * apply.
 */
using GameAnalyticsSDK;
using Newtonsoft.Json;
using UnityEngine;

public class CloudSaveData
{

    public UserProfiles userProfile;

    public StoreProfile storeProfile;


    public AchievementProfiles achieveProfile;

    // playerPrefs本身保存的数据
    public int TutorialPrgress;
    public int LuckyPotionAmount;
    public int DamagePotionAmount;
    public int MagicPotionAmount;

    public int IsLuckyPotionUnlocked;
    public int IsDamagePotionUnlocked;
    public int IsMagicPotionUnlocked;


}
public static class CloudSaveService
{


    public static CloudSaveData DeSerializeSaveData(string json)
    {

        return JsonConvert.DeserializeObject<CloudSaveData>(json);
    }
    public static string SerializeSaveData(CloudSaveData data)
    {
        return JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);
    }

    public static CloudSaveData GetCurrentGameData()
    {
        GameContext context = GameContext.Instance;
        // Needs a scene object named exactly "GameContext" that carries a CombatItemManager; if
        // Find returns null, GetComponent throws before any data is collected.
        CombatItemManager combat = GameObject.Find("GameContext").GetComponent<CombatItemManager>();

        var data = new CloudSaveData();

        data.userProfile = context.GetUserProfiles();

        data.storeProfile = context.GetStoreProfiles();

        data.achieveProfile = context.GetAchieveProfiles();
        // playerPrefs本身保存的数据


        data.TutorialPrgress = PlayerPrefs.GetInt("Tutorial");
        // Potion amounts and unlock ints are copied as plain values from the combat manager at the
        // moment of the call. A missing "Tutorial" key reads as 0.
        data.LuckyPotionAmount = combat.LuckyPotionAmount;
        data.DamagePotionAmount = combat.DamagePotionAmount;
        data.MagicPotionAmount = combat.MagicPotionAmount;
        data.IsLuckyPotionUnlocked = combat.IsLuckyPotionUnlocked;
        data.IsDamagePotionUnlocked = combat.IsDamagePotionUnlocked;
        data.IsMagicPotionUnlocked = combat.IsMagicPotionUnlocked;

        return data;
    }

    /// <summary>
    /// Applying a snapshot is left entirely to GameContext.SyncSavedGameFromClound; nothing here
    /// touches the combat fields.
    /// </summary>
    public static void SyncGameDataToLocal(CloudSaveData data)
    {

        GameContext context = GameContext.Instance;



        context.SyncSavedGameFromClound(data);
    }
}
