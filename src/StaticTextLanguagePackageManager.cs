/*
 * Serves localized static text from nine language tables, picked by LanguageIDRecord.LanguageID
 * and kept alive across scenes as a single instance. NameToIndexDic turns an item name into the
 * Index stored in the current table. GetLanguageItemData uses that index to copy one row into a
 * new LanguageItemData, and GetFont turns the row's font name into a font asset. The map is built
 * from the ID passed to NameToIndexMap, while lookups switch on the live ID, so after a language
 * change NameToIndexMap must be called with the new ID before text is fetched again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StaticTextLanguagePackageManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake sets this. Text selectors read it in their Start, so this object
    /// must exist by then.
    /// </summary>
    public static StaticTextLanguagePackageManager Instance;

    /// <summary>
    /// The order of these tables matches the language IDs used below: enLanguage is 0, zhLanguage
    /// is 1, and so on up to russian at 8.
    /// </summary>
    public EnLanguage enLanguage;
    public ZhLanguage zhLanguage;
    public ZhFanLanguage fanLanguage;
    public FaYu faYu;
    public DeYu deYu;
    public XiBanYa xiBan;
    public PuTaoYa puTao;
    public TuErQi tuErQi;
    public Russian russian;

    /// <summary>
    /// Filled in Awake for the language ID at that moment, and again by NameToIndexMap when the
    /// player picks another language.
    /// </summary>
    Dictionary<string, int> NameToIndexDic;

    /// <summary>
    /// GetFont reads slots 0 to 3 by fixed name, so the array needs at least four fonts in that
    /// order.
    /// </summary>
    public UnityEngine.Font[] fonts;

    private void Awake()
    {
        // A later copy destroys its whole GameObject, which leaves the first instance and its map
        // as the only ones.
        if (Instance == null)
        {
            Instance = this;
            NameToIndexDic = new Dictionary<string, int>();
            // The map is built here from the ID current at wake time. The dictionary must exist
            // before this call, because NameToIndexMap starts by clearing it.
            NameToIndexMap(LanguageIDRecord.LanguageID);
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public UnityEngine.Font GetFont(string fontName)
    {
        switch (fontName)
        {
            case "SuperCell":
                return fonts[0];
            case "impact":
                return fonts[1];
            case "FangZhengCuYuan":
                return fonts[2];
            case "MicroYaHei":
                return fonts[3];
            default:
                // Any other name, null included, falls back to Unity's built-in Arial.
                return Resources.GetBuiltinResource<Font>("Arial.ttf");
        }
    }

    public LanguageItemData GetLanguageItemData(string memberName)
    {
        // This throws KeyNotFoundException for a name the current map lacks. The stored Index is
        // used as an array position, so it must match the row's place in the table. For example, a
        // name mapped to 5 under ID 3 reads faYu.dataArray[5].
        int index = NameToIndexDic[memberName];
        switch (LanguageIDRecord.LanguageID)
        {
            case 0:
                // Each case copies the four fields into a new object, so callers can change the
                // result without touching the table row.
                return new()
                {
                    Item = enLanguage.dataArray[index].Item,
                    Content = enLanguage.dataArray[index].Content,
                    Font = enLanguage.dataArray[index].Font,
                    Fontsize = enLanguage.dataArray[index].Fontsize
                };
            case 1:
                return new()
                {
                    Item = zhLanguage.dataArray[index].Item,
                    Content = zhLanguage.dataArray[index].Content,
                    Font = zhLanguage.dataArray[index].Font,
                    Fontsize = zhLanguage.dataArray[index].Fontsize
                };
            case 2:
                return new()
                {
                    Item = fanLanguage.dataArray[index].Item,
                    Content = fanLanguage.dataArray[index].Content,
                    Font = fanLanguage.dataArray[index].Font,
                    Fontsize = fanLanguage.dataArray[index].Fontsize
                };
            case 3:
                return new()
                {
                    Item = faYu.dataArray[index].Item,
                    Content = faYu.dataArray[index].Content,
                    Font = faYu.dataArray[index].Font,
                    Fontsize = faYu.dataArray[index].Fontsize
                };
            case 4:
                return new()
                {
                    Item = deYu.dataArray[index].Item,
                    Content = deYu.dataArray[index].Content,
                    Font = deYu.dataArray[index].Font,
                    Fontsize = deYu.dataArray[index].Fontsize
                };
            case 5:
                return new()
                {
                    Item = xiBan.dataArray[index].Item,
                    Content = xiBan.dataArray[index].Content,
                    Font = xiBan.dataArray[index].Font,
                    Fontsize = xiBan.dataArray[index].Fontsize
                };
            case 6:
                return new()
                {
                    Item = puTao.dataArray[index].Item,
                    Content = puTao.dataArray[index].Content,
                    Font = puTao.dataArray[index].Font,
                    Fontsize = puTao.dataArray[index].Fontsize
                };
            case 7:
                return new()
                {
                    Item = tuErQi.dataArray[index].Item,
                    Content = tuErQi.dataArray[index].Content,
                    Font = tuErQi.dataArray[index].Font,
                    Fontsize = tuErQi.dataArray[index].Fontsize
                };
            case 8:
                return new()
                {
                    Item = russian.dataArray[index].Item,
                    Content = russian.dataArray[index].Content,
                    Font = russian.dataArray[index].Font,
                    Fontsize = russian.dataArray[index].Fontsize
                };
            default:
                // IDs outside 0 to 8 return null rather than an entry.
                return null;
        }
    }

    /// <summary>
    /// Rebuilds the map for the given language. Add throws on a duplicate Item, so keys must be
    /// unique within one language table; an ID outside 0 to 8 leaves the map empty.
    /// </summary>
    public void NameToIndexMap(int lanID)
    {
        // Clearing first means that a rebuild for a new ID drops every name from the previous
        // language.
        NameToIndexDic.Clear();
        // Only the block that matches lanID runs; the checks are separate ifs, but the IDs exclude
        // each other.
        if (lanID == 0)
        {
            for (int i = 0; i < enLanguage.dataArray.Length; i++)
            {
                // Each entry maps the row's Item to its own Index field, not to the loop position
                // i.
                NameToIndexDic.Add(enLanguage.dataArray[i].Item, enLanguage.dataArray[i].Index);
            }
        }

        if (lanID == 1)
        {
            for (int i = 0; i < zhLanguage.dataArray.Length; i++)
            {
                NameToIndexDic.Add(zhLanguage.dataArray[i].Item, zhLanguage.dataArray[i].Index);
            }
        }
        if (lanID == 2)
        {
            for (int i = 0; i < fanLanguage.dataArray.Length; i++)
            {
                NameToIndexDic.Add(fanLanguage.dataArray[i].Item, fanLanguage.dataArray[i].Index);
            }
        }
        if (lanID == 3)
        {
            for (int i = 0; i < faYu.dataArray.Length; i++)
            {
                NameToIndexDic.Add(faYu.dataArray[i].Item, faYu.dataArray[i].Index);
            }
        }
        if (lanID == 4)
        {
            for (int i = 0; i < deYu.dataArray.Length; i++)
            {
                NameToIndexDic.Add(deYu.dataArray[i].Item, deYu.dataArray[i].Index);
            }
        }
        if (lanID == 5)
        {
            for (int i = 0; i < xiBan.dataArray.Length; i++)
            {
                NameToIndexDic.Add(xiBan.dataArray[i].Item, xiBan.dataArray[i].Index);
            }
        }
        if (lanID == 6)
        {
            for (int i = 0; i < puTao.dataArray.Length; i++)
            {
                NameToIndexDic.Add(puTao.dataArray[i].Item, puTao.dataArray[i].Index);
            }
        }
        if (lanID == 7)
        {
            for (int i = 0; i < tuErQi.dataArray.Length; i++)
            {
                NameToIndexDic.Add(tuErQi.dataArray[i].Item, tuErQi.dataArray[i].Index);
            }
        }
        if (lanID == 8)
        {
            for (int i = 0; i < russian.dataArray.Length; i++)
            {
                NameToIndexDic.Add(russian.dataArray[i].Item, russian.dataArray[i].Index);
            }
        }
    }
}
