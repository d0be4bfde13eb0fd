/*
 * Shows the stamina recovery countdown, replacing the text every 0.3 s with the value from
 * GameUIController, which also refreshes stamina on each tick.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecoverTime : MonoBehaviour
{
    private Text recoverTime;
    public GameObject powerFullFlag;

    private void Awake()
    {
        recoverTime = GetComponent<Text>();
    }

    void Start()
    {
        InvokeRepeating("UpdateRecoverTime", 0, 0.3f);
    }

    void Update()
    {
        // Once this object hides itself, its Update no longer runs, so other code must activate it
        // again.
        gameObject.SetActive(!powerFullFlag.activeSelf);
    }

    private void UpdateRecoverTime()
    {
        recoverTime.text = GameUIController.Instance.CountRecoverTime();
        GameUIController.Instance.RefreshStamina();
    }
}
