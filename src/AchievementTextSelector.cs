/*
 * Shows obj1 while the linked row's type is UnlockGZ and obj2 otherwise. Start applies the choice
 * first, OnEnable reapplies it on later enables, and AchieveItem calls RefreshText after a rebuild
 * that may have switched the row to UnlockSpell.
 */
using UnityEngine;

public class AchievementTextSelector:MonoBehaviour
{

    public GameObject obj1;
    public GameObject obj2;

    public bool IsShowFirst
    {
        get
        {
            return m_itemInfo.m_type == AchievementEnum.UnlockGZ;
        }
    }

    public AchieveItem m_itemInfo;
    private bool hasInitialized = false;

    private void Start()
    {
        obj1.SetActive(IsShowFirst);
        obj2.SetActive(!IsShowFirst);
        hasInitialized = true;
    }

    public void OnEnable()
    {
        if (hasInitialized)
        {
            obj1.SetActive(IsShowFirst);
            obj2.SetActive(!IsShowFirst);
        }
    }

    public void RefreshText()
    {
        obj1.SetActive(IsShowFirst);
        obj2.SetActive(!IsShowFirst);
    }
}
