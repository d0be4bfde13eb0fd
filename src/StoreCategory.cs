/*
 * Runs the store's three tabs. Awake publishes a static Instance and loads storeLists, which the
 * item cards read in their Start. It wires the three tab buttons and opens tab 0.
 * ClickCategoryButton keeps one scroll view and one highlighted button active and replays the
 * intro scale animation on the newly shown items.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class StoreCategory : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; any card whose Start runs before that would read null.
    /// </summary>
    public static StoreCategory Instance;

    public List<List<StoreUIListItem>> storeLists;
    public GameObject[] scrollviews;
    public Button[] categoryBtns;

    void Awake()
    {
        Instance = this;
        //关于store的物品的存储
        storeLists = GameContext.Instance.storeConfig.GetStoreUIData();

        // Assumes at least three buttons and three scroll views; tabs 0, 1 and 2 match the outer
        // index of storeLists.
        categoryBtns[0].onClick.AddListener(delegate () {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickGoldBar");
            AudioManager.Instance.Play(AudioManager.AUDIOID.CLICK);
            ClickCategoryButton(0);
        });
        categoryBtns[1].onClick.AddListener(delegate () {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickDiamondBar");
            AudioManager.Instance.Play(AudioManager.AUDIOID.CLICK);
            ClickCategoryButton(1);
        });
        categoryBtns[2].onClick.AddListener(delegate () {
            ClickPackageBtn();
        });

        //初始化页面
        scrollviews[0].SetActive(true);
        scrollviews[1].SetActive(false);
        scrollviews[2].SetActive(false);
        // Each tab button's parent holds two children: child 1 is the selected look and child 0
        // the unselected one, so the opening state marks tab 0.
        categoryBtns[0].transform.parent.GetChild(0).gameObject.SetActive(false);
        categoryBtns[0].transform.parent.GetChild(1).gameObject.SetActive(true);
        categoryBtns[1].transform.parent.GetChild(0).gameObject.SetActive(true);
        categoryBtns[1].transform.parent.GetChild(1).gameObject.SetActive(false);
        categoryBtns[2].transform.parent.GetChild(0).gameObject.SetActive(true);
        categoryBtns[2].transform.parent.GetChild(1).gameObject.SetActive(false);
    }

    public void ClickPackageBtn()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickBackpackBar");
        AudioManager.Instance.Play(AudioManager.AUDIOID.CLICK);
        ClickCategoryButton(2);
    }

    /// <summary>
    /// Replaces the list reference; holders that copied the old reference keep the old data, while
    /// StoreItemCtr re-reads Instance.storeLists after this call.
    /// </summary>
    public void ReGetStoreList()
    {
        storeLists = GameContext.Instance.storeConfig.GetStoreUIData();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Open(GameObject open)
    {
        open.SetActive(true);
    }
    public void Close(GameObject close)
    {
        close.SetActive(false);
    }
    //打开关闭Scroll View的切页 参数是 sv下边那个Scroll
    public void ClickCategoryButton(int id)
    {
        // An id outside the array range leaves every scroll view hidden and every button
        // unselected. Animations run only for items that are active after the view is switched on.
        for (int i = 0; i < scrollviews.Length; i++)
        {
            if (i == id)
            {
                scrollviews[i].SetActive(true);
                StoreItemCtr[] itemArr = scrollviews[i].GetComponentsInChildren<StoreItemCtr>();
                foreach (var item in itemArr)
                {
                    item.FirstImageAnimation();
                }
            }
            else
            {
                scrollviews[i].SetActive(false);
            }
        }
        for (int i = 0; i < categoryBtns.Length; i++)
        {
            if (i == id)
            {
                categoryBtns[id].transform.parent.GetChild(0).gameObject.SetActive(false);
                categoryBtns[id].transform.parent.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                categoryBtns[i].transform.parent.GetChild(0).gameObject.SetActive(true);
                categoryBtns[i].transform.parent.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
