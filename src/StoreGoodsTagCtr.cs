/*
 * Shows at most one promo tag image on a store item, picked by m_tag, and gives both images
 * Chinese or English sprites depending on LanguageIDRecord.LanguageID. SetTagActive later shows or
 * hides the tag's child object.
 */
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreGoodsTagCtr : MonoBehaviour
{
    [SerializeField]
    private Sprite mostPopular_zh;
    [SerializeField]
    private Sprite mostPopular_en;
    [SerializeField]
    private Sprite bestPrice_zh;
    [SerializeField]
    private Sprite bestPrice_en;

    [SerializeField]
    private Image bestPrice;
    [SerializeField]
    private Image mostPopular;

    public TagType m_tag;

    public enum TagType
    {
        None,
        MostPopular,
        BestPrice
    }

    void Start()
    {
        Init();//初始化图片
        multipleLanInit();
    }

    void Init()
    {
        // None hides both images; any unlisted value leaves them unchanged.
        switch (m_tag)
        {
            case TagType.None:
                bestPrice.gameObject.SetActive(false);
                mostPopular.gameObject.SetActive(false);
                break;
            case TagType.MostPopular:
                bestPrice.gameObject.SetActive(false);
                mostPopular.gameObject.SetActive(true);
                break;
            case TagType.BestPrice:
                bestPrice.gameObject.SetActive(true);
                mostPopular.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    void multipleLanInit()
    {
        if (LanguageIDRecord.LanguageID == 1)//中文
        {
            bestPrice.sprite = bestPrice_zh;
            mostPopular.sprite = mostPopular_zh;
        }
        else
        {
            bestPrice.sprite = bestPrice_en;
            mostPopular.sprite = mostPopular_en;
        }
    }

    internal void SetTagActive(bool isDouble)
    {
        if (m_tag == TagType.None)
        {
            return;
        }
        // The enum order maps MostPopular to child 0 and BestPrice to child 1, so the child order
        // under this object must follow that.
        int index = (int)m_tag - 1;
        transform.GetChild(index).gameObject.SetActive(isDouble);
    }
}
