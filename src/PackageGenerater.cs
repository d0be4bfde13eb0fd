using System;
using UnityEngine;

/// <summary>
/// 生成商店礼包格子
/// </summary>
public class PackageGenerater : MonoBehaviour
{
    public static PackageGenerater Instance;

    public Action BuyPackageSucceed;

    public PackageGenerater RegetStoreList()
    {
        throw new NotImplementedException("issue 7");
    }
}
