// The settings panel's cloud save and load: the two buttons and their windows (SaveDataWindowCtr /
// SyncDataWindowCtr), each with its question, processing and finish stages under the ids 0, 1, 2
// the scene holds. The windows are named as the activity answers them (UnitySendMessage).
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class CloudSaveWindows
    {
        public static void Build(SettigPanel panel)
        {
            var go = panel.gameObject;
            Button(go, "cloudSave", "Save progress").onClick.AddListener(panel.OpenSaveGameDataProcessDialog);
            Button(go, "cloudLoad", "Load progress").onClick.AddListener(panel.OpenLoadGameDataProcessDialog);
            var save = Window<SaveDataWindowCtr>(go, "SaveDataWindow", "Save your progress to the cloud?");
            Bind(save, save.Close, save.Close);
            var load = Window<SyncDataWindowCtr>(go, "SyncDataWindow", "Replace your progress with the cloud save?");
            Bind(load, load.Cancel, load.Close);
            Popups.Set(panel, "saveWindow", save);
            Popups.Set(panel, "loadWindow", load);
        }

        static T Window<T>(GameObject parent, string name, string question) where T : DataProcessWindowCtr
        {
            var go = Scenes.Child(parent, name);
            var window = go.AddComponent<T>();
            Set(window, "mquest", new DataProcessWindowCtr.Quest { quest = Text(go, "quest", question), yes = Button(go, "yes", "Yes"), no = Button(go, "no", "No"), id = 0 });
            Set(window, "mProcessing", new DataProcessWindowCtr.Processing { processing = Text(go, "processing", "Processing..."), cancel = Button(go, "cancel", "Cancel"), id = 1 });
            Set(window, "mfinish", new DataProcessWindowCtr.Finish { finish = Text(go, "finish", "Finished"), ok = Button(go, "ok", "OK"), id = 2 });
            go.SetActive(false);
            return window;
        }

        // The stages are private fields of the base class.
        static void Set(DataProcessWindowCtr window, string field, object value) =>
            typeof(DataProcessWindowCtr).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, value);

        // The listeners as the inspector holds them: yes asks the activity; no and cancel close, ok
        // closes after the finish.
        static void Bind(DataProcessWindowCtr window, UnityAction cancel, UnityAction ok)
        {
            var t = window.transform;
            t.Find("yes").GetComponent<Button>().onClick.AddListener(window.ClickYes);
            t.Find("no").GetComponent<Button>().onClick.AddListener(cancel);
            t.Find("cancel").GetComponent<Button>().onClick.AddListener(cancel);
            t.Find("ok").GetComponent<Button>().onClick.AddListener(ok);
        }

        static Text Text(GameObject parent, string name, string text)
        {
            var t = Scenes.Child(parent, name).AddComponent<Text>();
            t.text = text;
            return t;
        }

        static Button Button(GameObject parent, string name, string text)
        {
            var button = Scenes.Child(parent, name).AddComponent<Button>();
            Text(button.gameObject, "Text", text);
            return button;
        }
    }
}
