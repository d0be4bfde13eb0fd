// The main menu's daily rewards: the sign-in entry and its window (seven days, the claim button
// and the double-by-ad button), the daily ad coins, and the offers that take turns (novice,
// lightning, resources) with the lightning pack's window.
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class DailyRewards
    {
        public static void Build(GameObject canvas)
        {
            // The coin and diamond counters are found by path under TopPanel, so the top bar must
            // already be on the canvas; MainScene.Build sets the top panel before it calls this. A
            // wrong path makes Find return null, and that null is what the controllers get as
            // their flight target.
            var coinPos = canvas.transform.Find("TopPanel/coin/CoinNum");
            var diamondPos = canvas.transform.Find("TopPanel/diamond/DiamondNum");
            SignIn(canvas, coinPos, diamondPos);
            AdCoin(canvas, coinPos);
            Offers(canvas);
        }

        static void SignIn(GameObject canvas, Transform coinPos, Transform diamondPos)
        {
            var root = UI(canvas, "SignIn");
            var ctr = root.AddComponent<SignInWindowCtr>();
            // The entry is a child of the canvas, not of the SignIn root. Only the mask and the
            // window are deactivated below, so the entry starts visible and its click calls the
            // controller's Open.
            var entry = Button(canvas, "signInEntry");
            entry.onClick.AddListener(ctr.Open);
            var mask = UI(root, "BlackMask", typeof(Image));
            var window = UI(root, "SignInWindow");
            // Seven day slots. The objects are named from one (Day1 to Day7) but the ids from
            // zero, so Day3 gets "SignInButton2". Each day's transform also goes into starts,
            // which is handed over as m_startPos.
            var days = new SignInButtonCtr[7];
            var starts = new Transform[7];
            for (int i = 0; i < 7; i++)
            {
                var day = UI(window, "Day" + (i + 1));
                days[i] = day.AddComponent<SignInButtonCtr>();
                Popups.Set(days[i], "buttonID", "SignInButton" + i);
                starts[i] = day.transform;
            }
            Popups.Set(ctr, "BlackMask", mask);
            Popups.Set(ctr, "windowObjs", window);
            Popups.Set(ctr, "signInEntry", entry.gameObject);
            Popups.Set(ctr, "signInBtn", SpriteButton(window, "signInBtn"));
            Popups.Set(ctr, "doubleRwdBtn", SpriteButton(window, "doubleRwdBtn"));
            Popups.Set(ctr, "signInButtonCtrs", days);
            Popups.Set(ctr, "m_startPos", starts);
            Popups.Set(ctr, "coinPos", coinPos);
            Popups.Set(ctr, "diamondPos", diamondPos);
            Popups.Set(ctr, "coin", FlyingModel(root, "coin"));
            Popups.Set(ctr, "diamond", FlyingModel(root, "diamond"));
            Button(window, "closeBtn").onClick.AddListener(ctr.Close_Drag);
            // Both are hidden only after every reference has been handed to the controller.
            mask.SetActive(false);
            window.SetActive(false);
        }

        // A button whose sprite shows whether it can still be claimed today.
        static Button SpriteButton(GameObject parent, string name)
        {
            var button = Button(parent, name);
            // The sprite controller sits on the button's own object and is given that same button
            // as mBtn.
            Popups.Set(button.gameObject.AddComponent<ButtonSpriteCtr>(), "mBtn", button);
            return button;
        }

        // A coin or diamond that flies to the top bar; its inner glow is hidden in flight.
        static GameObject FlyingModel(GameObject parent, string name)
        {
            // The model nests icon, and glow inside icon, and starts inactive until a claim shows
            // it.
            var model = UI(parent, name, typeof(Image));
            UI(UI(model, "icon", typeof(Image)), "glow", typeof(Image));
            model.SetActive(false);
            return model;
        }

        static void AdCoin(GameObject canvas, Transform coinPos)
        {
            // The controller sits on the root, which stays active; only ADCoinUI is hidden, so the
            // controller's object is not deactivated with it.
            var root = UI(canvas, "ADCoin");
            var ctr = root.AddComponent<ADCoinCtr>();
            var ui = UI(root, "ADCoinUI");
            var button = Button(ui, "ADCoinBtn");
            button.onClick.AddListener(ctr.WatchAD);
            Popups.Set(ctr, "mUIObject", ui);
            Popups.Set(ctr, "mUIBtn", button.gameObject);
            // The coin count is a Text inside the button, so it is hidden whenever the button's UI
            // is.
            Popups.Set(ctr, "coinNum", UI(button.gameObject, "coinNum", typeof(Text)).GetComponent<Text>());
            Popups.Set(ctr, "coinModel", FlyingModel(root, "coinModel"));
            Popups.Set(ctr, "coinPos", coinPos);
            ui.SetActive(false);
        }

        static void Offers(GameObject canvas)
        {
            var root = UI(canvas, "packageInTurn");
            var mgr = root.AddComponent<packageInTurnMgr>();
            Popups.Set(mgr, "newBie", Button(root, "newBie").gameObject);
            Popups.Set(mgr, "resources", Button(root, "resources").gameObject);
            Popups.Set(mgr, "Lightning", Button(root, "Lightning").gameObject);
            // Of the three offers, only Lightning gets a window here. Its buy and close buttons
            // call the manager directly, and the window starts hidden.
            var window = UI(root, "buyLightningWindow");
            var content = UI(window, "content");
            Popups.Set(mgr, "buylightningWindow", window);
            Popups.Set(mgr, "content", content);
            Popups.Set(mgr, "lightningWindowCoutDownText", UI(content, "countDown", typeof(Text)).GetComponent<Text>());
            Button(content, "buyBtn").onClick.AddListener(mgr.BuyLightningPackage);
            Button(content, "closeBtn").onClick.AddListener(mgr.CloseLightning);
            window.SetActive(false);
        }
    }
}
