// The level-start panel ("Canvas/selectSkillPanel") that a level icon opens: the stamina it
// shows, the star hints, the Fight button and the spot the stamina icon flies from. The panel is
// active when the scene loads and hides itself on its first Start, as in the scene.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class LevelStartPanel
    {
        public static void Build(GameObject panel)
        {
            var select = panel.AddComponent<SelectSkillPanel>();
            var hp = Scenes.Child(panel, "hp");
            Scenes.Child(hp, "HpAddButton").AddComponent<Button>();
            Scenes.Child(hp, "staminaTextTop").AddComponent<Text>();
            select.hp = hp.transform;
            Scenes.Child(panel, "FlyStaminaPosition");
            var fight = Scenes.Child(panel, "fightBtn").AddComponent<Button>();
            fight.onClick.AddListener(select.OnFightPressed);
            // The three star hints, lit by the level's best result when the panel opens.
            for (int i = 1; i <= 3; i++) Scenes.Child(panel, "Spot" + i).AddComponent<EnterGameTip>().orderID = i;
        }
    }
}
