// Texts in the player's language and the small windows of every scene: the language manager (kept
// across scenes), the toast tips ("GameTipsPool") and the quit confirmation
// ("Prefabs/ConfirmExitWindow").
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Popups
    {
        /// <summary>
        /// Each of the three resource paths gets a builder; the tip path matters beyond its own
        /// entry, because TipsPool loads it when the pool is built.
        /// </summary>
        public static void Register()
        {
            Engine.AddPrefab("GameTipsPool", TipsPool);
            Engine.AddPrefab("GameTipsPool/tip", Tip);
            Engine.AddPrefab("Prefabs/ConfirmExitWindow", ConfirmExitWindow);
        }

        /// <summary>The language manager with its four fonts, in the order GetFont reads them.</summary>
        public static void LanguageManager()
        {
            var manager = new GameObject("StaticTextLanguagePackageManager").AddComponent<StaticTextLanguagePackageManager>();
            // Each font is made by name only, with no font data behind it.
            manager.fonts = new[] { new Font { name = "SuperCell" }, new Font { name = "impact" }, new Font { name = "FangZhengCuYuan" }, new Font { name = "MicroYaHei" } };
        }

        /// <summary>A text showing the language table's row under the key.</summary>
        public static Text Label(GameObject parent, string name, string key)
        {
            var text = Scenes.Child(parent, name).AddComponent<Text>();
            // The key goes to the selector, and the Text's own text is never set here.
            text.gameObject.AddComponent<StaticTextLanguageSelector>().languagePackageMemberName = key;
            return text;
        }

        /// <summary>
        /// The label child is a Label, so the texts passed to this method, such as "Yes" and "No"
        /// below, are language keys and not shown strings.
        /// </summary>
        public static Button Button(GameObject parent, string name, string key)
        {
            var button = Scenes.Child(parent, name).AddComponent<Button>();
            Label(button.gameObject, "Text", key);
            return button;
        }

        /// <summary>Sets a [SerializeField] private field, as the inspector does.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        static GameObject TipsPool()
        {
            var pool = new GameObject("GameTipsPool", typeof(RectTransform)).AddComponent<GamePopOutTips>();
            // This load uses the "GameTipsPool/tip" path registered in Register, and the cast
            // expects the loaded asset to be a GameObject.
            pool.tip = (GameObject)Resources.Load("GameTipsPool/tip");
            return pool.gameObject;
        }

        /// <summary>
        /// A tip is a bare RectTransform object with TipInGame and no children.
        /// </summary>
        static GameObject Tip() => new GameObject("tip", typeof(RectTransform), typeof(TipInGame));

        static GameObject ConfirmExitWindow()
        {
            var window = new GameObject("ConfirmExitWindow", typeof(RectTransform)).AddComponent<ExcitGameCtr>();
            var ui = Scenes.Child(window.gameObject, "uiObjs");
            var text = Label(ui, "text", "ExitGame");
            text.gameObject.AddComponent<Outline>();
            text.gameObject.AddComponent<FontAdjust>();
            // SpineSwitch gets one SkeletonGraphic for each language, en and zh, both under the
            // art object.
            var art = Scenes.Child(ui, "art").AddComponent<SpineSwitch>();
            art.en = Scenes.Child(art.gameObject, "en");
            art.en.AddComponent<SkeletonGraphic>();
            art.zh = Scenes.Child(art.gameObject, "zh");
            art.zh.AddComponent<SkeletonGraphic>();
            // The window's fields are set by name; a misspelt name makes GetField return null, and
            // SetValue then throws a NullReferenceException.
            Set(window, "uiObjs", ui);
            Set(window, "excitYes", Button(ui, "excitYes", "Yes"));
            Set(window, "excitNo", Button(ui, "excitNo", "No"));
            // Only uiObjs is hidden, so the window object itself stays active.
            ui.SetActive(false);
            return window.gameObject;
        }
    }
}
