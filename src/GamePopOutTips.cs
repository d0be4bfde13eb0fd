/*
 * Spawns in-game tip popups whose text comes from the tip table of the current language. The
 * Instance getter loads the GameTipsPool prefab from Resources on first use, and Awake registers
 * the instance. CreatTip gets the text by row index through GetTips, finds a parent once through
 * GetTipsLocation, then instantiates the tip prefab under it and hands the text to TipInGame.
 * GetTips caches every row of one language and rebuilds the cache whenever
 * LanguageIDRecord.LanguageID differs from the language it was built for.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePopOutTips : MonoBehaviour
{
    private static GamePopOutTips _instance;
    public static GamePopOutTips Instance
    {
        get
        {
            if (_instance == null)
            {
                // If the prefab is active, its Awake already sets _instance during Instantiate;
                // the assignment below gives the same component either way.
                var pool = Instantiate(Resources.Load("GameTipsPool")) as GameObject;
                _instance = pool.GetComponent<GamePopOutTips>();
                return _instance;
            }
            return _instance;
        }
    }

    public EnTips enTipsPackage;
    public ZhTips zhTipsPackage;
    public ZhFanTips zhFanTipsPackage;
    public FaTips faTipsPackage;
    public DeTips deTipsPackage;
    public XiBanYaTips xiBanYaTipsPackage;
    public PuTaoYaTips puTaoYaTipsPackage;
    public TuerQiTips tuerQiTipsPackage;
    public RussianTips russianTipsPackage;


    public GameObject tip;


    void Awake()
    {
        _instance = this;
    }
    GameObject TipsLocation;


    /// <summary>
    /// Tip texts of the language in tipsLanguage; rebuilt when the player picks another language.
    /// </summary>
    List<string> GameRunTimeTips;
    int tipsLanguage;

    /// <summary>
    /// 有名字的提示，值是提示表的行
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// The value is a row index: CreatTip(Type.NoAdOption) reads GameRunTimeTips[15].
        /// </summary>
        NoAdOption = 15
    }

    public GameObject CreatTip(Type type)
    {
        return CreatTip((int)type);
    }

    /// <summary>
    /// 生成提示
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject CreatTip(int index)
    {
        string tips = GetTips(index);
        // The parent is found once and reused; a destroyed parent compares equal to null under
        // Unity's check, so a new scene triggers a fresh search.
        if (TipsLocation == null)
        {
            GetTipsLocation();
        }

        var tipObject = Instantiate(tip, TipsLocation.transform);
        tipObject.GetComponent<TipInGame>().SetText(tips);
        return tipObject;
    }

    /// <summary>
    /// 查找是否有指定提示物体位置，没有提示将挂载在Canvas下
    /// </summary>
    void GetTipsLocation()
    {
        var location = GameObject.Find("GameUITipsLocation");
        if (location == null)
        {
            location = GameObject.Find("Canvas");
        }
        TipsLocation = location;
    }

    string GetTips(int index)
    {
        // The list is rebuilt when it has never been built or when the language ID differs from
        // the one it was built for.
        if (GameRunTimeTips == null || tipsLanguage != LanguageIDRecord.LanguageID) //缓存
        {
            GameRunTimeTips = new List<string>();
            tipsLanguage = LanguageIDRecord.LanguageID;

            var package = GetTipsPackage();

            System.Type type = package.GetType();

            // The table is read by reflection, so any of the nine package types works if it has a
            // public dataArray field whose elements expose a Tips property.
            var dataArray = type.GetField("dataArray").GetValue(package) as System.Array;


            // The element type comes from element 0, so an empty dataArray throws here.
            System.Type classType = dataArray.GetValue(0).GetType();

            for (int i = 0; i < dataArray.Length; i++)
            {
                var classesObject = dataArray.GetValue(i);

                string tipText = classType.GetProperty("Tips").GetValue(classesObject, null).ToString();

                GameRunTimeTips.Add(tipText);
            }

            // An index outside the row count throws ArgumentOutOfRangeException.
            return GameRunTimeTips[index];
        }
        else
        {
            return GameRunTimeTips[index];
        }
    }

    /// <summary>
    /// 获取所在语言
    /// </summary>
    /// <returns></returns>
    Object GetTipsPackage()
    {
        // Order of language IDs must match LanguageIDRecord; an unknown ID returns null and
        // GetTips then fails on package.GetType().
        switch (LanguageIDRecord.LanguageID)
        {
            case 0:
                return enTipsPackage;
            case 1:
                return zhTipsPackage;
            case 2:
                return zhFanTipsPackage;
            case 3:
                return faTipsPackage;
            case 4:
                return deTipsPackage;
            case 5:
                return xiBanYaTipsPackage;
            case 6:
                return puTaoYaTipsPackage;
            case 7:
                return tuerQiTipsPackage;
            case 8:
                return russianTipsPackage;
            default:
                return null;
        }
    }
}
