// The tutorial (TutorialManager, kept across scenes). The game places the same object in the main
// menu and in the battle: the first copy to wake lives on, later copies give it the new scene's
// objects and go. Its two children are the camera "UICamttr" and the canvas "CanvasTutorial" with
// the dim mask (the tracks, arrows, cut-outs and tips on it), the finger, the spot buttons are
// lifted to, the GoUpgrade button and the spell hint. Also the scene objects the stages find by
// name or tag, and the Resources prefabs they load (tip spots, cut-outs, arrows, new skills).
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class TutorialCanvas
    {
        /// <summary>Tip spots per stage folder (GuideTipsPos/…/Class{stage+1}): one for each time a stage pops the tips.</summary>
        static readonly int[] TipSpots = { 0, 4, 1, 1, 1, 2, 1, 0, 1, 0, 1 };

        public static void Build()
        {
            var root = new GameObject("TutorialManager");
            Scenes.Child(root, "UICamttr").AddComponent<Camera>();
            var canvas = UI(root, "CanvasTutorial", typeof(Canvas), typeof(GraphicRaycaster));
            var mask = UI(canvas, "FullScreenTranslucentBlack", typeof(Image), typeof(Button));
            mask.tag = "TutorialPanel";
            mask.GetComponent<Image>().color = new Color(0, 0, 0, 0.7f);
            UI(mask, "windowMaskPos");
            UI(mask, "ArrowTipsPos");
            UI(mask, "GuideTipsPos");
            UI(mask, "shootTrack", typeof(Image));
            UI(mask, "Thumb", typeof(Image));
            UI(mask, "BounceTrack", typeof(Image));
            GuideTips(mask);
            UI(canvas, "DefeatOthers", typeof(Image)).tag = "DefeatOthers";
            UI(canvas, "TutorialGameTime");
            SpellHint(canvas);
            UI(canvas, "TutorialFirstButtonPos");
            UI(UI(canvas, "ThumbMainMenu"), "hand", typeof(Image));
            UI(canvas, "GoUpgrade", typeof(Image), typeof(Button)).transform.localPosition = new Vector3(-191, -800, 0);
            root.AddComponent<TutorialManager>();
        }

        // The tips bubble: its popping part with the typed line and the breathing arrow.
        static void GuideTips(GameObject mask)
        {
            var tips = UI(mask, "GuideTips").AddComponent<GuideTipsCtr>();
            tips.guides = UI(tips.gameObject, "guides", typeof(Image)).transform;
            var text = UI(tips.guides.gameObject, "tutorialTipsText", typeof(Text), typeof(TextTyperCtr));
            text.tag = "TutorialTipsText";
            tips.GuideBreathTween = UI(tips.guides.gameObject, "arrow", typeof(Image)).AddComponent<DG.Tweening.DOTweenAnimation>();
            tips.GuideBreathTween.autoPlay = false;
            tips.PopOutTime = 0.3f;
            tips.stayTime = 0.2f;
            tips.nextGuideInterval = 0.1f;
        }

        // The spell hint: the finger leaves the spell button for an enemy under a light circle.
        static void SpellHint(GameObject canvas)
        {
            var spell = UI(canvas, "SpellAnimation").AddComponent<SpellAnimation>();
            spell.parent = UI(spell.gameObject, "parent");
            spell.spellPos = Rect(spell.parent, "spellPos");
            spell.spellPos.localPosition = TutorialUIData.thumbPosOnSpell;
            spell.enemyPos = Rect(spell.parent, "enemyPos");
            spell.lightCircle = Rect(spell.parent, "lightCircle", typeof(Image));
            spell.thumb = Rect(spell.parent, "thumb", typeof(Image));
            spell.step2Time = 0.5f;
            spell.parent.SetActive(false);
        }

        /// <summary>Scene 2: the tutorial, the menu's tips, the second level's tag, the upgrade card lifted in the walkthrough and its cut-out's mark.</summary>
        public static void MainMenu(GameObject canvas)
        {
            UI(canvas, "TutorialTips");
            canvas.transform.Find("ChapterPanel/ChooseLevelMap/ChapterMaps/Chapter1/Map/Level2").gameObject.tag = "TutorialSecondButton";
            var card = canvas.transform.Find("CharacterPanel/UpgradeCards/BallDamage");
            card.Find("LevelUp").gameObject.tag = "HpUpgradeCardButton";
            UI(card.gameObject, "windowCutDefence");
            Build();
        }

        /// <summary>Scene 3: the tutorial, the defence bar it points at, the raycaster that sees the skill buttons pressed, BattleTime, and the sounds its tips play (the menu makes its own).</summary>
        public static void Battle(GameObject canvas, GameObject hero)
        {
            new GameObject("audioManager").AddComponent<AudioManager>();
            var defence = Scenes.Child(hero, "DefenceBar");
            defence.tag = "DefenceBar";
            defence.transform.localPosition = new Vector3(0, 0.5f, 0);
            defence.AddComponent<SpriteRenderer>();
            if (canvas.GetComponent<GraphicRaycaster>() == null) canvas.AddComponent<GraphicRaycaster>();
            canvas.AddComponent<GraphicRaycasterCtr>();
            new GameObject("BattleTime").AddComponent<BattleTime>();
            Build();
        }

        public static void RegisterPrefabs()
        {
            foreach (var ratio in new[] { "16_9", "18_9" })
            {
                for (int folder = 1; folder < TipSpots.Length; folder++)
                    for (int i = 1; i <= TipSpots[folder]; i++)
                    {
                        string name = "Pos" + i;
                        Engine.AddPrefab("GuideTipsPos/" + ratio + "/Class" + folder + "/" + name, () => UI(null, name));
                    }
                foreach (var cut in new[] { "windowMask_2Enemies", "windowMask_DefenceBar", "windowMask_ComboRewardBar", "windowMask_BounceUseEnemies", "windowMask_SkillUpgradeBar" })
                    Engine.AddPrefab("WindowMask/" + ratio + "/" + cut, () => UI(null, cut, typeof(Image)));
                Arrow(ratio, "Arrow2Enemies", TutorialUIData.arrowPos_ShowEnemy);
                Arrow(ratio, "ArrowDefence", TutorialUIData.arrowPos_ShowPlayerDefence);
                Arrow(ratio, "ArrowComboBar", TutorialUIData.arrowPos_ComboReward);
                Arrow(ratio, "ArrowBounceEnemiesShort", Vector2.zero);
                Arrow(ratio, "ArrowChapter", Vector2.zero);
            }
            Engine.AddPrefab("NewSkill/UnlockMagicBall", () => UI(null, "UnlockMagicBall", typeof(Image)));
            Engine.AddPrefab("NewSkill/UnlockSpell", () => UI(null, "UnlockSpell", typeof(Image)));
        }

        static void Arrow(string ratio, string name, Vector2 pos) =>
            Engine.AddPrefab("RedArrow/" + ratio + "/" + name, () =>
            {
                var arrow = UI(null, name, typeof(Image));
                arrow.transform.localPosition = pos;
                return arrow;
            });

        static RectTransform Rect(GameObject parent, string name, params System.Type[] components) => (RectTransform)UI(parent, name, components).transform;
    }
}
