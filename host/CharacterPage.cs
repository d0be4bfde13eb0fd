// The character page (scene 2, tab "character", under CharacterPanel): the heroes' carousel with its
// arrows and the select / selected / buy / locked buttons, each hero's lock cover (price and the two
// unlock conditions), the passive-skill texts, the skill book's drop-down menu with the two
// active-skill buttons, and the three upgrade cards. Also the "Prefabs/GetNewRole" panel.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class CharacterPage
    {
        /// <summary>The carousel's slots in RoleCtr.RoleID order; the last is the placeholder.</summary>
        static readonly string[] Heroes = { "Arcane", "Fire", "Lightning", "Ice", "ComingSoon" };

        public static GameObject Build(GameObject panel)
        {
            panel.AddComponent<CharacterStage>();
            var roles = UI(panel, "Roles");
            var manager = roles.AddComponent<RolesManager>();
            manager.Roles = new RoleCtr[Heroes.Length];
            for (int i = 0; i < Heroes.Length; i++) manager.Roles[i] = Role(roles, i);
            manager.Left = Button(roles, "Left");
            manager.Right = Button(roles, "Right");
            RoleButtons(roles, manager);

            var passive = UI(panel, "PassiveSkillText").AddComponent<PassiveSkillTextCtr>();
            foreach (var hero in Heroes) UI(passive.gameObject, hero + "Passive", typeof(Text));

            var book = UI(panel, "SkillBook").AddComponent<DropDownEffect>();
            manager.skillBook = Button(book.gameObject, "skillBook");
            book.menu = UI(book.gameObject, "menu");
            book.menu.transform.localScale = new Vector3(1, 0, 1);
            book.menu.SetActive(false);
            Skill(book.menu, "Overload", PlayerPositiveSkillCtr.SkillType.Overload);
            Skill(book.menu, "Spell", PlayerPositiveSkillCtr.SkillType.Spell);

            var cards = UI(panel, "UpgradeCards");
            Card(cards, "BallDamage", PlayerCardType.Ball);
            Card(cards, "HP", PlayerCardType.Defence);
            Card(cards, "PassiveEffect", PlayerCardType.PassiveSkill);
            return panel;
        }

        public static void RegisterPrefabs()
        {
            Engine.AddPrefab("Prefabs/GetNewRole", GetNewRole);
        }

        // Child 0 is what RoleCtr shows while the hero is in front; a buyable hero's shadow, price
        // and unlock conditions sit in it.
        static RoleCtr Role(GameObject roles, int id)
        {
            var go = UI(roles, Heroes[id]);
            var show = UI(go, "show");
            var role = go.AddComponent<RoleCtr>();
            role.m_RoleID = (RoleCtr.RoleID)id;
            role.ActivedRole = UI(show, "ActivedRole", typeof(Image));
            role.blackShadow = UI(show, "blackShadow", typeof(Image));
            role.UnlockConditions = UI(show, "UnlockConditions");
            role.unlockRoleDiamondCost = UI(role.UnlockConditions, "price", typeof(Text)).GetComponent<Text>();
            role.IsFireOrLigting = id >= 1 && id <= 3;
            if (role.IsFireOrLigting)
            {
                Popups.Set(role.UnlockConditions.AddComponent<LockTipsCtr>(), "roleCtr", role);
            }
            else
            {
                GameUITool.SetActive(false, role.blackShadow, role.UnlockConditions);
            }
            return role;
        }

        // RoleButtonCtr takes its children 0 to 3 as select, selected, buy and locked.
        static void RoleButtons(GameObject roles, RolesManager manager)
        {
            var go = UI(roles, "RoleButtons");
            Button(go, "select");
            UI(go, "selected", typeof(Image));
            Button(go, "Buy");
            Button(go, "locked");
            var ctr = go.AddComponent<RoleButtonCtr>();
            ctr.rolesManager = manager;
            ctr.diamondNotEnough = MainScene.DiamondNotEnough(go);
            Shake(go);
        }

        // An active-skill button: its lock shake, and the description window that pops in and has a
        // close button.
        static void Skill(GameObject menu, string name, PlayerPositiveSkillCtr.SkillType type)
        {
            var skill = UI(menu, name).AddComponent<PlayerPositiveSkillCtr>();
            skill.m_SkillType = type;
            skill.frames = Sprites(name + "Frame", 2);
            skill.items = Sprites(name + "Item", 2);
            skill.skillButton = Button(skill.gameObject, "button");
            var shake = skill.skillButton.gameObject.AddComponent<DOTweenAnimation>();
            shake.animationType = DOTweenAnimationType.ShakePosition;
            shake.autoPlay = false;
            shake.duration = 0.3f;
            shake.endValueFloat = 10;
            skill.upGradeSkillWindow = UI(skill.gameObject, name + "Window");
            var content = UI(skill.upGradeSkillWindow, "content");
            content.AddComponent<PopOutWindowAnima>().PopOutTime = 0.3f;
            Button(content, "close").onClick.AddListener(skill.CloseSkillDescWindow);
            skill.upGradeSkillWindow.SetActive(false);
        }

        // An upgrade card: five stars, the level-up button in its own holder (hidden with it), the
        // cost, the stones' progress, the value and MAX.
        static void Card(GameObject cards, string name, PlayerCardType type)
        {
            var go = UI(cards, name);
            var stars = UI(go, "Stars");
            for (int i = 0; i < 5; i++) UI(stars, "star" + (i + 1), typeof(Image));
            stars.AddComponent<UpgradeStarCtr>();
            var card = go.AddComponent<PlayerAttributeContentCtr>();
            card.m_CardType = type;
            card.SpritesSource = Sprites(name, Heroes.Length);
            card.levelUpButton = Button(UI(go, "LevelUp"), "levelUpButton");
            card.upLevelImage = UI(go, "upLevelImage", typeof(Image)).GetComponent<Image>();
            var breath = card.upLevelImage.gameObject.AddComponent<DOTweenAnimation>();
            breath.autoPlay = false;
            breath.loops = -1;
            breath.loopType = LoopType.Yoyo;
            breath.endValueV3 = new Vector3(1.1f, 1.1f, 1);
            var cost = UI(go, "UpgradeCost");
            card.neededCoin = UI(cost, "neededCoin", typeof(Text)).GetComponent<Text>();
            card.starsAndUpgradeCost = new PlayerAttributeContentCtr.StarsAndUpgradeCost { gameObject2 = cost, addButton = Button(cost, "addButton").gameObject };
            card.progressGameObj = UI(go, "progress");
            card.fillAmount = UI(card.progressGameObj, "fill", typeof(Image)).GetComponent<Image>();
            card.currentProgress = UI(card.progressGameObj, "currentProgress", typeof(Text)).GetComponent<Text>();
            card.MaxText = UI(go, "MAX", typeof(Text));
            card.MaxText.GetComponent<Text>().text = "MAX";
            card.skillLevel = UI(go, "value", typeof(Text)).GetComponent<Text>();
            Shake(go);
        }

        // Clicking "confirm" (the first button) or "go2Use" takes the new hero.
        static GameObject GetNewRole()
        {
            var go = new GameObject("GetNewRole", typeof(RectTransform));
            var panel = UI(go, "Panel");
            Button(panel, "confirm");
            var ctr = go.AddComponent<GetNewRolePanel>();
            Popups.Set(ctr, "go2Use", Button(panel, "go2Use"));
            ctr.FireRole = UI(panel, "FireRole", typeof(Image));
            ctr.LightingRole = UI(panel, "LightingRole", typeof(Image));
            ctr.IceRole = UI(panel, "IceRole", typeof(Image));
            GameUITool.SetActive(false, ctr.FireRole, ctr.LightingRole, ctr.IceRole);
            return go;
        }

        static void Shake(GameObject go)
        {
            var shake = go.AddComponent<DoShake>();
            shake.duration = 0.3f;
            shake.strength = 10;
            shake.vibrato = 10;
            shake.randomness = 90;
        }

        static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
            return sprites;
        }
    }
}
