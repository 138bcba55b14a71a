/*
 * Builds a playable game scene in code on top of StartScene.Build. It saves the unlocked level,
 * and Fill gives every empty inspector field an object by reflection. The objects the game finds
 * by structure are built by hand: nine map groups with level buttons, child hierarchies at fixed
 * indexes, and the level and endless prefabs with their floors, ball, wind zones and carriers.
 * Fields are set before Fill where Fill must leave them alone, and after Fill where Fill's plain
 * object must be replaced or removed. Tests then drive play through Hit, Land and Shoot, which
 * deliver the collision messages and pointer presses that physics and touch would.
 */
using System;
using System.Linq;
using System.Reflection;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The game scene as far as the menus and the play need it, on top of the example's start
    /// scene. The scene is not in the repository, so its objects are made here: every inspector
    /// field that the scene would fill gets a plain UI object (or sprite, clip), and the parts the
    /// code looks up by structure (maps with their buttons, child indexes) are built to match.
    /// </summary>
    public sealed class GameWorld
    {
        /// <summary>
        /// The first level index of each map. Map i holds levels MapStarts[i] to MapStarts[i+1]-1,
        /// so map 1 holds levels 3 to 9, which is seven buttons. The ten entries bound nine maps,
        /// and the last entry, 90, ends map 8 at level 89.
        /// </summary>
        public static readonly int[] MapStarts = { 0, 3, 10, 20, 30, 40, 50, 60, 75, 90 };

        /// <summary>
        /// Kept for tests after Build; each field points into the built scene.
        /// </summary>
        public GameMgr Mgr;
        public GameScene Scene;
        public HomeScene Home;
        public NoBlurCanvus Canvus;
        public LevelMenu Menu;
        public CreateLevel Level;
        public LiqueurCollection Collection;
        public OptionBoard Options;
        public Bland Blur;
        public CreateLevelInfinity Endless;

        /// <summary>
        /// Steps run in dependency order. The save comes before start-up, the scene is filled
        /// before the objects placed under its filled fields, and some fields are fixed up after
        /// Fill.
        /// </summary>
        public static GameWorld Build(int unlockedLevel = 0)
        {
            TechMgr.Datastore.GameDb.UnlockedLevel = unlockedLevel;
            // Written to disk before StartScene.Build, so the game's start-up load reads this
            // unlocked level.
            TechMgr.Datastore.SaveModelToDisk<GameDb>();
            GameWorld world = new GameWorld();
            world.Mgr = StartScene.Build();
            // Audios needs its clips, because the music tests compare AudioSources[0].clip with
            // BossBGM and MapBGM.
            Fill(world.Mgr.Audios);
            world.Scene = world.Mgr.TheGameScene.GetComponent<GameScene>();
            world.Home = Fill(world.Mgr.TheHomeScene.GetComponent<HomeScene>());
            Transform canvas = world.Scene.gameCanvas[0].transform;

            // Tagged MainCamera and given a Camera. The Bland blur is added with a shader but
            // starts disabled.
            GameObject camera = Host.Create("MainCamera", canvas);
            camera.transform.tag = "MainCamera";
            camera.AddComponent<Camera>();
            world.Blur = camera.AddComponent<Bland>();
            world.Blur.shader = new Shader();
            world.Blur.enabled = false;

            // Active from the start, so its Start has kept the map layout before the home screen opens a map.
            world.Menu = Fill(Host.Create("LevelMenu", world.Scene.transform.parent).AddComponent<LevelMenu>());
            // Nine maps are created inactive. Each gets a MapGroup with its first level, its id,
            // and one button per level in its range.
            GameObject[] maps = new GameObject[9];
            for (int i = 0; i < 9; i++)
            {
                maps[i] = Host.Create("Map" + i, canvas, false);
                MapGroup group = maps[i].AddComponent<MapGroup>();
                group.thisGroupNumber = MapStarts[i];
                group.GroupId = i;
                group.ButtonGroup = Host.Create("Buttons", maps[i].transform);
                // The button count is MapStarts[i+1] - MapStarts[i]: map 0 gets 3 buttons and map
                // 8 gets 90 - 75 = 15.
                group.Buttons = Enumerable.Range(0, MapStarts[i + 1] - MapStarts[i]).Select(z => Ui("Level" + z, group.ButtonGroup.transform)).ToArray();
            }
            world.Scene.maps = maps;
            // The same array serves as both maps and LevelButtonGroup.
            world.Scene.LevelButtonGroup = maps;
            world.Scene.ShootButton = Ui("ShootButton", canvas);
            // The EventTrigger is what Shoot presses with a pointer-down.
            world.Scene.ShootButton.AddComponent<UnityEngine.EventSystems.EventTrigger>();
            world.Scene.CreateEndlessPoint = Host.Create("CreateEndlessPoint", canvas, false);
            world.Endless = world.Scene.CreateEndlessPoint.AddComponent<CreateLevelInfinity>();
            world.Endless.InfinityLevel = InfinityLevel();
            // Floor prefabs are indexed by kind 0 to 8. The cocktail prefabs are all kind 1 top
            // cups, differing only in cocktail type 0 to 8.
            world.Endless.FloorPrefab = Enumerable.Range(0, 9).Select(kind => FloorPrefab(kind, kind)).ToArray();
            world.Endless.CocktailFloorPrefab = Enumerable.Range(0, 9).Select(type => FloorPrefab(1, type)).ToArray();
            // Filled after the hand-built fields are set, so Fill only adds what is still empty.
            // Filling the scene here also creates CreateLevelPoint, which is used further down.
            Fill(world.Endless);
            Fill(world.Scene);

            world.Collection = Host.Create("CollectionBoard", canvas).AddComponent<LiqueurCollection>();
            // One child at index 0.
            Children(world.Collection.transform, 1);
            world.Collection.CollectionBoard = world.Collection.gameObject;
            Fill(world.Collection);

            world.Options = Host.Create("OptionBoard", canvas).AddComponent<OptionBoard>();
            // Fourteen children, each with eight children of its own.
            Children(world.Options.transform, 14, 8);
            Fill(world.Options);

            GameObject ring = Host.Prefab("EffectLineRing");
            EffecttRing effect = ring.AddComponent<EffecttRing>();
            effect.EffctionLine = new[] { Ui("Line0", ring.transform), Ui("Line1", ring.transform) };
            foreach (GameObject line in effect.EffctionLine) line.AddComponent<EffectBar>();
            effect.Check = Ui("Check", ring.transform);
            Host.Create("EffectlineCreater", canvas).AddComponent<EffectlineCreater>().EffectLineRing = ring;

            world.Canvus = Host.Create("NoBlurCanvus", canvas).AddComponent<NoBlurCanvus>();
            // Seven children, each with four, each of those with one. Child 4 of the top level
            // becomes TapText.
            Children(world.Canvus.transform, 7, 4, 1);
            world.Canvus.TapText = world.Canvus.transform.GetChild(4).gameObject;
            world.Canvus.MainCamera = camera.GetComponent<Camera>();
            world.Canvus.PostCardSprite = Enumerable.Range(0, 9).Select(i => Sprite.Create(new Texture2D(8, 4, TextureFormat.RGB24, false), new Rect(0, 0, 8, 4), Vector2.zero)).ToArray();
            Fill(world.Canvus);
            // Hidden after Fill has made them, so the revive tests see ReviveGroup become active
            // only when the game shows it.
            foreach (GameObject arrow in world.Canvus.LeftRightButton) arrow.SetActive(false);
            world.Canvus.ReviveGroup.SetActive(false);

            // CreateLevel is placed under CreateLevelPoint, which exists only after
            // Fill(world.Scene) above.
            world.Level = Host.Create("CreateLevel", world.Scene.CreateLevelPoint.transform).AddComponent<CreateLevel>();
            world.Level.ModelLevel = ModelLevel();
            world.Level.FloorPrefab = Enumerable.Range(0, 9).Select(kind => FloorPrefab(kind, kind)).ToArray();
            world.Level.CocktailFloorPrefab = Enumerable.Range(0, 9).Select(type => FloorPrefab(1, type)).ToArray();
            // Index 0 pushes left and index 1 pushes right.
            world.Level.WindZone = new[] { WindZone(true), WindZone(false) };
            Fill(world.Level);
            // The boss effect bars exist only after Fill, so each gets its EffectBar afterwards.
            foreach (GameObject bar in world.Level.BossEffectBar.Concat(world.Level.BossCup1EffectBar).Concat(world.Level.BossCup2EffectBar)) bar.AddComponent<EffectBar>();
            return world;
        }

        /// <summary>
        /// The level prefab: the world that moves down as the ball climbs, with the floor builder
        /// and the ball in it, and the level's colouring and darkness parts.
        /// </summary>
        static GameObject ModelLevel()
        {
            GameObject level = Host.Prefab("ModelLevel");
            level.AddComponent<CupColor>();
            Fill(level.AddComponent<DarkAreaBar>());
            GameObject world = Host.Create("World", level.transform);
            // Fill puts a plain UI object in TheGlassBall because the ball does not exist yet. The
            // assignment below then replaces it with the real ball.
            BuildFloors builder = Fill(Host.Create("Builder", world.transform).AddComponent<BuildFloors>());
            GameObject ball = Ball<GlassBall>(level, world).gameObject;
            builder.TheGlassBall = ball;
            return level;
        }

        /// <summary>
        /// The endless level prefab: its world with the builder (and the rocket and balloon it
        /// places) and the ball.
        /// </summary>
        static GameObject InfinityLevel()
        {
            GameObject level = Host.Prefab("InfinityLevel");
            level.AddComponent<CupColorInfinity>();
            Fill(level.AddComponent<DarkAreaBar>());
            GameObject world = Host.Create("World", level.transform);
            GameObject ball = Ball<GlassBallInfinity>(level, world).gameObject;
            // The ball, rocket and spring are assigned before Fill, so Fill leaves them as set.
            BuildInfinity builder = Host.Create("Builder", world.transform).AddComponent<BuildInfinity>();
            builder.GlassBall = ball;
            builder.Rocket = Carrier<Rocket>("Rocket");
            builder.Spring = Carrier<Spring>("Spring");
            Fill(builder);
            return level;
        }

        /// <summary>The ball, with its physics parts, the punching hand and its bars.</summary>
        static T Ball<T>(GameObject level, GameObject world) where T : MonoBehaviour
        {
            // Tagged GlassBall and given a Rigidbody2D and CircleCollider2D, so its velocity can
            // be read after a punch.
            GameObject ball = Host.Create("GlassBall", world.transform);
            ball.transform.tag = "GlassBall";
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<CircleCollider2D>();
            T glass = ball.AddComponent<T>();
            // The hand is parented to the level rather than to World.
            GameObject hand = Ui("Hand", level.transform);
            hand.AddComponent<HandSmoke>().Smoke = hand.GetComponent<ParticleSystem>();
            GameObject bar = Ui("Bar", ball.transform);
            bar.AddComponent<EffectBar>();
            // Set through reflection so one method serves both ball types, which each declare
            // public fields with these names. GetField without binding flags finds only public
            // fields.
            typeof(T).GetField("World").SetValue(glass, world);
            typeof(T).GetField("Hand").SetValue(glass, hand);
            typeof(T).GetField("EffectBar").SetValue(glass, new[] { bar });
            Fill(glass);
            // TheCup is cleared after Fill, so the ball starts in no cup instead of in a UI object
            // Fill made.
            typeof(T).GetField("TheCup").SetValue(glass, null);
            // The light starts off; the dark-level test checks that it turns on.
            if (glass is GlassBall levelBall) levelBall.LightImage[0].SetActive(false);
            return glass;
        }

        /// <summary>What physics delivers when the ball falls on this object.</summary>
        public static void Hit(MonoBehaviour ball, GameObject target, float seconds = 0.5f)
        {
            // A Collision2D around the target is sent as the OnCollisionEnter2D message, as
            // physics would deliver it. The host then runs for the given seconds so the reaction
            // plays out.
            ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(target));
            Host.Seconds(seconds);
        }

        /// <summary>The ball falls into this cup: it hits the cup's bottom.</summary>
        public static void Land(MonoBehaviour ball, GameObject cup, float seconds = 0.5f)
        {
            // Finds the first descendant whose tag ends in Buttom: FirstCupButtom, TopCupButtom or
            // CupButtom, as FloorPrefab tags them.
            Hit(ball, cup.GetComponentsInChildren<Transform>().First(part => part.tag.EndsWith("Buttom")).gameObject, seconds);
        }

        /// <summary>The shoot button pressed.</summary>
        public void Shoot(float seconds)
        {
            Host.PointerDown(Scene.ShootButton.GetComponent<UnityEngine.EventSystems.EventTrigger>());
            Host.Seconds(seconds);
        }

        /// <summary>A rocket or balloon prefab: the carrier sits on a child, with its collider and bars.</summary>
        static GameObject Carrier<T>(string name) where T : MonoBehaviour
        {
            // The prefab root holds nothing itself. A body child carries a trigger collider and
            // the carrier component, and is tagged with the carrier's name.
            GameObject prefab = Host.Prefab(name);
            GameObject body = Ui(name + "Body", prefab.transform);
            body.transform.tag = name;
            body.AddComponent<CircleCollider2D>().isTrigger = true;
            T carrier = body.AddComponent<T>();
            if (carrier is Rocket rocket) rocket.Smoke = body.GetComponent<ParticleSystem>();
            Fill(carrier);
            // EffectBar is read by reflection after Fill has made its nine objects, and each gets
            // an EffectBar component.
            foreach (GameObject bar in (GameObject[])typeof(T).GetField("EffectBar").GetValue(carrier)) bar.AddComponent<EffectBar>();
            // Cleared so the carrier starts attached to no cup.
            typeof(T).GetField("TheCup").SetValue(carrier, null);
            return prefab;
        }

        /// <summary>
        /// A floor prefab of one kind, as FloorType indexes them: 0 the first cup, 1 the top cup,
        /// 2 basic, 3 narrow, 4 fast, 5 tilted, 6 high (two floors), 7 moving, 8 blocked.
        /// </summary>
        static GameObject FloorPrefab(int kind, int cocktailType)
        {
            // Each floor has a 200 by 200 Cup tagged Cup, a Bottom whose tag tells landing code
            // which cup kind it is, and a FloorObject tagged Floor that a missed ball hits.
            GameObject floor = Host.Prefab("Floor" + kind);
            FloorData data = floor.AddComponent<FloorData>();
            data.cupType = kind;
            data.Cup = Host.Create("Cup", floor.transform);
            data.Cup.transform.tag = "Cup";
            ((RectTransform)data.Cup.transform).sizeDelta = new Vector2(200f, 200f);
            GameObject bottom = Host.Create("Bottom", data.Cup.transform);
            bottom.transform.tag = kind == 0 ? "FirstCupButtom" : kind == 1 ? "TopCupButtom" : "CupButtom";
            bottom.AddComponent<BoxCollider2D>();
            GameObject floorObject = Ui("FloorObject", floor.transform);
            floorObject.transform.tag = "Floor";
            floorObject.AddComponent<BoxCollider2D>();
            Floor floorPart = floorObject.AddComponent<Floor>();
            floorPart.CupCollidersBox = new[] { Ui("EdgeBox", data.Cup.transform) };
            floorPart.CupCollidersBox[0].AddComponent<BoxCollider2D>();
            floorPart.CupCollidersCircle = new[] { Ui("EdgeCircle", data.Cup.transform) };
            floorPart.CupCollidersCircle[0].AddComponent<CircleCollider2D>();
            Fill(floorPart);
            // Only kind 7 gets MovingCup, and it is added before PlayerCup.
            if (kind == 7) data.Cup.AddComponent<MovingCup>();
            PlayerCup cup = data.Cup.AddComponent<PlayerCup>();
            cup.Floor = floorObject;
            // Exactly one flag is true per kind: 0 first, 3 narrow, 4 fast, 5 tilt, 6 high, 8
            // block. Kinds 1, 2 and 7 set none.
            cup.ifFirst = kind == 0;
            cup.ifNarrow = kind == 3;
            cup.ifFast = kind == 4;
            cup.ifTilt = kind == 5;
            cup.ifHigh = kind == 6;
            cup.ifBlock = kind == 8;
            Fill(cup);
            // Rocket and spring are cleared after Fill, so a cup carries neither until the game
            // places one.
            cup.CupRocket = null;
            cup.CupSpring = null;
            // Only top cups get TopAni, carrying the cocktail type given by the caller's loop.
            if (kind == 1) Fill(data.Cup.AddComponent<TopAni>()).CocktailType = cocktailType;
            data.FloorText = Ui("FloorText", floor.transform).GetComponent<Text>();
            Fill(data);
            return floor;
        }

        static GameObject WindZone(bool toLeft)
        {
            GameObject zone = Host.Prefab(toLeft ? "WindLeft" : "WindRight");
            zone.AddComponent<BoxCollider2D>().isTrigger = true;
            zone.AddComponent<WindZoneScript>().toLeft = toLeft;
            return zone;
        }

        /// <summary>A UI object as the scene's are: image, text, button, shadow, scroll view and particles, with one child.</summary>
        public static GameObject Ui(string name, Transform parent, bool withChild = true)
        {
            // Every common UI component goes on each object, so whatever component the game asks
            // for is found. The child is made with withChild false, so the recursion stops one
            // level down.
            GameObject go = Host.Create(name, parent);
            go.AddComponent<Image>();
            go.AddComponent<Text>();
            go.AddComponent<Button>();
            go.AddComponent<Shadow>();
            go.AddComponent<ScrollRect>();
            go.AddComponent<ParticleSystem>();
            if (withChild) Ui(name + "Child", go.transform, false);
            return go;
        }

        /// <summary>Children by index, as a prefab's hierarchy has them: counts per level.</summary>
        public static void Children(Transform parent, params int[] counts)
        {
            // Makes counts[0] children at this level and gives each one the remaining counts.
            // Children(t, 7, 4, 1) makes 7 + 28 + 28 objects. At least one count is needed.
            for (int i = 0; i < counts[0]; i++)
            {
                GameObject child = Ui(parent.name + "." + i, parent, false);
                if (counts.Length > 1) Children(child.transform, counts.Skip(1).ToArray());
            }
        }

        /// <summary>Gives every empty inspector field of these kinds an object, as the scene would.</summary>
        public static T Fill<T>(T component) where T : MonoBehaviour
        {
            // Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly
            // means each inherited field is visited once, on the type that declares it.
            for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields the inspector would show are handled: public ones or ones marked
                    // SerializeField.
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                    object value = field.GetValue(component);
                    // Non-null values are kept, except empty arrays, which count as unset.
                    if (value != null && !(value is Array empty && empty.Length == 0)) continue;
                    string name = component.name + "." + field.Name;
                    // Names are component.field for traceability. Arrays get nine items each,
                    // matching nine maps, floor kinds and cocktails.
                    if (field.FieldType == typeof(GameObject)) field.SetValue(component, Ui(name, component.transform));
                    else if (field.FieldType == typeof(GameObject[])) field.SetValue(component, Enumerable.Range(0, 9).Select(i => Ui(name + i, component.transform)).ToArray());
                    else if (field.FieldType == typeof(Sprite)) field.SetValue(component, NewSprite());
                    else if (field.FieldType == typeof(Sprite[])) field.SetValue(component, Enumerable.Range(0, 9).Select(i => NewSprite()).ToArray());
                    else if (field.FieldType == typeof(AudioClip)) field.SetValue(component, new AudioClip(field.Name));
                    else if (field.FieldType == typeof(AudioClip[])) field.SetValue(component, Enumerable.Range(0, 9).Select(i => new AudioClip(field.Name + i)).ToArray());
                }
            }
            return component;
        }

        static Sprite NewSprite()
        {
            return Sprite.Create(new Texture2D(4, 4, TextureFormat.RGB24, false), new Rect(0, 0, 4, 4), Vector2.zero);
        }
    }
}
