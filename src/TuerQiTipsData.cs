/*
 * Serializable wrapper around one tip string with an unchecked get/set property.
 */
using System;
using UnityEngine;

/// <summary>
/// 土耳其Tips数据
/// </summary>
[Serializable]
public class TuerQiTipsData
{
    [SerializeField]
    private string tips;
    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
