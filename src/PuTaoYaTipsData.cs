/*
 * Single tip string kept in a serialized private field with a passthrough property.
 */
using System;
using UnityEngine;

/// <summary>
/// 葡萄牙Tips数据
/// </summary>
[Serializable]
public class PuTaoYaTipsData
{
    [SerializeField]
    private string tips;

    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
