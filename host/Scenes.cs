// The scenes and prefabs of the game as the host builds them: each scene's root objects with the
// game's components, named as the code looks them up, and the few values an inspector would hold.
// Fields left null are filled by the stand-in as the scene loader would.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            Engine.AddScene(0, "xh0_startScene", () => new GameObject("SceneMgr").AddComponent<SceneMgr>());
            Engine.AddScene(1, "xh1_loadingScene", Loading);
            Engine.AddScene(2, "chooseLevelnewscene", MainScene.Build);
            Engine.AddScene(3, "xh3_battleScene", BattleScene.Build);
            Engine.AddScene(4, "xh4_EnterGameLoading", () => Canvas().AddComponent<EnterGameLoading>());
            Engine.AddScene(5, "xh5_BackFromGameLoading", () => Canvas().AddComponent<BackFromGameLoading>());
            Engine.AddScene(6, "xh6_plotScene", () => Canvas().AddComponent<PlotCtr>());
            Popups.Register();
            MainScene.RegisterPrefabs();
            BattleScene.RegisterPrefabs();
            TutorialCanvas.RegisterPrefabs();
        }

        /// <summary>A scene's canvas; UIRect fits it to the screen when the scene starts.</summary>
        public static GameObject Canvas(string name = "Canvas") => new GameObject(name, typeof(RectTransform), typeof(Canvas), typeof(UIRect));

        /// <summary>A UI object under the parent (a root when none), with the given components.</summary>
        public static GameObject UI(GameObject parent, string name, params System.Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent.transform, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        public static Button Button(GameObject parent, string name) => UI(parent, name, typeof(Image), typeof(Button)).GetComponent<Button>();

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void Loading()
        {
            new GameObject("GameContext", typeof(CombatItemManager), typeof(GamePushNotification)).AddComponent<GameContext>();
            Popups.LanguageManager();
            var canvas = Canvas();
            var logo = canvas.AddComponent<LogoCtr>();
            logo.EnLogo = SpineLogo(canvas, "EnLogo");
            logo.ZhLogo = SpineLogo(canvas, "ZhLogo");
            canvas.AddComponent<LoadingController>();
        }

        // A logo whose opening animation runs once, then LogoSpineCtr loops "stand".
        static GameObject SpineLogo(GameObject canvas, string name)
        {
            var go = Child(canvas, name);
            var spine = go.AddComponent<SkeletonGraphic>();
            spine.startingAnimation = "start";
            go.AddComponent<LogoSpineCtr>().stand = "stand";
            return go;
        }
    }
}
