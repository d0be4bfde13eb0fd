/*
 * Shows the zh object only when the language ID is 1, and the en object for every other ID.
 */
using UnityEngine;

public class SpineSwitch : MonoBehaviour
{
    public GameObject en;
    public GameObject zh;

    void Start()
    {
        if(LanguageIDRecord.LanguageID != 1)
        {
            en.SetActive(true);
            zh.SetActive(false);
        }
        else
        {
            zh.SetActive(true);
            en.SetActive(false);
        }
    }
}
