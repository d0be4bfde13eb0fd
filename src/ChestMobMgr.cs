/*
 * Tracks per-level treasure chest rewards taken from a ScriptableObject config and keeps the
 * claimed ones in PlayerPrefs. Start copies the config into a dictionary keyed by level and then
 * loads the claim flags, so the queries depend on Start having run. Claiming writes the flag both
 * to PlayerPrefs and to the in-memory copy.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "创建宝箱怪配置")]
public class ChestMobConfig : ScriptableObject
{
    [Tooltip("宝箱怪配置，配关卡及奖励")]
    public ChestMob[] baoXiangGuaiPeiZhi;
}

[System.Serializable]
public class ChestMob
{
    public int level;
    public int diamond;
    public int gold;
    /// <summary>
    /// As a property it is not stored by Unity's serializer; its value is set at runtime from
    /// PlayerPrefs.
    /// </summary>
    public bool IsRedeemed
    {
        get;
        set;
    }
}

public class ChestMobMgr : MonoBehaviour
{
    const string SAVE_TAG = "chestRecord";


    public ChestMobConfig chestMobConfig;
    Dictionary<int, ChestMob> chestMobDict;

    // Use this for initialization
    void Start()
    {
        InitChestDic();
        LoadChestRecord();
    }

    //1是没兑换，2是兑换了，别的不碰
    public int GetLevelChestState(int level)
    {
        // Returns 0 when the level has no chest.
        if (!IsLevelHasChest(level))
            return 0;
        else if (!IsChestRedeemed(level))
            return 1;
        else
            return 2;
    }

    public bool IsLevelHasChest(int level)
    {
        return chestMobDict.ContainsKey(level);
    }

    public bool IsChestRedeemed(int level)
    {
        // A level without a chest counts as redeemed.
        return !chestMobDict.ContainsKey(level) || chestMobDict[level].IsRedeemed;
    }

    public void RedeemChest(int level)
    {
        SaveChestRecord(level);
    }

    public ChestMob GetChest(int level)
    {
        if (chestMobDict.ContainsKey(level))
            return chestMobDict[level];
        else
            return null;
    }

    void LoadChestRecord()
    {
        foreach (KeyValuePair<int, ChestMob> item in chestMobDict)
        {
            // The key is SAVE_TAG plus the level, e.g. chestRecord5 for level 5; a missing key
            // reads as 0, meaning not redeemed.
            if (PlayerPrefs.GetInt(SAVE_TAG + item.Key) == 0)
                item.Value.IsRedeemed = false;
            else
                item.Value.IsRedeemed = true;
        }
    }

    void SaveChestRecord(int level)
    {
        // A level with no chest is ignored and nothing is written.
        if (chestMobDict.ContainsKey(level))
        {
            PlayerPrefs.SetInt(SAVE_TAG + level, 1);
            chestMobDict[level].IsRedeemed = true;
        }
    }

    void InitChestDic()
    {
        chestMobDict = new Dictionary<int, ChestMob>();

        ChestMob[] configs = chestMobConfig.baoXiangGuaiPeiZhi;

        for (int i = 0; i < configs.Length; i++)
        {
            // On a repeated level the first entry is kept, and later ones are logged and skipped.
            if (chestMobDict.ContainsKey(configs[i].level))
            {
                Debug.LogError("宝箱怪配置有重复，关卡:" + configs[i].level);
            }
            else
            {
                // Entries are copied, so claim flags change only the copies, not the config asset.
                ChestMob chest = new ChestMob
                {
                    level = configs[i].level,
                    gold = configs[i].gold,
                    diamond = configs[i].diamond,
                    IsRedeemed = false
                };
                chestMobDict.Add(configs[i].level, chest);
            }
        }
    }
}
