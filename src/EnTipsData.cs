/*
 * Serializable holder for one tip string, exposed through an unchecked get/set property.
 */
using System;
using UnityEngine;

/// <summary>
/// 英语Tips数据
/// </summary>
[Serializable]
public class EnTipsData
{
    [SerializeField]
    private string tips;
    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
