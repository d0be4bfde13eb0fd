// The battle's options drop-down (OptionDropDownBtnList): the toggle that opens the list, music and
// sound on/off, restart and back to the world map, each bound as in the inspector. The battle's
// music is the main camera's AudioSource, set to the saved volume by BGMVolume.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class BattleOptions
    {
        public static OptionDropDownBtnList Build(GameObject parent, Camera camera)
        {
            camera.gameObject.AddComponent<BGMVolume>();
            var go = Scenes.Child(parent, "OptionDropDownBtnList");
            var list = go.AddComponent<OptionDropDownBtnList>();
            list.animator = go.AddComponent<Animator>();
            Toggle(go, "options", false, list.OnToggleValueChanged);
            Toggle(go, "music", true, list.ChangeMusic);
            Popups.Label(go, "musicLabel", "Music");
            Toggle(go, "sound", true, list.ChangeSound);
            Popups.Label(go, "soundLabel", "Sound");
            Popups.Button(go, "restart", "Restart").onClick.AddListener(list.restartGame);
            Popups.Button(go, "worldMap", "WorldMap").onClick.AddListener(list.backToWorldScene);
            return list;
        }

        static void Toggle(GameObject parent, string name, bool on, UnityAction<bool> changed)
        {
            var toggle = Scenes.Child(parent, name).AddComponent<Toggle>();
            toggle.SetIsOnWithoutNotify(on);
            toggle.onValueChanged.AddListener(changed);
        }
    }
}
