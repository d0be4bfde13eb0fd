// Scene 3's extras: the combo bar and its words, the combo reward popup and the battle upgrade's
// tables, the Overload and spell buttons (uses left, energy grids) with their buy-a-charge tips, the
// spell, the ad volley and its panel, the potions drunk at the start and the potion-ad panel, the
// intro banners, the pause panel that gives the music back, and the chest drawer.
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class BattleExtras
    {
        /// <summary>
        /// Expects the canvas to hold BattleUI with a GameTimeAllUICtr, BeforeFightingUI with
        /// Banner/Title and Banner/Start, and BattleSceneUI, and the scene to hold a BattleUpgrade
        /// and a SoundManager; a Find or FindObjectOfType that comes back null throws a
        /// NullReferenceException on the next member access.
        /// </summary>
        public static void Build(GameObject canvas, HeroController hero)
        {
            var battleUI = canvas.transform.Find("BattleUI").gameObject;
            Combo(canvas);
            Upgrade(canvas);
            var allUI = battleUI.GetComponent<GameTimeAllUICtr>();
            // The two skill buttons are built under BattleUI and handed back so GameTimeAllUICtr
            // holds them; their uses-left texts go onto the hero instead.
            allUI.GZButton = GZButton(battleUI, hero);
            allUI.SpellButton = SpellButton(battleUI, hero);
            // One builder serves both tip types, so BuySkillTips and BuySpellTips must each
            // declare every field name that BuyTips sets.
            BuyTips<BuySkillTips>(battleUI, "BuySkillTips");
            BuyTips<BuySpellTips>(battleUI, "BuySpellTips");
            // The hero's energy cap is fixed at 50 here rather than read from any table.
            hero.maxEnergy = 50;
            // The SkillMgr sits at the scene root, outside the canvas, with one SimpleSkill on a
            // child "spell": 30 damage and an empty but non-null patch array.
            var spell = new GameObject("SkillMgr").AddComponent<SkillMgr>();
            spell.curSkillScript = Scenes.Child(spell.gameObject, "spell").AddComponent<SimpleSkill>();
            spell.curSkillScript.skillName = "spell";
            spell.curSkillScript.Damage = 30;
            spell.curSkillScript.patches = new AbilityPatch[0];
            // SpellButton and AdVolley load the two resource paths that RegisterPrefabs registers,
            // so that registration has to happen before Build.
            AdVolley(canvas, battleUI);
            Potions(canvas);
            Intro(canvas);
            // The pause panel is created and then deactivated, so it starts hidden.
            var pause = UI(canvas, "BattlePausePanel");
            pause.AddComponent<BattlePausePanel>();
            pause.SetActive(false);
            Chest(canvas);

            // The three clips are new AudioClip objects that carry only a name; the SoundManager
            // already in the scene receives them.
            var sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
            sound.battleUpgradeSound = new AudioClip { name = "battleUpgrade" };
            sound.clickReadySound = new AudioClip { name = "clickReady" };
            sound.clickNotReadySound = new AudioClip { name = "clickNotReady" };
        }

        /// <summary>
        /// Each lambda builds a fresh GameObject tree and returns its root; it is not called here.
        /// </summary>
        public static void RegisterPrefabs()
        {
            Engine.AddPrefab("Battle/EnergyGrid", () =>
            {
                // The RectTransform lets the grid sit in a UI hierarchy; its two Slider children
                // are the grey and the energy fill.
                var go = new GameObject("EnergyGrid", typeof(RectTransform));
                var grid = go.AddComponent<GridAnimation>();
                grid.GrayGrow = Scenes.Child(go, "GrayGrow").AddComponent<Slider>();
                grid.EnergyGrow = Scenes.Child(go, "EnergyGrow").AddComponent<Slider>();
                return go;
            });
            Engine.AddPrefab("Battle/AdSkillBall", () =>
            {
                // A kinematic Rigidbody2D with a trigger circle of radius 0.15 makes the ball
                // report overlaps through trigger callbacks instead of colliding physically.
                var go = new GameObject("AdSkillBall") { tag = "Untagged" };
                go.AddComponent<Rigidbody2D>().isKinematic = true;
                var circle = go.AddComponent<CircleCollider2D>();
                circle.radius = 0.15f;
                circle.isTrigger = true;
                var ball = go.AddComponent<AdSkillBullet>();
                // Every ball deals a fixed 20 through the field spelled "damge".
                ball.damge = 20;
                ball.shootAudio = new AudioClip { name = "adSkillShoot" };
                ball.hitAudio = new AudioClip { name = "adSkillHit" };
                return go;
            });
        }

        // The combo bar (ComboCtrl) with its level text and hit count, and the combo words.
        static void Combo(GameObject canvas)
        {
            var bar = UI(canvas, "comboBar").AddComponent<ComboCtrl>();
            bar.comboBarFill = UI(bar.gameObject, "comboBarFill", typeof(Image)).GetComponent<Image>();
            bar.comboLevelText = UI(bar.gameObject, "comboLevelText", typeof(Text)).GetComponent<Text>();
            bar.hitsDisplayGameObject = UI(bar.gameObject, "hits");
            bar.hitNum = UI(bar.hitsDisplayGameObject, "hitNum", typeof(Text)).GetComponent<Text>();
            bar.hitEffect = UI(bar.hitsDisplayGameObject, "hitEffect").AddComponent<SkeletonGraphic>();
            // There are three level clips and four text colours: white, yellow, orange (1, 0.5, 0)
            // and red.
            bar.ComboLevelAudio = new[] { new AudioClip { name = "combo1" }, new AudioClip { name = "combo2" }, new AudioClip { name = "combo3" } };
            bar.textColors = new[] { Color.white, Color.yellow, new Color(1, 0.5f, 0), Color.red };

            var words = UI(canvas, "ComboWidiget").AddComponent<ComboWidiget>();
            words.bg = (RectTransform)UI(words.gameObject, "bg").transform;
            words.text = UI(words.bg.gameObject, "text", typeof(Text)).GetComponent<Text>();
            // Each word image is named after a public ComboWidiget field and assigned by
            // reflection; GetField without flags finds only public fields, so a renamed or private
            // field makes SetValue throw. The images start disabled.
            foreach (var name in new[] { "good", "wondful", "excellent", "perfect" })
            {
                var image = UI(words.gameObject, name, typeof(Image)).GetComponent<Image>();
                image.enabled = false;
                typeof(ComboWidiget).GetField(name).SetValue(words, image);
            }
        }

        // The reward popup with the six reward icons (life, crit, balls, damage, Overload, spell),
        // the spots they fly to and the counters there; the battle upgrade's tables by level.
        static void Upgrade(GameObject canvas)
        {
            // The popup carries its own AudioSource next to the popUp clip.
            var reward = UI(canvas, "ComboReward", typeof(AudioSource)).AddComponent<ComboRewardCtrl>();
            reward.bigText = UI(reward.gameObject, "bigText", typeof(Text)).GetComponent<Text>();
            reward.smallText = UI(reward.gameObject, "smallText", typeof(Text)).GetComponent<Text>();
            // Font index 0 is named "en" and index 1 "zh".
            reward.en_zh_Fonts = new[] { new Font { name = "en" }, new Font { name = "zh" } };
            reward.popUp = new AudioClip { name = "popUp" };
            var counters = UI(canvas, "RewardCounters");
            reward.flyingsParent = counters.transform;
            reward.allIcons = new Image[6];
            reward.allIconFlyPos = new Transform[6];
            // The same index links an icon under the popup to its target spot under
            // RewardCounters: 0 life, 1 crit, 2 ball, 3 damage, 4 gz, 5 spell.
            string[] names = { "life", "crit", "ball", "damage", "gz", "spell" };
            for (int i = 0; i < 6; i++)
            {
                reward.allIcons[i] = UI(reward.gameObject, names[i] + "Icon", typeof(Image)).GetComponent<Image>();
                reward.allIconFlyPos[i] = UI(counters, names[i] + "Pos").transform;
            }
            // Only crit rate, ball count and damage get counter texts; the other three spots have
            // none.
            reward.crtRate = UI(counters, "crtRate", typeof(Text)).GetComponent<Text>();
            reward.ball = UI(counters, "ballCount", typeof(Text)).GetComponent<Text>();
            reward.dmg = UI(counters, "dmg", typeof(Text)).GetComponent<Text>();

            // All four tables have five entries, and entry k of each belongs to the same level;
            // for example, entry 2 gives 3 balls, 2 damage, 6 hp and a crit rate of 7.5.
            var upgrade = UnityEngine.Object.FindObjectOfType<BattleUpgrade>();
            upgrade.bulletAmountIncr = new[] { 1, 2, 3, 4, 5 };
            upgrade.bulletDamageIncr = new[] { 1, 1, 2, 2, 3 };
            upgrade.hpIncr = new[] { 2, 4, 6, 8, 10 };
            upgrade.crtDamageRate = new[] { 2.5f, 5f, 7.5f, 10f, 12.5f };
        }

        // Overload: the button with its energy bar and uses left; the energy particles fly to
        // gzPanel above it.
        static GameObject GZButton(GameObject battleUI, HeroController hero)
        {
            // Unity throws if the tag "MagicBallSkill" is not defined in the project's tag list,
            // and the same holds for "SpellSkill" below.
            var go = UI(battleUI, "GZButton", typeof(Image), typeof(AudioSource), typeof(DontClearColor));
            go.tag = "MagicBallSkill";
            go.AddComponent<SkillBtnAnimation>();
            var btn = go.AddComponent<NewGuoZaiBtn>();
            btn.useLeft = UI(go, "useLeft");
            hero.gzUseLeftText = UI(btn.useLeft, "num", typeof(Text)).GetComponent<Text>();
            btn.increase = new AudioClip { name = "energyIncrease" };
            btn.full = new AudioClip { name = "energyFull" };
            return go;
        }

        // The spell: the button with its uses left, its energy gauge and the spell's energy grids.
        static GameObject SpellButton(GameObject battleUI, HeroController hero)
        {
            // Unlike the Overload button, this one adds a Button component, which
            // SpellGameObjectsCtr then takes as ActiveSkillBtn.
            var go = UI(battleUI, "SpellButton", typeof(Image), typeof(Button), typeof(AudioSource), typeof(DontClearColor));
            go.tag = "SpellSkill";
            go.AddComponent<SkillBtnAnimation>();
            var btn = go.AddComponent<SkillButtonPointerDownTrigger>();
            btn.useLeft = UI(go, "useLeft");
            hero.spellUseLeftText = UI(btn.useLeft, "num", typeof(Text)).GetComponent<Text>();
            UI(go, "energyMask").AddComponent<skillEnergyMask>();
            var spell = go.AddComponent<SpellGameObjectsCtr>();
            spell.ActiveSkillBtn = go.GetComponent<Button>();
            // The grid container is flagged as the spell's and linked back to the same
            // SpellGameObjectsCtr.
            var grids = UI(go, "grids").AddComponent<GridAnimationCtr>();
            grids.IsSpell = true;
            grids.SpellGameObjectsCtr = spell;
            // If "Battle/EnergyGrid" is not loadable, Resources.Load returns null and GetComponent
            // throws.
            grids.gridPrefab = Resources.Load<GameObject>("Battle/EnergyGrid").GetComponent<GridAnimation>();
            return go;
        }

        // A buy-a-charge tip: the add button, the window with the buy button ("buyBtn") or, short of
        // diamonds, "CannotBuy" with its grey button that shakes.
        static void BuyTips<T>(GameObject battleUI, string name) where T : MonoBehaviour
        {
            // T only has to be a MonoBehaviour; every field is filled by name through Set, so the
            // names here must match T's fields exactly.
            var go = UI(battleUI, name);
            var tips = go.AddComponent<T>();
            Set(tips, "AddMagicEnergyBtn", Button(go, "addBtn"));
            var window = UI(go, "window");
            Set(tips, "BuyEnergyTips", window);
            var buy = Button(window, "buyBtn");
            Set(tips, "UseDiamondBuyBtn", buy);
            Set(tips, "diamond", UI(buy.gameObject, "price", typeof(Text)).GetComponent<Text>());
            var cannot = UI(window, "CannotBuy");
            Set(tips, "CannotBuy", cannot);
            Set(tips, "grayButton", Button(cannot, "grayButton"));
            Set(tips, "diamondCannotBuy", UI(cannot, "price", typeof(Text)).GetComponent<Text>());
            // Only the CannotBuy block shakes, for 0.3 s, and the normal buy button does not.
            cannot.AddComponent<DoShake>().duration = 0.3f;
        }

        // The ad volley: its button (shown while the skill ad is ready), the panel that plays the
        // ad, and the six balls lined up below the hero's line.
        static void AdVolley(GameObject canvas, GameObject battleUI)
        {
            // The button object gets an Animation component; its inner "button" child holds the
            // Button itself.
            var btn = UI(battleUI, "AdSkillBtn", typeof(Animation));
            Button(btn, "button");
            btn.AddComponent<AdSkillBtnCtrl>();

            var panel = UI(canvas, "AdSkillPanel").AddComponent<AdSkillPanel>();
            panel.panel = UI(panel.gameObject, "panel");
            panel.confirmBtn = Button(panel.panel, "confirmBtn");
            panel.cancelBtn = Button(panel.panel, "cancelBtn");

            // AdSkill lives outside the canvas, and its start point is set as a world position,
            // (-1.9, -3.2, 0).
            var skill = new GameObject("AdSkill").AddComponent<AdSkill>();
            skill.adSkillBallPrefab = Resources.Load<GameObject>("Battle/AdSkillBall");
            skill.startTran = Scenes.Child(skill.gameObject, "start").transform;
            skill.startTran.position = new Vector3(-1.9f, -3.2f, 0);
        }

        // The potions drunk at the start (their icons pop in turn) and the potion-ad panel.
        static void Potions(GameObject canvas)
        {
            // The three potion icons are stored as GameObjects, not as Image components.
            var go = UI(canvas, "PotionEffect");
            var potions = go.AddComponent<PotionEffectCtrl>();
            potions.LuckPotionIcon = UI(go, "LuckPotionIcon", typeof(Image));
            potions.DamagePotionIcon = UI(go, "DamagePotionIcon", typeof(Image));
            potions.MagicPotionIcon = UI(go, "MagicPotionIcon", typeof(Image));
            potions.AdPotionPanel = UI(go, "AdPotionPanel");
            potions.cancelAdBtn = Button(potions.AdPotionPanel, "cancelAdBtn");
            potions.confirmAdBtn = Button(potions.AdPotionPanel, "confirmAdBtn");
        }

        // The intro's title (level name) and start banners, and the end banner.
        static void Intro(GameObject canvas)
        {
            // The title and start banners already exist under BeforeFightingUI/Banner; only
            // EndText is created here. IDs 0, 1 and 2 tell the three DoTweenAnimationMc apart.
            var banner = canvas.transform.Find("BeforeFightingUI/Banner").gameObject;
            var titleText = banner.transform.Find("Title").gameObject;
            // Banner adds the Text component first; the selector below is then added to the same
            // object.
            Banner(titleText, 0, "Level", 1f);
            // The level's number put in by the intro from the language table's title.
            var intro = canvas.transform.Find("BeforeFightingUI").GetComponent<BeforeFightingUI>();
            var title = titleText.AddComponent<StaticTextLanguageSelector>();
            title.languagePackageMemberName = "LevelTitle";
            title.hasFormatter = true;
            title.textFormatter = intro;
            // This GetComponent<Text> finds a Text only because Banner added one above, so moving
            // the Banner call after this line would leave lanText null.
            intro.lanText = title.GetComponent<Text>();
            Banner(banner.transform.Find("Start").gameObject, 1, "Start", 0.2f);
            var end = UI(banner, "EndText");
            Banner(end, 2, "Clear", 1f);
            // BeforeFightingUI is looked up a second time, and this is the same component as
            // intro.
            canvas.transform.Find("BeforeFightingUI").GetComponent<BeforeFightingUI>().EndText = end;
        }

        /// <summary>
        /// intervalT and dispearT are 0.2 for every banner; stay is 1 for the title and the end
        /// banner and 0.2 for Start.
        /// </summary>
        static void Banner(GameObject go, int id, string text, float stay)
        {
            go.AddComponent<Text>().text = text;
            var anim = go.AddComponent<DoTweenAnimationMc>();
            anim.ID = id;
            anim.intervalT = 0.2f;
            anim.stay = stay;
            anim.dispearT = 0.2f;
        }

        // A killed chest mob: the big chest opens, then the side drawer slides in with the coins and
        // diamonds, counts up and slides out.
        static void Chest(GameObject canvas)
        {
            var ui = canvas.transform.Find("BattleSceneUI").GetComponent<BattleSceneUI>();
            var chest = UI(ui.gameObject, "treasureChest").AddComponent<TreasureChestCtr>();
            // The SkeletonGraphic and the BigTreasureBoxCtr end up on the same bigBox object, and
            // the chest gets the controller.
            chest.bigBox = UI(chest.gameObject, "bigBox").AddComponent<SkeletonGraphic>().gameObject.AddComponent<BigTreasureBoxCtr>();
            ui.treasureChest = chest;

            var side = UI(ui.gameObject, "sideAsset");
            var drawer = side.AddComponent<SideAssetCtr>();
            // The drawer's fields, some possibly non-public, are filled by name through Set.
            Set(drawer, "coin", UI(side, "coin", typeof(Text)).GetComponent<Text>());
            Set(drawer, "diamond", UI(side, "diamond", typeof(Text)).GetComponent<Text>());
            Set(drawer, "coinPos", UI(side, "coinPos").transform);
            Set(drawer, "diamondPos", UI(side, "diamondPos").transform);
            Set(drawer, "coinObj", UI(side, "coinObj", typeof(Image)));
            Set(drawer, "diamondObj", UI(side, "diamondObj", typeof(Image)));
            // Each panel gets a local move to (-200, 0, 0) over 0.5 s. autoPlay is off so the
            // tween waits to be started, and autoKill is off so DOTween keeps it after it
            // completes and it can play again.
            foreach (var name in new[] { "coinPanel", "diamondPanel" })
            {
                var slide = UI(side, name).AddComponent<DOTweenAnimation>();
                slide.animationType = DOTweenAnimationType.LocalMove;
                slide.endValueV3 = new Vector3(-200, 0, 0);
                slide.duration = 0.5f;
                slide.autoPlay = false;
                slide.autoKill = false;
            }
            // BattleSceneUI receives the drawer through its "sideAsset" field by reflection.
            Set(ui, "sideAsset", drawer);
        }

        /// <summary>
        /// Looks up a public or non-public instance field on the target's runtime type. A private
        /// field declared in a base class is not found; a missing name returns null and SetValue
        /// then throws a NullReferenceException, while a value of the wrong type throws an
        /// ArgumentException.
        /// </summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
