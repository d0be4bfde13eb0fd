/*
 * Keeps a static instance that can snapshot and later reapply the active flag of every
 * RectTransform under it, including inactive ones and itself. FromEnterGame reports whether a
 * snapshot is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasRoot : MonoBehaviour
{

    RectTransform[] allChilds;
    bool[] allChildsStates;

    public static CanvasRoot Instance;

    void Awake()
    {
        Instance = this;
    }


    public void StoreTotalUIState()
    {
        allChilds = this.transform.GetComponentsInChildren<RectTransform>(true);
        allChildsStates = new bool[allChilds.Length];

        for (int i = 0; i < allChilds.Length; i++)
        {
            allChildsStates[i] = allChilds[i].gameObject.activeSelf;
        }
    }

    /// <summary>
    /// A snapshot must exist first, since a null allChilds makes the loop throw; states are matched
    /// by index, so the hierarchy must not change in between.
    /// </summary>
    public CanvasRoot RestoreTotalUIState()
    {
        for (int i = 0; i < allChilds.Length; i++)
        {
            allChilds[i].gameObject.SetActive(allChildsStates[i]);
        }

        return this;
    }

    public void ClearStates()
    {
        allChilds = null;
        allChildsStates = null;
    }

    public bool FromEnterGame()
    {
        return allChilds != null;
    }



}
