// Scene 2, the main menu ("chooseLevelnewscene"): the top bar, the bottom tabs and the pages they
// switch, the chapters and their level maps, the buy-stamina panel and the debug panel. The pages
// of other issues (characters, achievements, store, settings, level start) get only their roots
// here; their builders fill them.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class MainScene
    {
        public static void Build()
        {
            var canvas = Scenes.Canvas();
            canvas.AddComponent<CanvasRoot>();
            var ui = canvas.AddComponent<GameUIController>();
            // The background gets its Image and UIBGAdjust at creation, before any page is added,
            // so it is the canvas's first child and is drawn beneath the pages made after it.
            Popups.Set(ui, "UIbg", UI(canvas, "UIbg", typeof(Image), typeof(UIBGAdjust)));
            Popups.Set(ui, "chapter", Chapters(canvas));
            // CharacterPage.Build returns the panel it was given, so CharacterPanel is the same
            // object as the new "CharacterPanel" child.
            Popups.Set(ui, "charactersPanel", new Characters { CharacterPanel = CharacterPage.Build(UI(canvas, "CharacterPanel")) });
            Popups.Set(ui, "achievementPanel", new Achievement { AchievementPanel = AchievementPage.Build(UI(canvas, "AchievementPanel")) });
            var store = UI(canvas, "storePanel");
            Popups.Set(ui, "store", new Store { storePanel = store });
            // The store root is handed to the controller before StorePage fills it, and StorePage
            // also gets the controller.
            StorePage.Build(store, ui);
            // The order here matters. The slots come first; SelectSkillPanel creates
            // "selectSkillPanel", which PotionSlots.Build then finds by path; and the stamina Text
            // it returns is wired into the top panel on the next call.
            var slots = PotionSlots.Slots(canvas);
            var ready = SelectSkillPanel(canvas);
            PotionSlots.Build(canvas.transform.Find("selectSkillPanel").gameObject, slots);
            // The top panel must exist before PopOut and DailyRewards, which look up
            // "TopPanel/hp", "TopPanel/hp/HpNum" and the coin and diamond counters by path.
            Popups.Set(ui, "topPanel", TopPanel(canvas, ready));
            Popups.Set(ui, "bottomPanel", BottomPanel(canvas));
            Popups.Set(ui, "sidePanel", new SidePanel { Setting = Button(canvas, "Setting") });
            PopOut(canvas, ui);
            DailyRewards.Build(canvas);
            StoneWindow.Build(canvas);
            DebugPanel(canvas);
            AssetDisplay.Build(canvas);
            TutorialCanvas.MainMenu(canvas);
            SettingsPanel.ListTexts();
        }

        /// <summary>The red points that RedPointPoolManager loads from Resources, and the sign-in potion tip.</summary>
        public static void RegisterPrefabs()
        {
            // Each prefab is registered as a factory, so a new object is made each time the path
            // is requested; the pool manager is a bare object holding only its component.
            Engine.AddPrefab("RedPoint/RedPointPoolManager", () => new GameObject("RedPointPoolManager").AddComponent<RedPointPoolManager>().gameObject);
            Engine.AddPrefab("RedPoint/RedPointCharacter", () => RedPoint("RedPointCharacter", RedPointCtr.RedPointType.Character));
            Engine.AddPrefab("RedPoint/RedPointAchievement", () => RedPoint("RedPointAchievement", RedPointCtr.RedPointType.Achievement));
            Engine.AddPrefab("Prefabs/GetPropTips", () => new GameObject("GetPropTips", typeof(RectTransform)).AddComponent<GetPropTips>().gameObject);
            AchievementPage.RegisterPrefabs();
            AssetDisplay.RegisterPrefabs();
            CharacterPage.RegisterPrefabs();
        }

        static GameObject RedPoint(string name, RedPointCtr.RedPointType type)
        {
            // A red point is a RectTransform with an Image, and its RedPointCtr is told which type
            // it tracks.
            var go = new GameObject(name, typeof(RectTransform), typeof(Image));
            go.AddComponent<RedPointCtr>().m_RedPointType = type;
            return go;
        }

        // The chapter overview (ten chapter buttons with their stars) and the level map: one page a
        // chapter, shown by ChapterTitleCtr, each with its 25 level buttons and its lock cover.
        static Chapter Chapters(GameObject canvas)
        {
            var c = new Chapter();
            c.ChapterPanel = UI(canvas, "ChapterPanel");
            c.ChapterOverview = UI(c.ChapterPanel, "ChapterOverview", typeof(ScrollRect));
            var content = UI(c.ChapterOverview, "Content");
            var centering = c.ChapterOverview.AddComponent<CenteringUITool>();
            centering.Content = (RectTransform)content.transform;
            // Ten overview entries, one per chapter. elements has the same order as the buttons,
            // and each button sits 300 units below the one before it, so chapter 10 (i = 9) is at
            // y = -2700.
            centering.elements = new RectTransform[10];
            for (int i = 0; i < 10; i++)
            {
                // The first chapter's names have no suffix and the others are numbered from 2: i =
                // 0 gives "ChapterEnterMapBtn" and "ChapterText", i = 1 gives
                // "ChapterEnterMapBtn2". Chapter needs a public instance field for every such
                // name; otherwise GetField returns null and SetValue throws.
                string n = i == 0 ? "" : (i + 1).ToString();
                var btn = Button(content, "ChapterEnterMapBtn" + n);
                btn.transform.localPosition = new Vector3(0, -300 * i, 0);
                centering.elements[i] = (RectTransform)btn.transform;
                typeof(Chapter).GetField("ChapterEnterMapBtn" + n).SetValue(c, btn);
                typeof(Chapter).GetField("ChapterText" + n).SetValue(c, UI(btn.gameObject, "ChapterText" + n, typeof(Text)).GetComponent<Text>());
            }

            c.ChooseLevelMap = UI(c.ChapterPanel, "ChooseLevelMap");
            c.backToMainUI_btn = Button(c.ChooseLevelMap, "backToMainUI_btn");
            c.ChooseLevelMap.AddComponent<UnlockNewRoleCtr>();
            var pages = UI(c.ChooseLevelMap, "ChapterMaps");
            // One page per chapter, built in order Chapter1 to Chapter10. ChapterTitleCtr is added
            // only after all of them exist under ChapterMaps.
            for (int chapter = 0; chapter < 10; chapter++)
                LevelPage(pages, chapter);
            pages.AddComponent<ChapterTitleCtr>();
            return c;
        }

        static void LevelPage(GameObject pages, int chapter)
        {
            var page = UI(pages, "Chapter" + (chapter + 1), typeof(ScrollRect));
            UI(page, "ChapterTitle", typeof(Text));
            var map = UI(page, "Map");
            var icons = new SpineLevelIcon[25];
            for (int i = 0; i < 25; i++)
            {
                var level = UI(map, "Level" + (i + 1), typeof(SkeletonGraphic), typeof(Button));
                // The levels zigzag: even indexes at x = -200 and odd ones at x = 200, each 250
                // units above the last, so Level25 (i = 24) sits at y = 6000.
                level.transform.localPosition = new Vector3(i % 2 == 0 ? -200 : 200, 250 * i, 0);
                var icon = level.AddComponent<LevelIcon>();
                // Level ids are zero-based and run across chapters: the second chapter's Level3
                // (chapter 1, i = 2) gets 1 * 25 + 2 = 27. The Spine icon copies the same id.
                icon.levelID = chapter * 25 + i;
                // A click opens the level-start panel unless the level is locked.
                icons[i] = level.AddComponent<SpineLevelIcon>();
                icons[i].levelID = icon.levelID;
                level.GetComponent<Button>().onClick.AddListener(icons[i].OnClick);
                level.AddComponent<LevelBtnCtr>();
                level.AddComponent<ClickShake>();
                // Only the very first level gets the tutorial tag and the panel animation. The tag
                // has to be defined in the project's tag list, or Unity throws on the assignment.
                if (chapter == 0 && i == 0)
                {
                    level.tag = "TutorialFirstButton";
                    level.AddComponent<UIPanelAnimationCtr>();
                }
            }
            // The icons' states from the progress; made after the icons, so they start first.
            UI(page, "levelController").AddComponent<levelController>().levelEntrances = icons;
            var scroll = page.AddComponent<LevelMapScroll_mc>();
            // The scroll gets the map both as the map to move and as the buttons' parent.
            scroll.Map = (RectTransform)map.transform;
            scroll.ButtonsParent = (RectTransform)map.transform;
            // The lock cover knows its map and its chapter by the same zero-based index as the
            // loop.
            var locked = UI(page, "Locked", typeof(Image)).AddComponent<LockedMap>();
            locked.map = map;
            locked.MapID = chapter;
        }

        // The level-start panel's root (its content comes with the battle issue), opened by a level
        // icon; it shows the chapter's big title and the stamina it will cost from.
        static Text SelectSkillPanel(GameObject canvas)
        {
            var panel = UI(canvas, "selectSkillPanel");
            var titles = UI(panel, "BigTitle");
            // Ten big titles, one for each chapter, Title1 to Title10.
            for (int i = 0; i < 10; i++) UI(titles, "Title" + (i + 1), typeof(Text));
            titles.AddComponent<BigTitleCtr>();
            // The counter is created under the panel before LevelStartPanel.Build adds the panel's
            // own component and children; it is returned so the top panel can hold it.
            var stamina = Number(panel, "readyPanleStamina");
            LevelStartPanel.Build(panel);
            return stamina;
        }

        static TopPanel TopPanel(GameObject canvas, Text readyStamina)
        {
            var bar = UI(canvas, "TopPanel");
            // readyPanleStamina lives under selectSkillPanel, not under the bar, but the top panel
            // keeps it with its own counters.
            var top = new TopPanel { TopPanelGameobject = bar, readyPanleStamina = readyStamina };
            var hp = UI(bar, "hp");
            top.hp = new TopPanel.Hp { button = Button(hp, "button"), HpNum = Number(hp, "HpNum") };
            var coin = UI(bar, "coin");
            top.coin = new TopPanel.Coin { button = Button(coin, "button"), CoinNum = Number(coin, "CoinNum") };
            var diamond = UI(bar, "diamond");
            top.diamond = new TopPanel.Diamond { button = Button(diamond, "button"), DiamondNum = Number(diamond, "DiamondNum") };
            return top;
        }

        static BottomPanel BottomPanel(GameObject canvas)
        {
            var bar = UI(canvas, "BottomPanel");
            var bottom = new BottomPanel { BottomPanelGameobject = bar };
            bottom.chooseLevel = Tab(bar, "chooseLevel");
            bottom.character = Tab(bar, "character");
            bottom.achievement = Tab(bar, "achievement");
            bottom.store = Tab(bar, "store");
            // The tabs are found again by the names Tab gave them, so those names and these
            // lookups must match.
            bar.transform.Find("character").gameObject.AddComponent<GameObjectIdentifier>().m_name = GameObjectIdentifier.IDName.characterBottom;
            bar.transform.Find("achievement").gameObject.AddComponent<GameObjectIdentifier>().m_name = GameObjectIdentifier.IDName.achievment;
            return bottom;
        }

        static BottomPanel.Tab Tab(GameObject bar, string name)
        {
            var tab = UI(bar, name);
            return new BottomPanel.Tab
            {
                button = Button(tab, "button"),
                active = UI(tab, "active", typeof(Image)).GetComponent<Image>(),
                disable = UI(tab, "disable", typeof(Image)).GetComponent<Image>(),
            };
        }

        // The pop-out panels: the backdrop, the settings panel's root and the buy-stamina panel.
        static void PopOut(GameObject canvas, GameUIController ui)
        {
            var pop = UI(canvas, "PopOut");
            var bg = UI(pop, "BgPanel", typeof(Image));
            bg.SetActive(false);
            // Children are created in this order: backdrop, settings, buy-stamina, rate-us. In
            // UGUI a later sibling draws over an earlier one.
            var set = SettingsPanel.Build(pop).gameObject;
            var buyHp = UI(pop, "BuyHpPanel");
            RateUsPanel.Build(pop);
            ui.popOutPanel = new PopOutPanel
            {
                BgPanel = bg,
                buyHpPanel = new PopOutPanel.BuyHpPanel { BuyHpPanelObj = buyHp },
                settingPanel = new PopOutPanel.SettingPanel
                {
                    SetPanel = set,
                    MusicVolume = UI(set, "MusicVolume", typeof(Slider)).GetComponent<Slider>(),
                    EffectVolume = UI(set, "EffectVolume", typeof(Slider)).GetComponent<Slider>(),
                },
            };
            // The buy-stamina panel gets the top bar's stamina counter as topStaminaPos; it is a
            // menu panel, so inBattle keeps its default of false.
            ui.buyHpInstance = BuyHpPanel(buyHp, canvas.transform.Find("TopPanel/hp/HpNum"));
            Button(buyHp, "closeBtn").onClick.AddListener(ui.ClosePanel);
            // The countdown beside the top bar's stamina counter keeps the counter up to date.
            var recover = UI(canvas.transform.Find("TopPanel/hp").gameObject, "RecoverTime", typeof(Text));
            // This countdown and the buy panel's own countdown share one powerFullFlag object, the
            // buy panel's StaminaFull.
            recover.AddComponent<RecoverTime>().powerFullFlag = ui.buyHpInstance.StaminaFull;
        }

        // The buy-stamina panel (also on the battle's result panes): buy with diamonds or by ad.
        internal static BuyHpPanelCtr BuyHpPanel(GameObject buyHp, Transform topStaminaPos, bool inBattle = false)
        {
            var ctr = buyHp.AddComponent<BuyHpPanelCtr>();
            var get = UI(buyHp, "getStamina");
            var datili = UI(get, "datili", typeof(Image));
            UI(datili, "glow", typeof(Image));
            ctr.getStamina = new BuyHpPanelCtr.GetStaminaPanel { panel = get, button = Button(get, "button"), datili = datili };
            // The get-stamina pop-up starts hidden, and only its button and datili image are kept.
            get.SetActive(false);
            var fill = UI(buyHp, "staminaFill", typeof(Image));
            ctr.staminaFill = new BuyHpPanelCtr.Fill { image = fill.GetComponent<Image>(), text = UI(fill, "text", typeof(Text)).GetComponent<Text>() };
            ctr.BuyBtn = Button(buyHp, "BuyBtn");
            ctr.GrayBuyBtn = Button(buyHp, "GrayBuyBtn");
            ctr.buyTimes = Popups.Label(buyHp, "buyTimes", "BuyTimes");
            // The buy-times label formats its text through the controller itself, which is set as
            // textFormatter.
            var times = ctr.buyTimes.GetComponent<StaticTextLanguageSelector>();
            times.hasFormatter = true;
            times.textFormatter = ctr;
            ctr.ADGetStamina = UI(buyHp, "ADGetStamina");
            var ad = Button(ctr.ADGetStamina, "button").gameObject.AddComponent<ADButton>();
            // The ad button's own Button calls PlayAD on the component that sits on the same
            // object.
            ad.GetComponent<Button>().onClick.AddListener(ad.PlayAD);
            ctr.StaminaFull = UI(buyHp, "StaminaFull");
            ctr.RecoverStaminaTip = UI(buyHp, "RecoverStaminaTip");
            // The battle's countdown also keeps the win and lose panes' stamina up to date.
            var recover = UI(ctr.RecoverStaminaTip, "RecoverTime", typeof(Text));
            // Inside a battle the countdown is RecoverTimeInGame, and on the menu it is
            // RecoverTime. Either one gets the panel's StaminaFull object as its full flag.
            if (inBattle) recover.AddComponent<RecoverTimeInGame>().powerFullFlag = ctr.StaminaFull;
            else recover.AddComponent<RecoverTime>().powerFullFlag = ctr.StaminaFull;
            ctr.diamondNotEnough = DiamondNotEnough(buyHp);
            ctr.topStaminaPos = topStaminaPos;
            return ctr;
        }

        // The not-enough-diamonds panel (also on the character page): BUY goes to the diamond store.
        internal static GameObject DiamondNotEnough(GameObject parent)
        {
            // The returned outer panel starts hidden and carries Back2MainMenu; BUY and Close get
            // no listeners here.
            var panel = UI(parent, "diamondNotEnough");
            var content = UI(panel, "DiamondNotEnough");
            Button(content, "BUY");
            Button(content, "Close");
            panel.SetActive(false);
            panel.AddComponent<Back2MainMenu>();
            return panel;
        }

        // The debug panel: its button opens the scroll of inputs and their buttons.
        static void DebugPanel(GameObject canvas)
        {
            var debug = UI(canvas, "DebugPanel");
            var d = debug.AddComponent<DebugTest>();
            d.debugButton = Button(debug, "debugButton");
            d.Scroll = UI(debug, "Scroll");
            // Each name needs two public fields on DebugTest, the name itself for the button and
            // the name plus "Input" for the field. "unlockN", for example, takes the unlockNBtn
            // button and an InputField in unlockNInput.
            foreach (var name in new[] { "coin", "diamond", "unlockN", "stone", "combo", "kill", "upgrade" })
            {
                typeof(DebugTest).GetField(name).SetValue(d, Button(d.Scroll, name + "Btn"));
                typeof(DebugTest).GetField(name + "Input").SetValue(d, UI(d.Scroll, name + "Input", typeof(InputField)).GetComponent<InputField>());
            }
        }

        // A counter as the scene holds it before the game writes its value.
        static Text Number(GameObject parent, string name)
        {
            var text = UI(parent, name, typeof(Text)).GetComponent<Text>();
            // The counter shows "0" until the game writes a real value.
            text.text = "0";
            return text;
        }
    }
}
