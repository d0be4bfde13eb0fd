/*
 * Marks a language button as selected when its LanID matches the current language. It swaps
 * between its first child, shown unselected, and its second child, shown selected; the object
 * needs at least two children.
 */
using UnityEngine;

public class MutiLanButtonCtr : MonoBehaviour
{
    public int LanID;

    private void Awake()
    {
        
    }

    public void SetButton(int currentLanID)
    {
        if (currentLanID == LanID)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
             transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
