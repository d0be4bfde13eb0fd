// The store page (storePanel): the head that changes after the first purchase (StorePanelCtr),
// the gold / diamond / packs tabs (StoreCategory) over their scroll views, four gold and four
// diamond tiles (StoreItemCtr; child 0 of each view's content is its title, as the tiles' order
// counts from 1), the bundle tiles that PackageGenerater makes from its templates, and the piggy
// bank with its confirm window. The top bar's coin and diamond buttons and the offers' pack button
// pick the tab through GameUIController's events, as the inspector wires them.
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using static Host.Scenes;

namespace Host
{
    public static class StorePage
    {
        public static void Build(GameObject store, GameUIController ui)
        {
            // Both heads are built, and StorePanelCtr decides which one shows.
            var panel = store.AddComponent<StorePanelCtr>();
            Popups.Set(panel, "head1", Label(store, "head1", "Buy anything and ads are gone").gameObject);
            Popups.Set(panel, "head2", Label(store, "head2", "Ads removed").gameObject);

            var category = store.AddComponent<StoreCategory>();
            var tabs = UI(store, "tabs");
            // The tab order matches the scroll-view order below: 0 gold, 1 diamond, 2 packs. The
            // top-bar listeners pick tabs by these same indices.
            category.categoryBtns = new[] { Tab(tabs, "goldTab"), Tab(tabs, "diamondTab"), Tab(tabs, "packsTab") };
            category.scrollviews = new[]
            {
                Tiles(store, "goldView", StoreItemCtr.ItemType.coin, "GoldPack"),
                Tiles(store, "diamondView", StoreItemCtr.ItemType.diamond, "diamondPack"),
                UI(store, "packsView", typeof(ScrollRect)),
            };
            var packs = store.AddComponent<PackageGenerater>();
            // The bundle tiles go into a Content object under the third view, the packs view.
            packs.content = UI(category.scrollviews[2], "Content").transform;
            packs.bagPrefabs = Bags(store);

            // Assigning new event objects drops any listeners the controller held before, so this
            // store is the only one that reacts to the top buttons.
            ui.clickTopCoinButton = new GameUIController.OnClickTopButton();
            ui.clickTopCoinButton.AddListener(() => category.ClickCategoryButton(0));
            ui.clickTopDiamondButton = new GameUIController.OnClickTopButton();
            ui.clickTopDiamondButton.AddListener(() => category.ClickCategoryButton(1));
            ui.clickPackageCatagory = new UnityEngine.Events.UnityEvent();
            ui.clickPackageCatagory.AddListener(category.ClickPackageBtn);

            PiggyBank(store);
        }

        // A tab: its unselected and selected looks are children 0 and 1 beside its button.
        static Button Tab(GameObject tabs, string name)
        {
            var tab = UI(tabs, name);
            UI(tab, "normal", typeof(Image));
            UI(tab, "selected", typeof(Image));
            // The button is created after the two looks, so it is child 2 of the tab.
            return Button(tab, "button");
        }

        static GameObject Tiles(GameObject store, string name, StoreItemCtr.ItemType type, string goods)
        {
            var view = UI(store, name, typeof(ScrollRect));
            var content = UI(view, "Content");
            // The title is made before the tiles, so it is child 0 and the four tiles are children
            // 1 to 4.
            Label(content, "title", type == StoreItemCtr.ItemType.coin ? "Gold" : "Diamonds");
            // Each price forms both the tile's name and its goods id; e.g. "GoldPack" plus "499"
            // gives "GoldPack499", which must match a GoodsId member exactly, or Enum.Parse
            // throws.
            string[] prices = { "199", "499", "999", "1699" };
            for (int i = 0; i < prices.Length; i++)
            {
                var tile = UI(content, goods + prices[i], typeof(Image)).AddComponent<StoreItemCtr>();
                tile.thisItemType = type;
                tile.m_goodsId = (GoodsId)Enum.Parse(typeof(GoodsId), goods + prices[i]);
                tile.imgHead = UI(tile.gameObject, "icon", typeof(Image)).GetComponent<Image>();
                tile.text1 = Label(tile.gameObject, "amount", "");
                Popups.Set(tile, "m_extraReward", Label(tile.gameObject, "extra", ""));
                tile.objHot = UI(tile.gameObject, "hot", typeof(Image));
                tile.doubleImage = UI(tile.gameObject, "double", typeof(Image));
                var tag = UI(tile.gameObject, "tag").AddComponent<StoreGoodsTagCtr>();
                // The second tile (499) is tagged most popular, the fourth (1699) best price, and
                // the other two get no tag.
                tag.m_tag = i == 1 ? StoreGoodsTagCtr.TagType.MostPopular : i == 3 ? StoreGoodsTagCtr.TagType.BestPrice : StoreGoodsTagCtr.TagType.None;
                Popups.Set(tag, "mostPopular", UI(tag.gameObject, "mostPopular", typeof(Image)).GetComponent<Image>());
                Popups.Set(tag, "bestPrice", UI(tag.gameObject, "bestPrice", typeof(Image)).GetComponent<Image>());
                tile.buy = Button(tile.gameObject, "buy");
                tile.text_price = Label(tile.buy.gameObject, "price", "");
            }
            return view;
        }

