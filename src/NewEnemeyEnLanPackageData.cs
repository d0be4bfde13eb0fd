/*
 * Serializable record for one enemy's text: ID, index, item, description, attack and HP level kept
 * as strings, and three font-info strings for the name, the description and the attack/HP text. A
 * font-info string packs a font name and a size separated by a comma. GetFont and GetFontSize
 * split it each time they are called. Neither checks its input; the caller chooses which of the
 * three font-info properties to pass.
 */
using System;
using UnityEngine;

/// <summary>
/// 敌人新包-英语
/// </summary>
[Serializable]
public class NewEnemeyEnLanPackageData
{
    [SerializeField]
    private string id;
    [SerializeField]
    private int index;
    [SerializeField]
    private string item;
    [SerializeField]
    private string desc;
    [SerializeField]
    private string attlevel;
    [SerializeField]
    private string hplevel;
    [SerializeField]
    private string namefontinfo;
    [SerializeField]
    private string descfontinfo;
    [SerializeField]
    private string attandhpfontinfo;

    public string ID
    {
        get { return id; }
        set { id = value; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public string Item
    {
        get { return item; }
        set { item = value; }
    }

    public string Desc
    {
        get { return desc; }
        set { desc = value; }
    }

    public string Attlevel
    {
        get { return attlevel; }
        set { attlevel = value; }
    }

    public string Hplevel
    {
        get { return hplevel; }
        set { hplevel = value; }
    }

    public string Namefontinfo
    {
        get { return namefontinfo; }
        set { namefontinfo = value; }
    }

    public string Descfontinfo
    {
        get { return descfontinfo; }
        set { descfontinfo = value; }
    }

    public string Attandhpfontinfo
    {
        get { return attandhpfontinfo; }
        set { attandhpfontinfo = value; }
    }

    /// <summary>
    /// Returns the text before the first comma, or the whole string if there is none: "Title,24"
    /// gives "Title". A null argument throws.
    /// </summary>
    public string GetFont(string fontInfo)
    {
        string[] parts = fontInfo.Split(',');
        return parts[0];
    }

    /// <summary>
    /// Parses the second comma part as an int: "Title,24" gives 24. A missing second part throws
    /// IndexOutOfRangeException and a non-numeric one FormatException; anything after a second
    /// comma is ignored.
    /// </summary>
    public int GetFontSize(string fontInfo)
    {
        string[] parts = fontInfo.Split(',');
        return Convert.ToInt32(parts[1]);
    }
}
