/*
 * Hides the panel at start; confirming closes it and asks the ad manager for the skill ad, and any
 * close turns battle interaction back on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 看广告放技能的面板：确认就播广告，看完放一轮广告球
/// </summary>
public class AdSkillPanel : MonoBehaviour
{
    public GameObject panel;
    public Button confirmBtn;
    public Button cancelBtn;

    void Start()
    {
        panel.SetActive(false);
        confirmBtn.onClick.AddListener(() =>
        {
            // Closing first also turns interaction back on before the ad plays.
            SetPanelState(false);
            GameContext.Instance.admgr.PlaySkillAd();
        });
        cancelBtn.onClick.AddListener(() => SetPanelState(false));
    }

    public void SetPanelState(bool open)
    {
        panel.SetActive(open);
        if (!open)
        {
            TestGameManager.instance.SetInteractable(true);
        }
    }
}
