// The window that tops up one colour of upgrade stones (BuyStoneWindowCtr): with diamonds, or by
// watching an ad (its ADButton) with a cooldown shown under the ad button. The character page's
// upgrade cards open it for their stone (ball damage green 0, HP yellow 1, passive effect purple 2)
// from their add buttons, as the inspector wires them.
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class StoneWindow
    {
        public static void Build(GameObject canvas)
        {
            var window = UI(canvas, "BuyStoneWindow").AddComponent<BuyStoneWindowCtr>();
            var objs = UI(window.gameObject, "objs");
            Popups.Set(window, "objs", objs);
            Popups.Set(window, "BlackMask", UI(objs, "BlackMask", typeof(Image)));
            var contents = UI(objs, "contents");
            Popups.Set(window, "contents", contents);
            Popups.Set(window, "greenObj", UI(contents, "green", typeof(Image)));
            Popups.Set(window, "yellowObj", UI(contents, "yellow", typeof(Image)));
            Popups.Set(window, "purpleObj", UI(contents, "purple", typeof(Image)));
            var buy = Button(contents, "buy");
            Popups.Set(window, "buy", buy);
            Popups.Set(window, "price", StorePage.Label(buy.gameObject, "price", ""));

            var buttons = UI(contents, "buttons").AddComponent<BtnContentCtr>();
            var watchAD = Button(buttons.gameObject, "watchAD");
            watchAD.gameObject.AddComponent<ADButton>().rewardType = RewardType.watch2Green;
            Popups.Set(buttons, "watchAD", watchAD.gameObject);
            Popups.Set(window, "buy_watch_BtnsCtr", buttons);
            Popups.Set(window, "watchAD", watchAD);
            Popups.Set(window, "watchADIma", watchAD.GetComponent<Image>());
            Popups.Set(window, "yellowWatchAD", new Sprite { name = "yellowWatchAD" });
            Popups.Set(window, "grayWatchAD", new Sprite { name = "grayWatchAD" });
            var countTime = UI(contents, "countTime");
            Popups.Set(window, "countTime", countTime);
            Popups.Set(window, "nextTime", StorePage.Label(countTime, "nextTime", "Next ad in"));
            Popups.Set(window, "time", StorePage.Label(countTime, "time", ""));
            Button(contents, "close").onClick.AddListener(window.Close_click);
            objs.SetActive(false);

            string[] cards = { "BallDamage", "HP", "PassiveEffect" };
            for (int i = 0; i < cards.Length; i++)
            {
                int id = i;
                canvas.transform.Find("CharacterPanel/UpgradeCards/" + cards[i] + "/UpgradeCost/addButton").GetComponent<Button>().onClick.AddListener(() => window.Open(id));
            }
        }
    }
}
