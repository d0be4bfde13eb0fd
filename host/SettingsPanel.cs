// The main menu's settings panel (SettigPanel): music and sound switches, the language list, rate
// us. A language picked raises lanValueChanged, whose listeners (set here as in the inspector)
// rebuild the language manager's map and refresh the texts built so far.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class SettingsPanel
    {
        /// <summary>
        /// The index of each entry becomes the button's LanID and decides which ControlReference
        /// field gets the button, so reordering this table changes which language an index means.
        /// </summary>
        static readonly (string name, string label)[] languages =
        {
            ("buttonEn", "English"), ("buttonZh", "简体中文"), ("buttonFan", "繁體中文"), ("buttonFa", "Français"), ("buttonDe", "Deutsch"),
            ("buttonXiBanYa", "Español"), ("buttonPutaoYa", "Português"), ("buttonTuerQi", "Türkçe"), ("buttonRussian", "Русский"),
        };

        public static SettigPanel Build(GameObject parent)
        {
            var go = Scenes.Child(parent, "SetPanel");
            // Child makes a plain GameObject, and adding a RectTransform turns it into a UI
            // object.
            go.AddComponent<RectTransform>();
            var panel = go.AddComponent<SettigPanel>();
            Popups.Label(go, "title", "Setting");
            var banner = Scenes.Child(go, "banner").AddComponent<Image>().gameObject.AddComponent<LanguageSpriteSwitch>();
            // Each sprite carries only a name, which is enough to tell which one
            // LanguageSpriteSwitch has picked.
            banner.sprites = new[] { new Sprite { name = "title_en" }, new Sprite { name = "title_zh" } };

            Popups.Label(go, "musicLabel", "Music");
            panel.musicBtn = Switch(go, "musicBtn", "Music");
            Popups.Label(go, "soundLabel", "Sound");
            panel.soundBtn = Switch(go, "soundBtn", "Sound");
            // The sound switch gets an AudioSource of its own on its object, and the music switch
            // gets none.
            panel.soundBtn.gameObject.AddComponent<AudioSource>();

            panel.languageDisplay = Popups.Button(go, "languageDisplay", "Language");
            panel.languageDisplayPanel = Scenes.Child(go, "languageDisplayPanel");
            var buttons = new Button[languages.Length];
            for (int i = 0; i < languages.Length; i++)
            {
                // The language buttons are plain Buttons without an Image, each with an "off" and
                // an "on" label; the "on" label is the same text with "> " in front.
                buttons[i] = Scenes.Child(panel.languageDisplayPanel, languages[i].name).AddComponent<Button>();
                buttons[i].gameObject.AddComponent<MutiLanButtonCtr>().LanID = i;
                Scenes.Child(buttons[i].gameObject, "off").AddComponent<Text>().text = languages[i].label;
                Scenes.Child(buttons[i].gameObject, "on").AddComponent<Text>().text = "> " + languages[i].label;
            }
            panel.otherObjs = new SettigPanel.ControlReference
            {
                buttonEn = buttons[0], buttonZh = buttons[1], buttonFan = buttons[2], buttonFa = buttons[3], buttonDe = buttons[4],
                buttonXiBanYa = buttons[5], buttonPutaoYa = buttons[6], buttonTuerQi = buttons[7], buttonRussian = buttons[8],
            };
            // The close button is a child of the language list, so it hides and shows together
            // with the list.
            Scenes.Child(panel.languageDisplayPanel, "closeLanguage").AddComponent<Button>().onClick.AddListener(panel.CloseLanguagePanel);
            panel.languageDisplayPanel.SetActive(false);

            panel.rateUs = Popups.Button(go, "rateUs", "RateUs");
            panel.contactUs = Popups.Button(go, "contactUs", "ContactUs");
            // GetComponentInParent starts at parent itself and walks upward, so parent or one of
            // its ancestors must hold a GameUIController, or this line throws.
            Scenes.Child(go, "close").AddComponent<Button>().onClick.AddListener(parent.GetComponentInParent<GameUIController>().ClosePanel);
            CloudSaveWindows.Build(panel);

            // Listeners run in the order they are added: the map rebuild runs first, then the
            // banner, then any text Init calls that ListTexts adds later.
            panel.lanValueChanged = new SettigPanel.OnValueChanged();
            // The lambdas read LanguageIDRecord.LanguageID when the event fires, so they use the
            // language just picked, not the one set at build time.
            panel.lanValueChanged.AddListener(() => StaticTextLanguagePackageManager.Instance.NameToIndexMap(LanguageIDRecord.LanguageID));
            panel.lanValueChanged.AddListener(() => banner.SwitchLanguageTo((Language)LanguageIDRecord.LanguageID));
            return panel;
        }

        /// <summary>Adds every text of the scene built so far to the language event, as the scene's inspector lists them.</summary>
        public static void ListTexts()
        {
            // Must run after Build and once all texts exist. Texts made later are not added, and a
            // second call adds every Init a second time.
            var panel = Object.FindObjectOfType<SettigPanel>();
            foreach (var text in Object.FindObjectsOfType<StaticTextLanguageSelector>())
                panel.lanValueChanged.AddListener(text.Init);
        }

        /// <summary>
        /// The on and off marks are siblings of the switch, not its children. The off mark sits 100
        /// units to the right, and the on mark stays at the local origin.
        /// </summary>
        static MusicVolumeCtr Switch(GameObject parent, string name, string key)
        {
            var go = Scenes.Child(parent, name);
            go.AddComponent<Image>();
            var ctr = go.AddComponent<MusicVolumeCtr>();
            ctr.prefsKey = key;
            // t is set to 0.2 as an inspector would set it.
            ctr.t = 0.2f;
            ctr.onPos = Scenes.Child(parent, name + "On").transform;
            ctr.offPos = Scenes.Child(parent, name + "Off").transform;
            ctr.offPos.localPosition = new Vector3(100, 0, 0);
            return ctr;
        }
    }
}
