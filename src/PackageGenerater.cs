/*
 * Builds the store's gift-pack cells. Awake registers the instance and builds at once.
 * RegetStoreList clears the content parent, then clones each prefab whose goodsID matches an item
 * in store list 2 and hands it that item. A pending BuyPackageSucceed callback runs after the
 * rebuild.
 */
using System;
using UnityEngine;

/// <summary>
/// 生成商店礼包格子：礼包列表每项一个格子，购买后重新生成
/// </summary>
public class PackageGenerater : MonoBehaviour
{
    public static PackageGenerater Instance;

    public Action BuyPackageSucceed;

    /// <summary>
    /// 礼包格子的父物体
    /// </summary>
    public Transform content;

    /// <summary>
    /// 各礼包的格子模板，按 goodsID 对应
    /// </summary>
    public StoreBagsItemCtr[] bagPrefabs;

    void Awake()
    {
        Instance = this;
        RegetStoreList();
    }

    /// <summary>
    /// 重新取礼包数据并生成格子；购买成功时（BuyPackageSucceed 已设）随后通知一次
    /// </summary>
    public PackageGenerater RegetStoreList()
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
        foreach (StoreUIListItem item in GameContext.Instance.storeConfig.GetStoreUIData()[2])
        {
            foreach (StoreBagsItemCtr prefab in bagPrefabs)
            {
                if (prefab.goodsID == item.pack.goodsID)
                {
                    Instantiate(prefab, content).SetItemPack(item);
                }
            }
        }
        if (BuyPackageSucceed != null)
        {
            BuyPackageSucceed();
            // Cleared so that a later rebuild does not repeat the notice.
            BuyPackageSucceed = null;
        }
        return this;
    }
}
