/*
 * Collects AchieveItem rows that register themselves and reorders their transforms by state, using
 * CompareTo. HasNewAchievement2Get tells the rows whether any of them is still claimable, which
 * controls the red point.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsSort : SolbeLor.Singleton<AchievementsSort>
{
    #region Fields
    List<AchieveItem> itemsLists = new List<AchieveItem>();
    #endregion

    #region Public API

    private void Start()
    {

    }

    private void Update()
    {
        // The first sort waits until every child but one has registered; with 10 children it waits
        // for 9 items. After that, only OnEnable re-sorts.
        if (itemsLists.Count == transform.childCount - 1 && !sorted)
        {
            Sort();
            sorted = true;
            
        }
    }
    private void OnEnable()
    {
        if (sorted)
        {
            Sort();
        }
    }

    bool sorted = false;

    public void AddToList(AchieveItem achieveItem)
    {
        if (!itemsLists.Contains(achieveItem))
        {
            itemsLists.Add(achieveItem);
        }
        else
        {
            Debug.Log("<color=red>成就列表内已添加该项目</color>");
        }
    }

    public void Sort()
    {
        itemsLists.Sort((a, b) => a.CompareTo(b));
        for (int i = 0; i < itemsLists.Count; i++)
        {
            Debug.Log(itemsLists[i].transform.GetSiblingIndex() + "-----" + itemsLists[i].m_State);
            // Moving each sorted row to the end leaves the children that never registered ahead of
            // them, with the rows following CompareTo order.
            itemsLists[i].transform.SetAsLastSibling();
        }
    }

    public bool HasNewAchievement2Get()
    {
        bool result = false;
        foreach(AchieveItem item in itemsLists)
        {
            if(item.m_State == AchieveState.CanGet)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    #endregion
}
