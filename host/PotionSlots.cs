// The potions on the level-start panel ("selectSkillPanel"): PharmacyManager with the lucky, damage
// and magic slots (tap to equip or unequip, "add" to buy, the chain lock that opens at the unlock
// level), the description window and the buy window (each with its content at child 1, which
// closes by scaling).
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using static Host.Scenes;

namespace Host
{
    public static class PotionSlots
    {
        static readonly string[] Names = { "LuckyPotion", "DamagePotion", "MagicPotion" };

        // The slots are made before the panel, so they start (locked until their level) before the
        // panel hides itself on its first Start; Build then moves them onto the panel.
        public static PharmacyManager Slots(GameObject canvas)
        {
            var manager = UI(canvas, "Pharmacy").AddComponent<PharmacyManager>();
            manager.pharmacyCtr = new PharmacyCtr[]
            {
                Slot<YellowPharmacyCtr>(manager, 0),
                Slot<RedPharmacy>(manager, 1),
                Slot<GreenPharmacy>(manager, 2),
            };
            return manager;
        }

        public static void Build(GameObject panel, PharmacyManager manager)
        {
            var select = panel.GetComponent<SelectSkillPanel>();
            manager.transform.SetParent(panel.transform, false);
            manager.skillPanel = select;
            select.pharmacyManager = manager;

            var desc = Window(panel, "propDesc");
            select.propDescChildren = new SelectSkillPanel.PropDescChildren
            {
                iconSpines = Icons(desc, "Icon"),
                OK = Button(desc, "OK"),
            };
            Set(select, "propDescObj", desc.transform.parent.gameObject);

            var buy = Window(panel, "buyProp");
            select.buyPropWindow = new SelectSkillPanel.buyPropWindowChildren
            {
                content = Icons(buy, "Name"),
                buy = Button(buy, "buyPotionBtn"),
            };
            Set(select, "buyPropWindowObj", buy.transform.parent.gameObject);
            Set(select, "price_buyProp", UI(buy, "price", typeof(Text)).GetComponent<Text>());
        }

        static PharmacyCtr Slot<T>(PharmacyManager manager, int id) where T : PharmacyCtr
        {
            var go = UI(manager.gameObject, Names[id], typeof(Image), typeof(Button));
            var slot = go.AddComponent<T>();
            slot.ID = id;
            Set(slot, "pharmacyManager", manager);
            go.GetComponent<Button>().onClick.AddListener(slot.Choose);
            slot.hover = "hover";
            slot.ClickMe = "click";
            slot.HasChoosed = "choosed";
            Set(slot, "pharmacyAnima", UI(go, "anima").AddComponent<SkeletonGraphic>());
            var units = new PharmacyCtr.ControlUnits
            {
                desc = UI(go, "desc"),
                bonus = UI(go, "bonus", typeof(Text)).GetComponent<Text>(),
                add = Button(go, "add"),
                bubble = UI(go, "bubble"),
            };
            units.repoNum = UI(units.bubble, "repoNum", typeof(Text)).GetComponent<Text>();
            units.add.onClick.AddListener(slot.Buy);
            slot.controlUnits = units;
            var chain = UI(go, "lock", typeof(Image)).AddComponent<SkeletonGraphic>().gameObject.AddComponent<PharmacyLockCtr>();
            chain.OpenLockAnime = "open";
            Set(chain, "pharmacyCtr", slot);
            Set(slot, "chainLock", chain);
            return slot;
        }

        // A window: the dim mask at child 0, the content at child 1; returns the content.
        static GameObject Window(GameObject panel, string name)
        {
            var window = UI(panel, name);
            UI(window, "mask", typeof(Image));
            var content = UI(window, "content");
            window.SetActive(false);
            return content;
        }

        static GameObject[] Icons(GameObject content, string suffix)
        {
            var icons = new GameObject[3];
            for (int i = 0; i < 3; i++) icons[i] = UI(content, Names[i] + suffix, typeof(Image));
            return icons;
        }

        static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
        }
    }
}
