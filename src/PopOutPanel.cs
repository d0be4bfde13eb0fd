/*
 * Groups inspector-assigned pop-up UI references: the buy-HP panel, the volume sliders with their
 * settings panel, and a background panel.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct PopOutPanel
{
    [System.Serializable]
    public class BuyHpPanel
    {
        public GameObject BuyHpPanelObj;

    }
    [System.Serializable]
    public struct SettingPanel{
        public Slider MusicVolume;
        public Slider EffectVolume;
        public GameObject SetPanel;
    }
    public BuyHpPanel buyHpPanel;
    public SettingPanel settingPanel;
    public GameObject BgPanel;
}
