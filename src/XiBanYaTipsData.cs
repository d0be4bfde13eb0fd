/*
 * Stores one tip string for Unity serialization behind a simple read/write property.
 */
using System;
using UnityEngine;

/// <summary>
/// 西班牙Tips数据
/// </summary>
[Serializable]
public class XiBanYaTipsData
{
    [SerializeField]
    private string tips;

    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
