/*
 * Holds one tip string in a Unity-serialized private field behind a plain read/write property.
 */
using System;
using UnityEngine;

/// <summary>
/// 德语Tips数据
/// </summary>
[Serializable]
public class DeTipsData
{
    [SerializeField]
    private string tips;

    public string Tips
    {
        get { return tips; }
        set { tips = value; }
    }

}
