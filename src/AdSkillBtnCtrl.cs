/*
 * Shows or hides a button by playing its "in" or "out" animation, depending on whether the ad
 * manager reports a skill ad ready and on how many casts have been counted. Clicking the button
 * plays a click sound, opens the AdSkillPanel found in the scene and, when a TestGameManager
 * instance exists, turns its interaction off.
 */
using UnityEngine;
using UnityEngine.UI;
public class AdSkillBtnCtrl : MonoBehaviour
{
    private Animation btnAnim;
    private Button btn;
    private AdSkillPanel panel;
    public int CastCount { get; set; }
    private bool isOn = false;
    void Start()
    {
        CastCount = 0;
        panel = GameUITool.FindObjectInScene<AdSkillPanel>();
        btnAnim = GetComponent<Animation>();
        btn = GetComponentInChildren<Button>();
        btn.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(SoundEnum.UIClick);
            panel.SetPanelState(true);
            if (TestGameManager.instance != null)
            {
                TestGameManager.instance.SetInteractable(false);
            }
        });
    }
    void Update()
    {
        if (GameContext.Instance.admgr.IsSkillAdReady())
        {
            // Once CastCount reaches 3, the button stays hidden even while an ad is ready.
            if (CastCount < 3)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
        else
        {
            Hide();
        }
    }

    public void Show()
    {
        // Update calls Show or Hide every frame, so the isOn guard makes the animation play only
        // when the state actually changes.
        if (isOn) { return; }
        isOn = true;
        btnAnim.Play("in");
    }
    public void Hide()
    {
        if (!isOn) { return; }
        isOn = false;
        btnAnim.Play("out");
    }
}
