using System;
using UnityEngine;

/// <summary>
/// 商店面板
/// </summary>
[Serializable]
public class Store
{
    public GameObject storePanel;
}
