// The reward popup of scene 2 (PlayerGetAssetDisplay), shared by the achievements and the store: its
// hidden "Panel" (the full-screen close button, the titles, the rows of gained assets), the entry
// prefab it fills, the icons and the top-bar counters the icons fly to.
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class AssetDisplay
    {
        public static void RegisterPrefabs()
        {
            Engine.AddPrefab("PlayerGetAssetDisplay/ContentObj", () =>
            {
                var entry = UI(null, "ContentObj").AddComponent<ContentObj>();
                entry.image = UI(entry.gameObject, "image", typeof(Image)).GetComponent<Image>();
                entry.m_text = UI(entry.gameObject, "m_text", typeof(Text)).GetComponent<Text>();
                entry.Infinite = UI(entry.gameObject, "Infinite", typeof(Image));
                entry.Infinite.SetActive(false);
                return entry.gameObject;
            });
        }

        /// <summary>Builds the popup on the scene's Canvas, whose raycaster it turns off while icons fly.</summary>
        public static void Build(GameObject canvas)
        {
            if (canvas.GetComponent<GraphicRaycaster>() == null) canvas.AddComponent<GraphicRaycaster>();
            var display = UI(canvas, "PlayerGetAssetDisplay").AddComponent<PlayerGetAssetDisplay>();
            var panel = UI(display.gameObject, "Panel");
            UI(panel, "ScreenBtn", typeof(Image), typeof(Button));
            // Titles in SetTextDisplay's order: bought, achievement reward, newbie award, new skill, stones.
            display.AllTitleParent = UI(panel, "Titles").transform;
            foreach (var title in new[] { "BuySuccess", "AchievementReward", "NewbieAward", "NewSkill", "StoneReward" })
                UI(display.AllTitleParent.gameObject, title, typeof(Text)).GetComponent<Text>().text = title;
            UI(panel, "Content", typeof(HorizontalLayoutGroup));
            UI(panel, "ContentStone", typeof(HorizontalLayoutGroup));
            panel.SetActive(false);

            display.contentObj = ((GameObject)Resources.Load("PlayerGetAssetDisplay/ContentObj")).GetComponent<ContentObj>();
            display.contentSprite = new PlayerGetAssetDisplay.ContentSprite
            {
                stamina = new Sprite { name = "stamina" },
                coin = new Sprite { name = "coin" },
                diamond = new Sprite { name = "diamond" },
                magicStone = new Sprite { name = "magicStone" },
                purpleStone = new Sprite { name = "purpleStone" },
                yellowStone = new Sprite { name = "yellowStone" },
            };
            var top = canvas.transform.Find("TopPanel");
            display.staminaPos = top.Find("hp/HpNum");
            display.coinPos = top.Find("coin/CoinNum");
            display.diamondPos = top.Find("diamond/DiamondNum");
        }
    }
}
