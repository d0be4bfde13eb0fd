// Scene 3, the battle ("xh3_battleScene"): the cameras, the field (walls, the hero's line "Finish",
// the bottom line "Bottom", the grid and its mobs), the hero with its aim line, the managers the
// battle code finds (TestGameManager, GridManager, BulletsManager, HitEffectManager, SoundManager,
// the "sfxPool" / "UIObjPool" pools) and the battle canvas. The main camera fits the screen
// (CamResize, ScreenRatioAdapter): 6.4 units across, the walls' width, and 11.38 high on the
// 1080x1920 screen; it sits at y -2.65, so it shows the field from the top wall to the bottom line.
using System;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    /// <summary>
    /// Builds the battle scene from code and registers the prefab factories it relies on. Build
    /// makes the cameras, the field colliders, the hero and the canvas first. It then adds the
    /// managers and wires them to objects those steps made: the hero's hp text, the
    /// "BattleUI/gzPanel" and "BattleUI/CancelButton" children, and the hero's AimLine. The
    /// managers also load prefabs back by their Resources paths (the mobs, "Mobs/stub",
    /// "Battle/EnergyParticle", "Battle/TextUI", "Battle/Warning"), which RegisterPrefabs adds
    /// through Engine.AddPrefab, so RegisterPrefabs has to run before Build. Each registered
    /// factory builds a new GameObject per call.
    /// </summary>
    public static class BattleScene
    {
        /// <summary>
        /// The index into this array is the hero id: it names the "Skills/" prefab and picks both
        /// the skill name and the buff case in Skill, so the order must stay arcane, fire,
        /// lightning, ice.
        /// </summary>
        static readonly string[] Heroes = { "Arcane", "Fire", "Lightning", "Ice" };

        public static void Build()
        {
            var cam = new GameObject("Main Camera", typeof(Camera), typeof(CameraShakeEffect), typeof(AudioSource), typeof(CamResize), typeof(ScreenRatioAdapter)) { tag = "MainCamera" };
            // z -10 puts the camera in front of the field at z 0. At the 11.38-unit height, half
            // is 5.69, so the view spans y 3.04 (just past the top wall's inner face at 2.95) down
            // to -8.34 (inside the Bottom box, which spans -8.5 to -7.5).
            cam.transform.position = new Vector3(0, -2.65f, -10);
            new GameObject("UI Camera", typeof(Camera));

            Field();
            var hero = Hero();
            // Canvas must run before the managers below, as it sets the hero's hpText and creates
            // the gzPanel and CancelButton they look up.
            var canvas = Canvas(hero);
            // BGMVolume goes on the main camera, whose AudioSource carries the battle music.
            BattleOptions.Build(canvas, cam.GetComponent<Camera>());
            new GameObject("textCanvas", typeof(RectTransform), typeof(Canvas));
            Pools();

            var sound = new GameObject("SoundManager", typeof(AudioSource)).AddComponent<SoundManager>();
            sound.source = sound.GetComponent<AudioSource>();
            sound.hitSounds = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
            // Reads the hpText that Canvas just set; if Canvas ran later, hpText would be null and
            // this line would throw.
            new GameObject("HitEffectManager").AddComponent<HitEffectManager>().healTran = (RectTransform)hero.GetComponent<HeroController>().hpText.transform;

            var grid = new GameObject("GridManager");
            var anchor = Scenes.Child(grid, "borderAnchor").transform;
            anchor.position = new Vector3(-2.25f, 2.5f, 0);
            // The anchor is a child of the same GameObject, and enemies points at that object as
            // well.
            var gm = grid.AddComponent<GridManager>();
            gm.borderAnchor = anchor;
            gm.enemies = grid;
            // Sixteen slots, one per mob prefab "Mobs/mob0" to "Mobs/mob15" registered by Mobs;
            // NewEnemyTips keeps the same count of sprites.
            gm.iconMobPrefabs = new GameObject[16];
            for (int i = 0; i < 16; i++) gm.iconMobPrefabs[i] = Load("Mobs/mob" + i);
            gm.StubMob = Load("Mobs/stub");
            // The path follows the names given in Canvas ("BattleUI" holding "gzPanel"); renaming
            // either makes Find return null.
            gm.gzpaneltran = canvas.transform.Find("BattleUI/gzPanel");

            var bullets = new GameObject("BulletsManager").AddComponent<BulletsManager>();
            bullets.cancelBtn = canvas.transform.Find("BattleUI/CancelButton").GetComponent<Button>();

            var tgm = new GameObject("TestGameManager").AddComponent<TestGameManager>();
            // The true flag also searches inactive children, so the AimLine under the hero is
            // found even while hidden.
            tgm.aimLine = hero.GetComponentInChildren<AimLine>(true);
            // Keeps the prefab's own transform, not an instance in the scene.
            tgm.energyParticle = Load("Battle/EnergyParticle").transform;
            BattleExtras.Build(canvas, hero.GetComponent<HeroController>());
            TutorialCanvas.Battle(canvas, hero);
            new GameObject("EscapeKeyCtr").AddComponent<EscapeKeyCtr>();
            // Play starts once the intro is over (GameTimeAllUICtr.StartInteract).
            new GameObject("GameStateViewer").AddComponent<GameStateViewer>().gameState = GameState.Clearing;
        }

        /// <summary>
        /// Resources.Load returns null for an unknown path, so callers that read .transform or
        /// GetComponent on the result throw unless the path was registered.
        /// </summary>
        static GameObject Load(string path) => Resources.Load<GameObject>(path);

        // The walls the balls bounce on, the hero's line where mobs crash and balls come back, and
        // the bottom line below it.
        static void Field()
        {
            // The walls are solid colliders centred at x ±3.2 with width 1, so their inner faces
            // sit at ±2.7; the top wall's lower face is at 3.45 - 0.5 = 2.95.
            Box("WallLeft", new Vector2(-3.2f, 0), new Vector2(1, 20), "Untagged", false);
            Box("WallRight", new Vector2(3.2f, 0), new Vector2(1, 20), "Untagged", false);
            Box("WallTop", new Vector2(0, 3.45f), new Vector2(8, 1), "Untagged", false);
            // Finish and Bottom are triggers, so objects pass through them and are only reported.
            // Finish spans y -6.25 to -5.75, above the hero at -6.5. Unity throws when a tag is
            // not defined in the project, so "Finish" and "Bottom" must exist there.
            Box("Finish", new Vector2(0, -6f), new Vector2(6, 0.5f), "Finish", true);
            Box("Bottom", new Vector2(0, -8f), new Vector2(8, 1), "Bottom", true);
        }

        static void Box(string name, Vector2 pos, Vector2 size, string tag, bool trigger)
        {
            // No Rigidbody2D is added, so these colliders are static.
            var go = new GameObject(name) { tag = tag };
            go.transform.position = pos;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = trigger;
        }

        static GameObject Hero()
        {
            var go = new GameObject("Hero");
            // Stands at y -6.5, half a unit below the centre of the Finish line.
            go.transform.position = new Vector3(0, -6.5f, 0);
            var hero = go.AddComponent<HeroController>();
            hero.hp = 10;
            hero.spine = go.AddComponent<SkeletonAnimation>();
            // The Hero component drives the same HeroSpineController that is added alongside it on
            // the hero object.
            go.AddComponent<Hero>().animationController = go.AddComponent<HeroSpineController>();
            var line = Scenes.Child(go, "AimLine");
            var aim = line.AddComponent<AimLine>();
            aim.line1 = Sprite(line, "line1");
            aim.line2 = Sprite(line, "line2");
            // line2 sits one unit below line1 inside the AimLine object.
            aim.line2.localPosition = new Vector3(0, -1, 0);
            aim.endpoint = Sprite(line, "endpoint");
            return go;
        }

        static Transform Sprite(GameObject parent, string name) => Scenes.Child(parent, name).AddComponent<SpriteRenderer>().transform;

        static GameObject Canvas(GameObject hero)
        {
            // Children drawn later in a canvas render over earlier ones, so FullScreenImage,
            // created last, covers everything built before it.
            var canvas = Scenes.Canvas();
            var ui = UI(canvas, "BattleUI");
            ui.AddComponent<GameTimeAllUICtr>();
            hero.GetComponent<HeroController>().hpText = UI(ui, "HeroHp", typeof(Text)).GetComponent<Text>();
            UI(ui, "CancelButton", typeof(Image), typeof(Button));
            UI(ui, "gzPanel");

            var battleUI = UI(canvas, "BattleSceneUI").AddComponent<BattleSceneUI>();
            battleUI.tips = UI(battleUI.gameObject, "tips");
            // autoPlay off, so the tips tween only plays when it is started.
            battleUI.tips.AddComponent<DG.Tweening.DOTweenAnimation>().autoPlay = false;
            battleUI.warning = Load("Battle/Warning");

            new GameObject("BattleUpgrade").AddComponent<BattleUpgrade>();
            var intro = UI(canvas, "BeforeFightingUI").AddComponent<BeforeFightingUI>();
            var banner = UI(intro.gameObject, "Banner");
            UI(banner, "Title");
            UI(banner, "Start");
            BattleEnd.Build(canvas);
            NewEnemyTips(canvas);
            var flash = UI(canvas, "FullScreenImage", typeof(Image)).AddComponent<FullScreenImageEffect>();
            flash.image = flash.GetComponent<Image>();
            return canvas;
        }

        // The new-enemy window: its dim panel, the window with its Confirm button, the small tip.
        static void NewEnemyTips(GameObject canvas)
        {
            var go = UI(canvas, "NewEnemyTips");
            UI(go, "Panel", typeof(Image));
            // The window keeps the name "GameObject"; the Confirm button and every text below hang
            // under it.
            var window = UI(go, "GameObject");
            UI(window, "Confirm", typeof(Image), typeof(Button));
            var tips = go.AddComponent<NewEnemyTipsCtr>();
            tips.EnemyText = new NewEnemyTipsCtr.TextRef
            {
                enemyName = UI(window, "enemyName", typeof(Text)).GetComponent<Text>(),
                enemyDesc = UI(window, "enemyDesc", typeof(Text)).GetComponent<Text>(),
                enemyAttlevel = UI(window, "enemyAttlevel", typeof(Text)).GetComponent<Text>(),
                enemyHplevel = UI(window, "enemyHplevel", typeof(Text)).GetComponent<Text>(),
            };
            tips.EnemyNickIcon = UI(window, "EnemyNickIcon", typeof(Image)).GetComponent<Image>();
            tips.newEnemyTipsGameObject = UI(go, "newEnemyTips");
            UI(tips.newEnemyTipsGameObject, "icon", typeof(Image));
            // One icon per mob kind, named "mob0" to "mob15" to match the prefab indices.
            tips.sprites = new Sprite[16];
            for (int i = 0; i < 16; i++) tips.sprites[i] = new Sprite { name = "mob" + i };
        }

        static void Pools()
        {
            new GameObject("sfxPool").AddComponent<SpawnPool>();
            var ui = new GameObject("UIObjPool").AddComponent<SpawnPool>();
            // The only prefab in the UI pool is the TextUI one, so "Battle/TextUI" must be
            // registered or the Load result's .transform throws.
            ui.prefabs.Add(Load("Battle/TextUI").transform);
        }

        // ---- prefabs: the balls and the heroes' ball skills, the mobs and the battle's effects ----

        public static void RegisterPrefabs()
        {
            Engine.AddPrefab("Battle/Ball", () => Ball("Ball"));
            Engine.AddPrefab("Battle/SuperBall", () => Ball("SuperBall"));
            for (int i = 0; i < Heroes.Length; i++)
            {
                // The copy is needed because the lambda captures the variable and the for loop's i
                // is one variable; without it every factory would run after the loop with i = 4,
                // and Heroes[4] is out of range.
                int id = i;
                Engine.AddPrefab("Skills/" + Heroes[i], () => Skill(id));
            }
            Engine.AddPrefab("Battle/TextUI", () =>
            {
                var go = new GameObject("TextUI", typeof(RectTransform), typeof(Text), typeof(Outline));
                go.AddComponent<TextCtrl>().outline = go.GetComponent<Outline>();
                return go;
            });
            Engine.AddPrefab("Battle/EnergyParticle", () => new GameObject("EnergyParticle").AddComponent<EnergyParticle>().gameObject);
            Engine.AddPrefab("Battle/Warning", () => new GameObject("Warning", typeof(SpriteRenderer)));
            Engine.AddPrefab("Battle/Sheep", () => Avatar("Sheep"));
            Engine.AddPrefab("Battle/Lightning", () => new GameObject("Lightning", typeof(SpriteRenderer)));
            Engine.AddPrefab("Battle/MobBullet", () =>
            {
                var go = new GameObject("MobBullet");
                // A kinematic body ignores forces and gravity, so the bullet moves only as its
                // script sets it; the trigger circle of radius 0.2 reports hits without pushing
                // anything.
                go.AddComponent<Rigidbody2D>().isKinematic = true;
                go.AddComponent<CircleCollider2D>().isTrigger = true;
                go.GetComponent<CircleCollider2D>().radius = 0.2f;
                go.AddComponent<MobBulletScript>();
                Scenes.Child(go, "effect").AddComponent<ParticleEffectPlayer>();
                return go;
            });
            Engine.AddPrefab("Mobs/stub", () => new GameObject("stub").AddComponent<StubUnit>().gameObject);
            Mobs();
            BattleEnd.RegisterPrefabs();
            BattleExtras.RegisterPrefabs();
        }

        static GameObject Ball(string name)
        {
            var go = new GameObject(name);
            // Same kinematic setup as the mob bullet, but the 0.15 circle is not a trigger, so it
            // takes part in contacts with the walls and mobs.
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            go.AddComponent<CircleCollider2D>().radius = 0.15f;
            go.AddComponent<ParticleEffectPlayer>();
            go.AddComponent<Bullet>();
            return go;
        }

        // A hero's ball skill, with the buff its balls spread: arcane turns mobs to sheep, fire
        // burns, lightning and ice strike once.
        static GameObject Skill(int id)
        {
            var go = new GameObject(Heroes[id] + "Skill");
            var skill = go.AddComponent<BulletSkill>();
            // The same id indexes this array, Heroes and the switch below, so id 2 gives
            // "LightningSkill", "lightning" and the stun buff.
            skill.skillName = new[] { "arcane", "fire", "lightning", "ice" }[id];
            skill.bulletsPrefab = Load("Battle/Ball");
            skill.superBulletPrefab = Load("Battle/SuperBall");
            switch (id)
            {
                case 0:
                    var sheep = ScriptableObject.CreateInstance<BuffTransToAnimal>();
                    sheep.type = BuffTemplate.BuffType.TRA;
                    sheep.avatar = Load("Battle/Sheep");
                    sheep.effect = "Fx_sheep";
                    skill.buff = sheep;
                    break;
                case 1:
                    var fire = ScriptableObject.CreateInstance<BuffSetOnFire>();
                    fire.effectName = "Fx_fire";
                    skill.buff = fire;
                    break;
                case 2:
                    var stun = ScriptableObject.CreateInstance<BuffStune>();
                    // A TTL of 1 for both the stun and the ice buff.
                    stun.TTL = 1;
                    stun.instantEffectName = "Fx_lightning";
                    stun.visualEffect = Load("Battle/Lightning");
                    skill.buff = stun;
                    break;
                // Any id other than 0 to 2 ends up here, which in practice is only 3, ice.
                default:
                    var ice = ScriptableObject.CreateInstance<BuffIce>();
                    ice.TTL = 1;
                    ice.effectName = "Fx_ice";
                    skill.buff = ice;
                    break;
            }
            return go;
        }

        static GameObject Avatar(string name)
        {
            // A MeshRenderer sits next to the SkeletonAnimation, which draws the Spine skeleton
            // through it.
            var go = new GameObject(name, typeof(MeshRenderer), typeof(SkeletonAnimation));
            go.AddComponent<SpineAnimationController>();
            return go;
        }

        // The mob kinds by their code in the level rows (code n is "Mobs/mob{n-1}").
        static void Mobs()
        {
            // The arguments are prefab index, object name, max hp and damage, for example index
            // 14, "boss": 150 hp, 5 damage; the chest deals 0.
            Mob<BaseUnit>(0, "goblin", 10, 1);
            Mob<BaseUnit>(1, "elf", 16, 1);
            Mob<BaseUnit>(2, "golem", 30, 2, u => u.armorType = BaseUnit.ArmorType.heavy);
            Mob<BrickUnit>(3, "brick", 1, 1);
            Mob<ChargeUnit>(4, "charger", 16, 2, u => { u.chargeRange = 2; u.chargeSpeed = 0.1f; });
            Mob<ExplodeUnit>(5, "exploder", 12, 3, u => { u.explodeDamage = 10; u.blasteffect = "Fx_blast"; });
            // global:: is needed because inside this class the bare name MobSkill refers to the
            // MobSkill helper method, not to the type.
            Mob<MagicianUnit>(6, "witch", 20, 1, u => MobSkill(u, global::MobSkill.SkillType.Shoot).bulletPrefab = Load("Battle/MobBullet").GetComponent<MobBulletScript>());
            // The healer fires one HealEvent and no buff; the shielder and drummer fire no event
            // and one buff each.
            Mob<MagicianUnit>(7, "healer", 20, 1, u => MobSkill(u).trigger = Trigger(ScriptableObject.CreateInstance<HealEvent>(), null));
            Mob<MagicianUnit>(8, "shielder", 20, 1, u => MobSkill(u).trigger = Trigger(null, Buff<BuffShield>(BuffTemplate.BuffType.SHD)));
            Mob<MagicianUnit>(9, "drummer", 20, 1, u => MobSkill(u).trigger = Trigger(null, Buff<BuffCharge>(BuffTemplate.BuffType.DMG)));
            Mob<BaseUnit>(10, "bat", 12, 1, u => u.armorType = BaseUnit.ArmorType.light);
            Mob<BaseUnit>(11, "stonebird", 40, 2, u => u.armorType = BaseUnit.ArmorType.heavy);
            Mob<BaseUnit>(12, "snowman", 30, 2);
            Mob<ChargeUnit>(13, "sledman", 30, 3, u => { u.chargeRange = 2; u.chargeSpeed = 0.1f; });
            Mob<ChargeBossUnit>(14, "boss", 150, 5, u => { u.chargeRange = 2; u.chargeSpeed = 0.1f; });
            Mob<TreasureChestUnit>(15, "chest", 20, 0);
        }

        /// <summary>
        /// Registers a factory, so each Load of "Mobs/mob{index}" gets a new mob. Every mob is
        /// tagged "Brick" and gets energy 5. setup runs last, after EnemyID, maxHp and damage, so
        /// it can override them.
        /// </summary>
        static void Mob<T>(int index, string name, int hp, int damage, Action<T> setup = null) where T : BaseUnit
        {
            Engine.AddPrefab("Mobs/mob" + index, () =>
            {
                var go = new GameObject(name) { tag = "Brick" };
                go.AddComponent<Rigidbody2D>().isKinematic = true;
                var box = go.AddComponent<BoxCollider2D>();
                // A T that derives from BaseBossUnit gets a box of 1.8 by 1.8, twice the side of
                // the 0.9 by 0.9 box used for BaseUnit, BrickUnit and the other kinds.
                box.size = typeof(BaseBossUnit).IsAssignableFrom(typeof(T)) ? new Vector2(1.8f, 1.8f) : new Vector2(0.9f, 0.9f);
                var body = Avatar("body");
                body.transform.SetParent(go.transform, false);
                var bar = Scenes.Child(go, "hpbar");
                // The hp bar hangs 0.5 below the mob's centre, which is the lower edge of a 0.9
                // box plus 0.05.
                bar.transform.localPosition = new Vector3(0, -0.5f, 0);
                bar.AddComponent<HPBar>().fill = Scenes.Child(bar, "fill").AddComponent<SpriteRenderer>().gameObject.AddComponent<HpController>();
                var unit = go.AddComponent<T>();
                unit.EnemyID = index;
                unit.maxHp = hp;
                unit.damage = damage;
                unit.energy = 5;
                setup?.Invoke(unit);
                return go;
            });
        }

        /// <summary>
        /// Adds the skill to the magician's own object; the type defaults to Ability, and only the
        /// witch passes Shoot.
        /// </summary>
        static MobSkill MobSkill(MagicianUnit unit, MobSkill.SkillType type = global::MobSkill.SkillType.Ability)
        {
            var skill = unit.gameObject.AddComponent<MobSkill>();
            skill.type = type;
            return skill;
        }

        /// <summary>
        /// Creates a fresh buff asset per call, so mobs built from separate calls do not share one
        /// buff instance.
        /// </summary>
        static T Buff<T>(BuffTemplate.BuffType type) where T : BuffTemplate
        {
            var buff = ScriptableObject.CreateInstance<T>();
            buff.type = type;
            return buff;
        }

        static AbilityTrigger Trigger(AbilityEvent e, BuffTemplate buff)
        {
            var trigger = ScriptableObject.CreateInstance<AbilityTrigger>();
            // A probability of 1 means the trigger is set to fire every time it is checked.
            trigger.probability = 1;
            trigger.abilityEvents = new System.Collections.Generic.List<AbilityEvent>();
            trigger.abilityBuffs = new System.Collections.Generic.List<BuffTemplate>();
            // A null event or buff leaves its list empty rather than adding a null entry, e.g. the
            // healer's trigger has one event and no buffs.
            if (e != null) trigger.abilityEvents.Add(e);
            if (buff != null) trigger.abilityBuffs.Add(buff);
            return trigger;
        }
    }
}
