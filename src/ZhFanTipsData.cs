/*
 * One tip string in a SerializeField field, exposed through a plain property.
 */
using System;
using UnityEngine;

/// <summary>
/// 繁体中文Tips数据
/// </summary>
[Serializable]
public class ZhFanTipsData
{
    [SerializeField]
    private string tips;
    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
