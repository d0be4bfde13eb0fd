// The end of a battle in scene 3: the win panel (PanelID 1: stars, the reward rows, the piggy bank,
// replay / next and the gold and full-star ad buttons), the lose panel (PanelID 0: replay / exit,
// and the star spine of the win flow that the tutorial battles play on it),
// both with the top bar and buy-stamina panel they use, the win animation, the pause button,
// "ResurrectLocation" and the "Resurrection" prefab (revive for diamonds or by ad). The panes and
// their buy-stamina panels are active when the scene is built: their Start hides them. The lose
// pane is built first so the win pane wakes last and is WinLosePaneCallBack.Instance, which the
// gold and star ads pay through.
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class BattleEnd
    {
        public static void Build(GameObject canvas)
        {
            var lose = Pane(canvas, "LosePanel", 0);
            var win = Pane(canvas, "WinPanel", 1);
            WinContent(win);
            foreach (var recover in canvas.GetComponentsInChildren<RecoverTimeInGame>(true))
            {
                recover.HpWinPanel = win.transform.Find("Hp/staminaText").GetComponent<Text>();
                recover.HpLosePanle = lose.transform.Find("Hp/staminaText").GetComponent<Text>();
            }
            var anim = UI(canvas, "WinSpineAnimation").AddComponent<WinSpineAnimation>();
            anim.winSpine = UI(anim.gameObject, "winSpine").AddComponent<SkeletonGraphic>();
            anim.winSpine.gameObject.SetActive(false);
            UI(canvas, "ResurrectLocation");
            // The pause button: hidden when the battle ends, shown again by a revive.
            UI(canvas, "PauseButton", typeof(Image)).AddComponent<BattlePauseButton>();
        }

        static WinLosePaneCallBack Pane(GameObject canvas, string name, int id)
        {
            var pane = UI(canvas, name).AddComponent<WinLosePaneCallBack>();
            pane.PanelID = id;
            // The pane's pop-in (the win panel plays it when it opens, the lose panel in PopOutObjects).
            pane.gameObject.AddComponent<DOTweenAnimation>().autoPlay = false;
            var hp = UI(pane.gameObject, "Hp");
            UI(hp, "staminaText", typeof(Text));
            Button(hp, "Button");
            UI(hp, "StaminaPosition");
            var diamond = UI(pane.gameObject, "diamond");
            UI(diamond, "diamondText", typeof(Text));
            Button(diamond, "adddiamondButton");
            var coin = UI(pane.gameObject, "coin");
            UI(coin, "coinText", typeof(Text));
            Button(coin, "addcoinButton");
            pane.TopAssetBar = new[] { hp.transform, coin.transform, diamond.transform };
            UI(pane.gameObject, "restartFlyHpPos");
            pane.replayBtn = Button(pane.gameObject, "replayBtn").gameObject;
            pane.replayBtn.GetComponent<Button>().onClick.AddListener(pane.OnRestartClick);
            pane.ReplayNeed = UI(pane.replayBtn, "ReplayNeed", typeof(Text)).GetComponent<Text>();
            pane.TutorialBlack = UI(pane.gameObject, "TutorialBlack", typeof(Image));
            pane.bgPanel = UI(pane.gameObject, "bgPanel", typeof(Image));
            pane.bgPanel.SetActive(false);
            pane.buyHpPanel = UI(pane.gameObject, "BuyHpPanel");
            var buyHp = MainScene.BuyHpPanel(pane.buyHpPanel, hp.transform, true);
            buyHp.GrayBuyBtn.gameObject.AddComponent<DoShake>();
            Button(pane.buyHpPanel, "closeBtn").onClick.AddListener(buyHp.Close);
            if (id == 0)
            {
                Button(pane.gameObject, "exitBtn").onClick.AddListener(pane.Exit);
                StarSpine(pane.gameObject);
            }
            return pane;
        }

        static void WinContent(WinLosePaneCallBack pane)
        {
            var go = pane.gameObject;
            // The win song starts with the panel's pop-in, as an animation event calls it.
            go.GetComponent<DOTweenAnimation>().onStart.AddListener(() => go.SendMessage("PlaySongOfWin"));
            pane.confirmBtn = Button(go, "confirmBtn").gameObject;
            pane.confirmBtn.GetComponent<Button>().onClick.AddListener(pane.Exit);
            pane.NextNeed = UI(pane.confirmBtn, "NextNeed", typeof(Text)).GetComponent<Text>();

            pane.objStars = UI(go, "Stars").transform;
            for (int i = 1; i <= 3; i++) UI(pane.objStars.gameObject, "star" + i, typeof(Image));
            StarSpine(go);
            for (int i = 1; i <= 3; i++) UI(go, "Spot" + i).AddComponent<EnterGameTip>().orderID = i;

            // The reward rows, in the order of SetAwardDetail: diamond, coin, book, green, yellow, purple.
            var detail = UI(go, "AwardDetail").AddComponent<AwardDetail>();
            var rows = new GameObject[6];
            string[] names = { "diamond", "coin", "book", "greenStone", "yellowStone", "purpleStone" };
            for (int i = 0; i < 6; i++)
            {
                rows[i] = UI(detail.gameObject, names[i] + "Row");
                var text = UI(rows[i], names[i], typeof(Text)).GetComponent<Text>();
                text.text = "0";
                typeof(AwardDetail).GetField(names[i]).SetValue(detail, text);
            }
            pane.contentElements = rows;
            Popups.Set(pane, "detail", detail);

            var gold = UI(go, "goldRwdBtn").AddComponent<WinInterfaceGoldBtn>();
            AdButton(gold.gameObject, "button", RewardType.watch2Gold);
            gold.goldNum = UI(gold.transform.Find("button").gameObject, "goldNum", typeof(Text)).GetComponent<Text>();
            gold.gameObject.SetActive(false);
            Popups.Set(pane, "goldRwdBtn", gold);
            AdButton(go, "starAD", RewardType.watch2Star);
            pane.ADCoin = UI(go, "ADCoin", typeof(Image));
            pane.ADCoin.SetActive(false);
            StorePage.PiggyBank(go);
        }

        // The stars' Spine animation; the lose panel has one too, as the tutorial battles play the win
        // flow on it.
        static void StarSpine(GameObject pane)
        {
            var stars = UI(pane, "StarSpine").AddComponent<GameWinStarSpineCtr>();
            stars.gameObject.AddComponent<SkeletonGraphic>();
            stars.oneStarPopOut = "star1_in";
            stars.twoStarPopOut = "star2_in";
            stars.threeStarPopOut = "star3_in";
            stars.oneStar = "star1";
            stars.twoStar = "star2";
            stars.threeStar = "star3";
        }

        // An ad button that plays its ad when tapped.
        static void AdButton(GameObject parent, string name, RewardType type)
        {
            var ad = Button(parent, name).gameObject.AddComponent<ADButton>();
            ad.rewardType = type;
            ad.GetComponent<Button>().onClick.AddListener(ad.PlayAD);
        }

        public static void RegisterPrefabs()
        {
            Engine.AddPrefab("Resurrection", Resurrection);
        }

        // The revive offer: pay 10 diamonds (grey when short), watch the revive ad, or close.
        static GameObject Resurrection()
        {
            var go = new GameObject("Resurrection", typeof(RectTransform));
            var ctr = go.AddComponent<ResurrectGameObjCtr>();
            ctr.ResurrectBtn = Button(go, "ResurrectBtn");
            ctr.diamond = UI(ctr.ResurrectBtn.gameObject, "diamond", typeof(Text)).GetComponent<Text>();
            ctr.GrayButton = Button(go, "GrayButton");
            ctr.GrayButton.gameObject.AddComponent<DoShake>();
            ctr.diamondGray = UI(ctr.GrayButton.gameObject, "diamondGray", typeof(Text)).GetComponent<Text>();
            ctr.CloseBtn = Button(go, "CloseBtn");
            ctr.tweenAnimation = go.AddComponent<DOTweenAnimation>();
            ctr.tweenAnimation.autoPlay = false;
            var adBtn = Button(go, "ADRevive");
            var ad = adBtn.gameObject.AddComponent<ResurrectADctr>();
            adBtn.onClick.AddListener(ad.ClickAdBtn);
            Popups.Set(ad, "mBtn", adBtn);
            var sprite = adBtn.gameObject.AddComponent<ButtonSpriteCtr>();
            Popups.Set(sprite, "mBtn", adBtn);
            Popups.Set(ad, "mButtonSpriteCtr", sprite);
            Popups.Set(ad, "breathAnima", adBtn.gameObject.AddComponent<BreathAnimation>());
            return go;
        }
    }
}
