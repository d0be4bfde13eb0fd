/*
 * Wraps a single serialized tip string with a plain get/set property.
 */
using System;
using UnityEngine;

/// <summary>
/// 法语Tips数据
/// </summary>
[Serializable]
public class FaTipsData
{
    [SerializeField]
    private string tips;

    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
