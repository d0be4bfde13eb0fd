/*
 * Wires up the DiamondNotEnough panel: Awake clears both Back2Shop flags, BUY loads scene 1 aimed
 * at the diamond shop, and Close hides this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Back2MainMenu : MonoBehaviour {
    private Button buyDiamond;

    private Button close;

    private Transform DiamondNotEnoughPanel;

    private void Awake() {

        DiamondNotEnoughPanel = transform.Find("DiamondNotEnough");
        Back2Shop.gotoDiamondShop = false;
        Back2Shop.gotoCoinShop = false;

        buyDiamond = DiamondNotEnoughPanel.Find("BUY").GetComponent<Button>();
        close = DiamondNotEnoughPanel.Find("Close").GetComponent<Button>();

        buyDiamond.onClick.AddListener(() => {
            // Unity completes LoadScene on the next frame, so flags set after the call are already
            // in place when the new scene starts.
            SceneManager.LoadScene(1);
            Back2Shop.gotoDiamondShop = true;
            GameContext.enterGame = false;
        });
        close.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });
    }
    void Start () {}
    void Close(){}
}
