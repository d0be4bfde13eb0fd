/*
 * Holds one serialized tip string; the property reads and writes it unchanged.
 */
using System;
using UnityEngine;

/// <summary>
/// 俄语Tips数据
/// </summary>
[Serializable]
public class RussianTipsData
{
    [SerializeField]
    private string tips;

    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
