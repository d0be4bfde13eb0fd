// The achievement page of scene 2: the list (AchievementsSort) under its title, one AchieveItem row
// an achievement line (the UnlockGZ row turns into the UnlockSpell row), and the content prefabs that
// the SpriteSources asset hands to the rows.
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class AchievementPage
    {
        // The rows' types and the content prefabs in the order of AchieveItem.GetIndex.
        static readonly AchievementEnum[] Rows =
        {
            AchievementEnum.FinishLevel, AchievementEnum.PerfectFinishLevel, AchievementEnum.killEnemy, AchievementEnum.Combo,
            AchievementEnum.EarnGold, AchievementEnum.Upgrade, AchievementEnum.UnlockGZ, AchievementEnum.ownChar,
        };
        static readonly string[] Contents = { "Level", "PerfectLevel", "Combo", "Skill", "Upgrade", "Gold", "Kill", "Hero" };

        public static void RegisterPrefabs()
        {
            foreach (var name in Contents)
                Engine.AddPrefab("AchievementContents/" + name, () => UI(null, "Content" + name, typeof(Image)).AddComponent<FramePos>().gameObject);
        }

        /// <summary>Fills the page root and returns it.</summary>
        public static GameObject Build(GameObject panel)
        {
            var sources = Resources.Load<SpriteSources>("SpriteSources");
            sources.contentSpritesPrefabs = new GameObject[Contents.Length];
            for (int i = 0; i < Contents.Length; i++)
                sources.contentSpritesPrefabs[i] = (GameObject)Resources.Load("AchievementContents/" + Contents[i]);

            var list = UI(panel, "AchieveList", typeof(VerticalLayoutGroup));
            // The sorter counts every child but this one; the row images start from sibling 1.
            UI(list, "Title", typeof(Text)).GetComponent<Text>().text = "Achievements";
            foreach (var type in Rows) Row(list, type);
            list.AddComponent<AchievementsSort>();
            return panel;
        }

        static void Row(GameObject list, AchievementEnum type)
        {
            var row = UI(list, type.ToString());
            var item = row.AddComponent<AchieveItem>();
            item.m_type = type;
            item.tableCloth = Image(row, "tableCloth");
            var image = item.tableCloth.gameObject.AddComponent<AchievementItemImageCtr>();
            image.parent = row.transform;
            image.sprites = new Sprite[Rows.Length];
            for (int i = 0; i < Rows.Length; i++) image.sprites[i] = new Sprite { name = "achievementItem" + i };
            item.framePos = UI(row, "framePos").transform;
            item.tick = UI(row, "tick", typeof(Image));

            item.titleDecription = Text(row, "titleDecription");
            if (type == AchievementEnum.UnlockGZ)
            {
                // Overload's name, or the spell's once the row has turned.
                var selector = item.titleDecription.gameObject.AddComponent<AchievementTextSelector>();
                selector.m_itemInfo = item;
                selector.obj1 = Title(Text(item.titleDecription.gameObject, "UnlockGZ"), "UnlockGZ", item);
                selector.obj2 = Title(Text(item.titleDecription.gameObject, "UnlockSpell"), "UnlockSpell", item);
            }
            else Title(item.titleDecription, type.ToString(), item);
            item.currentLevel = Text(row, "currentLevel");
            item.Scale = Text(row, "Scale");
            item.imaScaleFill = Image(row, "imaScaleFill");
            item.imaScaleFill.type = UnityEngine.UI.Image.Type.Filled;

            item.awards = UI(row, "awards");
            item.texCoin = Text(UI(item.awards, "coin", typeof(Image)), "texCoin");
            item.texDiamond = Text(UI(item.awards, "diamond", typeof(Image)), "texDiamond");
            item.texOther = Text(UI(item.awards, "magicStone", typeof(Image)), "texOther");

            item.btNotGet = Button(row, "btNotGet").gameObject;
            var shake = item.btNotGet.AddComponent<DoShake>();
            shake.duration = 0.5f;
            shake.strength = 10;
            shake.vibrato = 10;
            shake.randomness = 90;
            item.GetRewardBtn = Button(row, "btGet");
            item.btGet = item.GetRewardBtn.gameObject;
            item.btFinish = UI(row, "btFinish", typeof(Image));
        }

        // The row's title from the language table, its demand put in by the row.
        static GameObject Title(Text text, string type, AchieveItem item)
        {
            var title = text.gameObject.AddComponent<StaticTextLanguageSelector>();
            title.languagePackageMemberName = "Achieve" + type;
            title.hasFormatter = true;
            title.textFormatter = item;
            return text.gameObject;
        }

        static Text Text(GameObject parent, string name) => UI(parent, name, typeof(Text)).GetComponent<Text>();

        static Image Image(GameObject parent, string name) => UI(parent, name, typeof(Image)).GetComponent<Image>();
    }
}
