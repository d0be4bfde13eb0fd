/*
 * Plain in-memory text entry holding an index, item, content, font name and font size. Unlike the
 * serialized per-language classes, it has no Serializable attribute, no SerializeField fields and
 * no ID, so Unity does not serialize it; values come only through its properties.
 */
using System;
using UnityEngine;

public class LanguageItemData
{
    private int index;
    private string item;
    private string content;
    private string font;
    private int fontsize;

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
