/*
 * Confirmation panel for the piggy bank: Show opens it, confirm hides it and starts the purchase
 * of PiggyBankCtr.IapProductId, and cancel only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 存钱罐购买确认
/// </summary>
public class PiggybankConfirmPanelCtr : MonoBehaviour
{
    public GameObject panel;
    public Button confirm;
    public Button cancel;

    void Awake()
    {
        confirm.onClick.AddListener(() =>
        {
            panel.SetActive(false);
            GameContext.Instance.Buy(PiggyBankCtr.IapProductId);
        });
        cancel.onClick.AddListener(() => panel.SetActive(false));
    }

    public void Show()
    {
        panel.SetActive(true);
    }
}
