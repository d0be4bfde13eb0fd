/*
 * Serializable class holding a single tip string behind a get/set property.
 */
using System;
using UnityEngine;

/// <summary>
/// 简体中文数据
/// </summary>
[Serializable]
public class ZhTipsData
{
    [SerializeField]
    private string tips;
    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
