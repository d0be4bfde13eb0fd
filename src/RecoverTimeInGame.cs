/*
 * Shows the stamina recovery countdown on its own Text and copies current stamina into the win and
 * lose panels, refreshed every 0.3 seconds from Start. Update hides the whole object while the
 * full-stamina flag is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecoverTimeInGame : MonoBehaviour {
    private Text recoverTime;
public Text HpWinPanel;
public Text HpLosePanle;

public GameObject powerFullFlag;
    // Use this for initialization
    void Awake () {
        recoverTime = GetComponent<Text>();

    }
    void Start () {

        InvokeRepeating("UpdateRecoverTime", 0f, 0.3f);
    }
    void Update()
    {
        gameObject.SetActive(!powerFullFlag.activeSelf);
    }
    void UpdateRecoverTime()
    {
        recoverTime.text = GameContext.Instance.UpdateStaminaRecover();
        HpWinPanel.text = GameContext.Instance.GetUserProfiles().stamina.ToString();
        HpLosePanle.text = GameContext.Instance.GetUserProfiles().stamina.ToString();
    }

}
