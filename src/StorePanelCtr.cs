/*
 * Switches between two header objects depending on whether a purchase has been recorded in
 * PlayerPrefs; HasSpending records it and updates the header.
 */
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class StorePanelCtr : SolbeLor.Singleton<StorePanelCtr> {
    public const string HasBuySomeGoods = "AlreadyPurchase";
    [SerializeField] private GameObject head1;
    [SerializeField] private GameObject head2;

    // Use this for initialization
    void Start ()
    {
        initADIcon();
    }

    private void initADIcon()
    {
        // GetInt returns 0 for a missing key, so head1 shows until HasSpending stores 1.
        if (PlayerPrefs.GetInt(HasBuySomeGoods) == 0)
        {
            head1.SetActive(true);
            head2.SetActive(false);
        }
        else
        {
            head1.SetActive(false);
            head2.SetActive(true);
        }
    }

    public void HasSpending()
    {
        PlayerPrefs.SetInt(HasBuySomeGoods, 1);
        initADIcon();
    }
}
