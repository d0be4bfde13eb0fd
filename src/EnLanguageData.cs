/*
 * Serializable record for one text entry, with the same six fields as the other per-language entry
 * classes: ID, index, item, content, font name and font size. Unity serializes the private fields
 * directly. The properties pass values through unchanged, with no validation or null handling.
 */
using System;
using UnityEngine;

/// <summary>
/// 英语
/// </summary>
[Serializable]
public class EnLanguageData
{
    [SerializeField]
    private string id;
    [SerializeField]
    private int index;
    [SerializeField]
    private string item;
    [SerializeField]
    private string content;
    [SerializeField]
    private string font;
    /// <summary>
    /// Stored as a plain int; zero or negative values are accepted as given.
    /// </summary>
    [SerializeField]
    private int fontsize;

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

    public string Content
    {
        get { return content; }
        set { content = value; }
    }

    public string Font
    {
        get { return font; }
        set { font = value; }
    }

    public int Fontsize
    {
        get { return fontsize; }
        set { fontsize = value; }
    }
}
