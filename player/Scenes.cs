/*
 * Builds each scene as a set of objects with the components and field values its scripts read,
 * since there are no scene files to load. Register maps scene names to builder methods that the
 * engine calls when a scene loads. The builders assemble objects through small helpers: Obj for
 * placement, Drawn for sprites, Label for text, Clickable for buttons and Prefab for templates
 * handed to Engine.MakePrefab. The game scene's level root holds a GameObjectPool whose templates
 * come from Prefabs, through PoolElements. Element and Breakable put together the shared parts of
 * level pieces. Every sprite is a fresh blank one.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Share;
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the objects each scene holds, with the components and inspector values that belong
    /// there, as Unity does when it loads a scene file. Missing art is a blank sprite.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The position of each name is cast to ChapterId in MainMenu, so the order sets each
        /// button's chapter and previous chapter.
        /// </summary>
        private static readonly string[] Chapters = { "Basic", "Classic", "Advance", "Royal" };

        public static void Register()
        {
            Engine.RegisterScene("SplashScene", Splash);
            Engine.RegisterScene("MainMenuScene", MainMenu);
            Engine.RegisterScene("ChapterScene", Chapter);
            Engine.RegisterScene("GameScene", Game);
            // The script sits on the same object as the button, so "click ToBeContinue METHOD"
            // reaches it.
            Engine.RegisterScene("ToBeContinueScene", () => Add<ToBeContinueScene>(Clickable(Obj("ToBeContinue"))));
            // None of the purchase screen's code is in the scripts.
            Engine.RegisterScene("PurchaseScene", () => { });
        }

        /// <summary>
        /// The position is set after parenting, so x and y are local to the parent; without a
        /// parent the object is a root. ui adds a RectTransform so the object can hold UI
        /// components.
        /// </summary>
        private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool ui = false)
        {
            var go = new GameObject(name);
            if (ui)
            {
                go.AddComponent<RectTransform>();
            }
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        private static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Gives GO a Button whose click calls a method of GO's own scripts.
        /// </summary>
        private static GameObject Clickable(GameObject go)
        {
            // Adds no listener itself. A bare click invokes only what scripts add, and "click NAME
            // METHOD" calls a script method directly.
            Add<Button>(go);
            return go;
        }

        private static Sprite Blank()
        {
            // A 100 by 100 texture at 100 pixels per unit gives a one-unit square, pivoted at its
            // centre. Each call makes a new sprite, so renaming one does not rename the others.
            return Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);
        }

        private static GameObject Drawn(string name, GameObject parent, float scale = 1)
        {
            var go = Obj(name, parent);
            Add<SpriteRenderer>(go).sprite = Blank();
            // Scales x and y alike and leaves z at 1. A scale of 5 draws a five-unit square.
            go.transform.localScale = new Vector3(scale, scale, 1);
            return go;
        }

        private static Text Label(string name, GameObject parent, string text)
        {
            var label = Add<Text>(Obj(name, parent, ui: true));
            label.text = text;
            return label;
        }

        /// <summary>
        /// Returns the object it was given, so the template can be marked inside an assignment.
        /// </summary>
        private static GameObject Prefab(GameObject go)
        {
            Engine.MakePrefab(go);
            return go;
        }

        private static void Splash()
        {
            Add<SplashScene>(Obj("Splash"));
            var music = Obj("BackgroundMusic");
            // The music manager plays through an AudioSource on its own object.
            Add<BackgroundMusicManager>(music).Source = Add<AudioSource>(music);
            Add<FPSLimiter>(Obj("FPSLimiter"));
        }

        private static void MainMenu()
        {
            var canvas = Obj("Canvas", ui: true);
            var menu = Add<MainMenuButtons>(Obj("MainMenuButtons", canvas, ui: true));
            for (var i = 0; i < Chapters.Length; i++)
            {
                var chapter = Chapters[i];
                // Buttons step down 150 units from y 300: Basic at 300, Classic at 150, Advance at
                // 0 and Royal at -150.
                var button = Obj(chapter, canvas, 0, 300 - 150 * i, true);
                Add<Image>(button).sprite = Blank();
                // chapter is declared inside the loop, so each listener passes its own chapter
                // name rather than the last one.
                Add<Button>(button).onClick.AddListener(() => menu.ButtonChooseChapterClick(chapter));
                Label("Text", button, chapter);
                var progress = Obj("Progress", button, ui: true);
                Add<Image>(progress);
                var bar = Add<ChapterButtonProgress>(progress);
                bar.chapter = (ChapterId)i;
                bar.defaultSprite = Blank();
                // The first chapter has no unlock controller. Each later one is tied to the
                // chapter just before it.
                if (i > 0)
                {
                    var enabler = Add<ChapterButtonEnabledController>(button);
                    enabler.PreviousChapterId = (ChapterId)(i - 1);
                    enabler.DisabledSprite = Blank();
                }
            }
            Add<EarthGrowing>(Obj("Earth", canvas, 0, -400, true));
            foreach (var name in new[] { "MusicOn", "SoundOn" })
            {
                // One toggle each for music and sound. The flags tell the script which setting it
                // drives.
                var toggle = Clickable(Obj(name == "MusicOn" ? "MusicButton" : "SoundButton", canvas, ui: true));
                Add<Image>(toggle);
                var check = Add<SetingsCheckButton>(toggle);
                check.ParamName = name;
                check.BackgroundMusicParam = name == "MusicOn";
                check.SoundParam = name == "SoundOn";
                check.CheckedImageSprite = Blank();
                // Named sprites let show print "Checked" or "Unchecked" instead of two identical
                // blanks.
                check.CheckedImageSprite.name = "Checked";
                check.UnCheckedImageSprite = Blank();
                check.UnCheckedImageSprite.name = "Unchecked";
            }
            var purchase = Clickable(Obj("PurchaseButton", canvas, ui: true));
            Add<PurchaseButton>(purchase);
            Add<ButtonPulse>(purchase);
            // The FPS label starts empty.
            Add<FPSScript>(Label("FPS", canvas, "").gameObject);
        }

        private static GameObject LevelButtonPrefab(string name, bool clickable)
        {
            var button = Obj(name, ui: true);
            Add<Image>(button).sprite = Blank();
            // A disabled Button makes "click" on a locked level report that the button is
            // disabled.
            Add<Button>(button).enabled = clickable;
            Add<LevelButton>(button).Text = Label("Text", button, "");
            return Prefab(button);
        }

        private static void Chapter()
        {
            var panel = Obj("LevelButtonsPanel", ui: true);
            var buttons = Add<LevelButtonsPanel>(panel);
            // Only the locked-level template gets a disabled button; the normal and completed
            // templates stay clickable.
            buttons.LevelButtonPrefab = LevelButtonPrefab("LevelButton", true);
            buttons.LevelButtonCompletedPrefab = LevelButtonPrefab("LevelButtonCompleted", true);
            buttons.LevelButtonDisablePrefab = LevelButtonPrefab("LevelButtonDisable", false);
            Add<ChapterSceneBackButton>(Clickable(Obj("BackButton", ui: true)));
        }

        private static GameObjectTypeHolder Typed(GameObject go, GameObjectTypes type)
        {
            // The type holder lets scripts, and Host's lookup of the Level object, find an object
            // by its type instead of its name.
            var holder = Add<GameObjectTypeHolder>(go);
            holder.DefaultGameObjectType = type;
            return holder;
        }

        private static void Game()
        {
            // The scene installer is built first, as a root, so Inject finds it and installs its
            // bindings before injecting the rest.
            Add<GameSceneInstaller>(Obj("GameSceneInstaller"));
            Add<Camera>(Obj("Main Camera")).orthographicSize = 50;

            // Host.Save and Host's pool lookup expect the pool and the save controller on this one
            // Level-typed object.
            var level = Obj("Level");
            Typed(level, GameObjectTypes.Level);
            Add<GameObjectPool>(level).PrefabPools = PoolElements();
            Add<LevelSaveLoadController>(level);

            // Fixed points below the centre: the charge pivot at y -40, and the electron and
            // positron boards 20 units either side at y -45.
            Typed(Obj("ChargePivotPoint", null, 0, -40), GameObjectTypes.ChargePivotPoint);
            Typed(Obj("ElectronLeftBoardPivot", null, -20, -45), GameObjectTypes.ElectronLeftBoardPivot);
            Typed(Obj("PositronRightBoardPivot", null, 20, -45), GameObjectTypes.PositronRightBoardPivot);

            var arrow = Obj("Arrow");
            Typed(arrow, GameObjectTypes.Arrow);
            var arrowController = Add<ArrowController>(arrow);
            arrowController.TriangleGameObject = Drawn("Triangle", arrow, 5);
            arrowController.RectangleGameObject = Drawn("Rectangle", arrow, 2);
            // A second object is also typed Arrow, with a dotted drawing.
            var dotArrow = Obj("ArrowDot");
            Typed(dotArrow, GameObjectTypes.Arrow);
            var dots = Add<ArrowDotController>(dotArrow);
            dots.TriangleGameObject = Drawn("Triangle", dotArrow, 5);
            // Dot and cursor templates are roots, not children of the arrow.
            dots.DotGameObject = Prefab(Drawn("Dot", null));
            dots.cursorPrefab = Prefab(Drawn("Cursor", null));

            var canvas = Obj("Canvas", ui: true);
            var angle = Obj("AngleField", canvas, ui: true);
            Add<InputField>(angle);
            Add<ArrowAngleTextController>(angle);
            var length = Obj("LengthField", canvas, ui: true);
            Add<InputField>(length);
            Add<ArrowLengthTextController>(length);
            var energy = Obj("LaunchEnergyBar", canvas, ui: true);
            ((RectTransform)energy.transform).sizeDelta = new Vector2(768, 40);
            Add<LaunchEnergyProgressBar>(energy);
            var progress = Obj("ProgressBar", canvas, ui: true);
            ((RectTransform)progress.transform).sizeDelta = new Vector2(0, 40);
            Add<GameProgressPanel>(progress);

            var panel = Obj("CommandPanel", canvas, ui: true);
            var commands = Add<CommandPanelController>(panel);
            // Each command button calls the matching method of the panel controller.
            Add<Button>(Obj("LeftButton", panel, ui: true)).onClick.AddListener(commands.OnLeftButtonPressed);
            Add<Button>(Obj("LaunchButton", panel, ui: true)).onClick.AddListener(commands.OnLaunchButtonPressed);
            Add<Button>(Obj("RightButton", panel, ui: true)).onClick.AddListener(commands.OnRightButtonPressed);
            var bomb = Obj("BombButton", canvas, ui: true);
            Typed(bomb, GameObjectTypes.BombButton);
            Add<Button>(bomb).onClick.AddListener(commands.OnBombButtonPressed);
            Add<GameGetBombElementsPosition>(bomb);
            Add<GameExplodeButtonPosition>(Obj("ExplodeButton", canvas, ui: true));
            Add<GameGet2XElementsButtonPosition>(Obj("X2Button", canvas, ui: true));
            Add<StatusPanelPosition>(Obj("StatusPanel", canvas, ui: true));

            var hints = Obj("Hints", canvas, ui: true);
            // Tapping hides the hint label, which is the only object listed.
            Add<HideByTap>(hints).HideObjects = new List<GameObject> { Label("HintText", hints, "Drag the arrow to aim").gameObject };

            var win = Obj("WinPanel", null, 0, -60);
            Add<GameCanvasSlide>(win);
            var appear = Add<GameWinLebelAppear>(win);
            // The win label and its shadow start inactive until the win animation shows them.
            appear.LabelObject = Label("WinLabel", win, "Level complete").gameObject;
            appear.ShadowObject = Label("WinLabelShadow", win, "Level complete").gameObject;
            appear.LabelObject.SetActive(false);
            appear.ShadowObject.SetActive(false);
            // The Next button has no listener here; its scene change lives in GoToScene.
            Add<GoToScene>(Clickable(Obj("NextButton", win, ui: true)));
            Add<WinToolbarButtonPosition>(Obj("WinToolbarButton", win, 100, 0, true));

            // Last, so the objects it sets going (fields, panel, arrows) have started first.
            Add<GameSceneStarter>(Obj("GameSceneStarter"));
        }

        private static GameObjectPool.PoolElement[] PoolElements()
        {
            var elements = new List<GameObjectPool.PoolElement>();
            foreach (var pair in Prefabs())
            {
                // Each type starts with two pooled copies of its template.
                elements.Add(new GameObjectPool.PoolElement { GameObjectType = pair.Key, Prefab = Prefab(pair.Value), InitialCount = 2 });
            }
            return elements.ToArray();
        }

        /// <summary>
        /// One template per element type. Each key is assigned once, so no template replaces
        /// another.
        /// </summary>
        private static Dictionary<GameObjectTypes, GameObject> Prefabs()
        {
            var prefabs = new Dictionary<GameObjectTypes, GameObject>();

            // The three enemy kinds share a body, a circle collider, a ray and an explosion.
            foreach (var type in new[] { GameObjectTypes.Enemy, GameObjectTypes.EnemySphere, GameObjectTypes.EnemyRing })
            {
                var enemy = Element(type, typeof(SaveLoadShareWrapper), "Circle");
                Add<EnemyCollisionController2>(enemy);
                Add<ParticleSystem>(Obj("Explosion Particle System", enemy));
                Drawn("Back", enemy);
                Drawn("Shadow", enemy);
                Drawn("Ring", enemy);
                Add<EnemyRayController>(Drawn("Ray", enemy));
                if (type == GameObjectTypes.EnemyRing)
                {
                    // The ring rises once and is set for 8 seconds. The other kinds move in small
                    // steps as enemies.
                    var rising = Add<EnemyUpMovingAndDestroy>(enemy);
                    rising.IsOn = true;
                    rising.cyclicMove = false;
                    rising.destroyTime = 8;
                }
                else
                {
                    Add<EnemySmallMovingScript>(enemy).IsEnemy = true;
                }
                if (type == GameObjectTypes.EnemySphere)
                {
                    // Only the sphere kind gets a second circle collider, on a child.
                    var sphere = Obj("SphereCollider", enemy);
                    Add<CircleCollider2D>(sphere);
                    Add<EnemySphereCollider>(sphere);
                }
                prefabs[type] = enemy;
            }

            var ufo = Element(GameObjectTypes.UFOSphere, typeof(SaveLoadShareWrapper), "Circle");
            Add<EnemyCollisionController>(ufo);
            Add<EnemySmallMovingScript>(ufo);
            // The glow starts hidden.
            Drawn("Glow", ufo).GetComponent<SpriteRenderer>().enabled = false;
            prefabs[GameObjectTypes.UFOSphere] = ufo;

            var trap = Element(GameObjectTypes.Trap, typeof(SaveLoadShareWrapper), "Box");
            Add<EnemyCollisionController3>(trap);
            Drawn("Turbine", trap);
            // The indicator starts off.
            Drawn("IndicatorOn", trap).GetComponent<SpriteRenderer>().enabled = false;
            prefabs[GameObjectTypes.Trap] = trap;

            foreach (var type in new[] { GameObjectTypes.Wall, GameObjectTypes.WallBox })
            {
                var wall = Breakable(Element(type, typeof(SaveLoadRectWrapper), "Box"), typeof(WallDestroy));
                if (type == GameObjectTypes.Wall)
                {
                    // A plain wall rotates. A box wall moves 5 units up at speed 0.5 each way.
                    Add<RotateController>(wall);
                }
                else
                {
                    var move = Add<MoveScript>(wall);
                    move.ShiftPosition = new Vector2(0, 5);
                    move.Speed1 = 0.5f;
                    move.Speed2 = 0.5f;
                }
                prefabs[type] = wall;
            }

            // The stone has a polygon collider and explodes, but is not breakable.
            var stone = Element(GameObjectTypes.SotyStone, typeof(SaveLoadRectWrapper), "Polygon");
            Add<CollisionController>(stone);
            Add<ExplodeParticleSystemController>(stone);
            Add<ParticleSystem>(Obj("Explode Particle System", stone));
            prefabs[GameObjectTypes.SotyStone] = stone;

            foreach (var type in new[] { GameObjectTypes.Mirror, GameObjectTypes.PinkMirror })
            {
                var mirror = Breakable(Element(type, typeof(SaveLoadRectWrapper), "Polygon"), typeof(MirrorDestroy));
                if (type == GameObjectTypes.Mirror)
                {
                    Add<RotateController>(mirror);
                    Add<JumpMovingScript>(mirror);
                }
                else
                {
                    // The pink mirror closes like jaws between two pivots 0.3 units to each side.
                    Add<JawsMovingScript>(mirror);
                    Obj("Pivot1", mirror, -0.3f);
                    Obj("Pivot2", mirror, 0.3f);
                }
                prefabs[type] = mirror;
            }

            // The container has no collider of its own. Its mirror pieces are breakable,
            // box-collided templates.
            var container = Element(GameObjectTypes.MirrorContainer, typeof(SaveLoadMirrorContainerWrapper), null);
            var piece = Breakable(Drawn("MirrorPiece", null), typeof(MirrorDestroy));
            Add<BoxCollider2D>(piece);
            Add<EnemySmallMovingScript>(piece);
            Add<MirrorContainer>(container).MirrorPrefab = Prefab(piece);
            prefabs[GameObjectTypes.MirrorContainer] = container;

            var accelerator = Element(GameObjectTypes.SpeedAccelerator, typeof(SaveLoadRectWrapper), "Box");
            var blink = Add<AcceleratorController>(accelerator);
            blink.go_sprites = Drawn("Sprites1", accelerator);
            blink.go_sprites2 = Drawn("Sprites2", accelerator);
            prefabs[GameObjectTypes.SpeedAccelerator] = accelerator;

            var lightning = Element(GameObjectTypes.Lightning, typeof(SaveLoadRectWrapper), "Box");
            var bolt = Add<LightingController>(lightning);
            bolt.go_lightning = Drawn("Bolt", lightning);
            // Three separate blanks named Bolt1 to Bolt3, so show can tell the lightning frames
            // apart.
            bolt.spriteArr = new[] { Blank(), Blank(), Blank() };
            for (var i = 0; i < bolt.spriteArr.Length; i++)
            {
                bolt.spriteArr[i].name = "Bolt" + (i + 1);
            }
            prefabs[GameObjectTypes.Lightning] = lightning;

            var electron = Element(GameObjectTypes.Electron, typeof(SaveLoadChargeWrapper), "Circle");
            Add<ElectronController>(electron);
            Add<CollisionController>(electron);
            prefabs[GameObjectTypes.Electron] = electron;
            var positron = Element(GameObjectTypes.Positron, typeof(SaveLoadChargeWrapper), "Circle");
            Add<PositronController>(positron);
            Add<CollisionController>(positron);
            prefabs[GameObjectTypes.Positron] = positron;

            // The neutron gets the charge scripts and two particle systems on top of its save
            // wrapper.
            var neutron = Element(GameObjectTypes.Neutron, typeof(SaveLoadChargeWrapper), "Circle");
            Add<ChargeController>(neutron);
            Add<ChargeAnimator>(neutron);
            Add<NeutronController>(neutron);
            Add<OnDisableController>(neutron);
            Add<ParticleSystem>(Obj("Particle System Collider Dust", neutron));
            Add<ParticleSystem>(Obj("Particle System", neutron));
            prefabs[GameObjectTypes.Neutron] = neutron;

            // Launched charges are built directly, not through Element, so they carry no save
            // wrapper. They are three units wide and have a collider and rigidbody. The electron
            // and bomb charges use ElectronController.
            foreach (var type in new[] { GameObjectTypes.ElectronCharge, GameObjectTypes.PositronCharge, GameObjectTypes.BombCharge })
            {
                var charge = Drawn(type.ToString(), null, 3);
                Typed(charge, type);
                Add<CircleCollider2D>(charge);
                Add<Rigidbody2D>(charge);
                if (type == GameObjectTypes.PositronCharge)
                {
                    Add<PositronController>(charge);
                }
                else
                {
                    Add<ElectronController>(charge);
                }
                Add<ChargeObjectController>(charge);
                Add<ChargeAnimator>(charge);
                Add<ParticleSystemController>(charge);
                Add<OnDisableController>(charge);
                Add<ParticleSystem>(Obj("Particle System Collider Dust", charge));
                Add<ParticleSystem>(Obj("Particle System Collider Spark", charge));
                Add<ParticleSystem>(Obj("Particle System", charge));
                if (type == GameObjectTypes.BombCharge)
                {
                    // Only the bomb charge gets an explosion.
                    Add<ExplodeParticleSystemController>(charge);
                    Add<ParticleSystem>(Obj("Explode Particle System", charge));
                }
                prefabs[type] = charge;
            }
            return prefabs;
        }

        /// <summary>
        /// A level element: sprite, collider of the given shape, type holder and save wrapper.
        /// </summary>
        private static GameObject Element(GameObjectTypes type, System.Type wrapper, string collider)
        {
            // The object is named after its type, so "Wall" or "Electron" is what Find matches.
            var go = Drawn(type.ToString(), null);
            Typed(go, type);
            go.AddComponent(wrapper);
            if (collider != null)
            {
                // Builds an assembly-qualified name in the Stubs assembly: "Box" becomes
                // "UnityEngine.BoxCollider2D, Stubs". A null shape adds no collider.
                go.AddComponent(System.Type.GetType("UnityEngine." + collider + "Collider2D, Stubs"));
            }
            return go;
        }

        /// <summary>
        /// A wall or mirror that breaks: collisions, and the break script (WallDestroy or
        /// MirrorDestroy) with its body, shadow and particle system.
        /// </summary>
        private static GameObject Breakable(GameObject go, System.Type breaker)
        {
            Add<CollisionController>(go);
            var destroy = go.AddComponent(breaker);
            // The fields are looked up by name, so both breaker types need public instance fields
            // named MirrorBody, MirrorShadow and ParticleSystem. The last one receives the
            // particle system's GameObject, not the component.
            breaker.GetField("MirrorBody").SetValue(destroy, Drawn("Body", go));
            breaker.GetField("MirrorShadow").SetValue(destroy, Drawn("Shadow", go));
            var particles = Obj("Particle System", go);
            Add<ParticleSystem>(particles);
            breaker.GetField("ParticleSystem").SetValue(destroy, particles);
            return go;
        }
    }
}
