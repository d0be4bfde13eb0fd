/*
 * Hides the watch-ad object once AdMgr's ad stone counter reaches five.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnContentCtr : MonoBehaviour
{
    [SerializeField]
    GameObject watchAD;

    public void DoIfWatchADOver5times()
    {
        if (AdMgr.AdStoneAccumulator >= 5)
        {
            watchAD.SetActive(false);
        }
    }
}