        // The bundle templates, one a pack of the packs list, with the texts of what each holds;
        // an active tile under a hidden holder, as a prefab would be.
        static StoreBagsItemCtr[] Bags(GameObject store)
        {
            var holder = UI(store, "bagTemplates");
            // Hiding the holder keeps the templates off screen while each template stays active
            // itself, so a copy of one shows at once.
            holder.SetActive(false);
            (GoodsId id, string name, string[] texts)[] bags =
            {
                (GoodsId.NovicePack199, "Novice Pack", new[] { "coin", "diamond", "stamina" }),
                (GoodsId.ExtraValuePack2999, "Super Value Pack", new[] { "coin", "diamond", "yellow", "purple", "green" }),
                (GoodsId.skillPack199, "Skill Pack", new[] { "coin", "yellow", "purple", "green" }),
                (GoodsId.Stamina699, "Unlimited Stamina Pack", new[] { "stamina" }),
                (GoodsId.GrowPack999, "Growth Pack", new[] { "coin", "diamond", "stamina" }),
                (GoodsId.LuxuryPack1699, "Luxury Pack", new[] { "coin", "diamond", "stamina" }),
            };
            var result = new StoreBagsItemCtr[bags.Length];
            for (int i = 0; i < bags.Length; i++)
            {
                var bag = UI(holder, bags[i].id.ToString(), typeof(Image)).AddComponent<StoreBagsItemCtr>();
                bag.goodsID = bags[i].id;
                Label(bag.gameObject, "name", bags[i].name);
                // Makes a label only for texts the bag lists and leaves the rest null; e.g.
                // Stamina699 lists only "stamina", so its coin, diamond and stone fields stay
                // null.
                Text T(string text) => Array.IndexOf(bags[i].texts, text) < 0 ? null : Label(bag.gameObject, text, "");
                bag.childTextRef = new StoreBagsItemCtr.TextChildRef { coin = T("coin"), diamond = T("diamond"), stamina = T("stamina") };
                bag.m_diamondAsset = new StoreBagsItemCtr.DiamondAsset { yellowDiamond = T("yellow"), purpleDiamond = T("purple"), greenDiamond = T("green") };
                bag.Discount = UI(bag.gameObject, "Discount", typeof(Image));
                var buy = UI(bag.gameObject, "buy");
                // The price label sits on a button inside the "buy" object, and that same "buy"
                // object is handed to the unlimited-stamina part below.
                bag.childTextRef.price = Label(Button(buy, "button").gameObject, "price", "");
                // Only the unlimited stamina pack gets a countdown label and its
                // infiniteStaminaPackage part. The other bags leave that field at its default.
                if (bags[i].id == GoodsId.Stamina699)
                {
                    var next = UI(bag.gameObject, "refreshNextTime");
                    bag.infiniteStaminaPackage = new StoreBagsItemCtr.InfiniteStaminaPackage { buy = buy, refreshNextTime = next, timeCount = Label(next, "timeCount", "") };
                }
                result[i] = bag;
            }
            return result;
        }

        internal static void PiggyBank(GameObject store)
        {
            var go = UI(store, "PiggyBank");
            var pig = go.AddComponent<PiggyBankCtr>();
            pig.pigIsNotFull = UI(go, "pigIsNotFull").AddComponent<SkeletonGraphic>();
            // Each pig's animation object is its own button, so the full and the not-full pig can
            // each be tapped.
            pig.notFullAsBtn = pig.pigIsNotFull.gameObject.AddComponent<Button>();
            pig.pigIsFull = UI(go, "pigIsFull").AddComponent<SkeletonGraphic>();
            pig.fullAsBtn = pig.pigIsFull.gameObject.AddComponent<Button>();
            pig.valueText = Label(go, "value", "");
            var coin = UI(go, "coinModel", typeof(Image));
            // The coin is kept hidden and is only reached through PiggyBankCtr's coinModel field.
            coin.SetActive(false);
            Popups.Set(pig, "coinModel", coin);

            // The confirm window is a sibling of the piggy bank under the store, and its panel
            // stays hidden until it is opened.
            var confirm = UI(store, "PiggybankConfirm").AddComponent<PiggybankConfirmPanelCtr>();
            confirm.panel = UI(confirm.gameObject, "panel");
            Label(confirm.panel, "text", "Break the piggy bank and take its gold?");
            confirm.confirm = Button(confirm.panel, "confirm");
            confirm.cancel = Button(confirm.panel, "cancel");
            confirm.panel.SetActive(false);
        }

        internal static Text Label(GameObject parent, string name, string text)
        {
            // The label gets only its text; no font or size is set here.
            var label = UI(parent, name).AddComponent<Text>();
            label.text = text;
            return label;
        }
    }
}
