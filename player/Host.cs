/*
 * Runs the game's scripts with no Unity player behind them and reports what happens as text lines.
 * The constructor builds the global container and subscribes Inject to Engine.SceneBuilt, so each
 * scene the engine builds gets a fresh child container. Execute splits a command line, Run turns
 * it into a click, drag, key, contact, event or query, and any command that changes the game ends
 * with Step, which runs one frame and prints errors, scene changes and quit. Inject and Step share
 * the loaded flag. Find resolves object names for most commands, Publish builds event calls by
 * reflection, and Save and ShowScene print the level and the scene tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Interfaces;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Level;
using Assets.Scripts.Managers;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Plays Unity's part: runs GlobalInstaller once, gives each scene a child container with its
    /// installers and injects every component of it, ticks frames, and turns the user's commands
    /// into the clicks, drags, keys and contacts Unity would deliver.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Every report goes to this writer: logs, errors, scene names and command results.
        /// </summary>
        private readonly TextWriter output;
        /// <summary>
        /// Parent of each scene container. It is filled once by GlobalInstaller and outlives scene
        /// loads, so global bindings resolve from every scene.
        /// </summary>
        private readonly DiContainer global = new DiContainer();
        /// <summary>
        /// Inject sets this when a scene is built, and Step clears it after printing the scene
        /// name, so each load is reported once, at the end of the frame it happened in.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Order matters here. The engine is reset before this constructor creates any object,
        /// logging is routed to the output, and the global bindings exist before the SceneBuilt
        /// subscription lets any scene be injected.
        /// </summary>
        public Host(TextWriter output, string prefsPath = null)
        {
            this.output = output;
            Engine.Reset();
            PlayerPrefs.FilePath = prefsPath;
            Engine.Log = message => output.WriteLine("log: " + message);
            var project = new GameObject("ProjectContext");
            // Keeps the project context and its installer out of scene unloading, as Unity's
            // DontDestroyOnLoad does.
            Object.DontDestroyOnLoad(project);
            var installer = project.AddComponent<GlobalInstaller>();
            // No Zenject context runs here, so the installer gets its container by hand before
            // InstallBindings is called.
            installer.Container = global;
            installer.InstallBindings();
            // Scene builders must be registered before Start asks the engine to load the splash
            // scene.
            Scenes.Register();
            Engine.SceneBuilt += Inject;
        }

        /// <summary>
        /// The current scene's container.
        /// </summary>
        public DiContainer Container { get; private set; }

        public bool Quit { get; private set; }

        /// <summary>
        /// Loads the first scene and runs one frame, so its name is printed before any command is
        /// read.
        /// </summary>
        public void Start()
        {
            Application.LoadLevel("SplashScene");
            Step();
        }

        /// <summary>
        /// Handler for Engine.SceneBuilt. It gives the new scene a child of the global container,
        /// so scene bindings can use global ones but not the other way round.
        /// </summary>
        private void Inject(string sceneName)
        {
            loaded = true;
            Container = new DiContainer(global);
            // Includes inactive objects, so pooled or hidden components are injected too.
            var behaviours = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToList();
            // Installers run first, so their bindings exist before any other component is
            // injected. An installer whose Container is already set is skipped, which keeps one
            // installer from binding into a second container.
            foreach (var installer in behaviours.OfType<MonoInstaller>().Where(i => i.Container == null))
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
            // Installers only bind and are not injected themselves.
            foreach (var behaviour in behaviours.Where(b => !(b is MonoInstaller)))
            {
                Container.Inject(behaviour);
            }
        }

        /// <summary>
        /// One frame, then what changed: a new scene, script errors, a request to quit.
        /// </summary>
        private void Step()
        {
            // Script exceptions raised during the frame are gathered in Engine.Errors. They are
            // printed and then cleared, so the next frame does not print them again.
            Engine.Frame();
            foreach (var error in Engine.Errors)
            {
                WriteError(error);
            }
            Engine.Errors.Clear();
            if (loaded)
            {
                loaded = false;
                output.WriteLine("scene: " + Application.loadedLevelName);
            }
            // Once the game asks to quit, Quit stays true and the reading loop in Main stops.
            if (Engine.QuitRequested)
            {
                Quit = true;
                output.WriteLine("quit");
            }
        }

        /// <summary>
        /// Runs one command line; each ends with one frame.
        /// </summary>
        public void Execute(string line)
        {
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops runs
            // of it. So "click   Launch" gives two words, and a blank line gives none.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are ignored and do not advance a frame.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            // A failing command is printed as an error line instead of ending the program. When
            // Run throws, no frame is run for that line.
            try
            {
                if (Run(words, line))
                {
                    Step();
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }
        }

        private void WriteError(Exception e)
        {
            // Only the first inner exception is shown, in parentheses after the outer message.
            output.WriteLine("error: " + e.Message + (e.InnerException == null ? "" : " (" + e.InnerException.Message + ")"));
        }

        /// <summary>
        /// Returns whether Execute should follow the command with a frame. show, save and quit
        /// return false, so inspecting the game never advances time. Missing words throw an index
        /// error, which Execute prints.
        /// </summary>
        private bool Run(string[] w, string line)
        {
            switch (w[0])
            {
                case "wait":
                    // The frame count is seconds divided by the frame time, rounded. The loop runs
                    // one frame fewer and Execute runs the last one. With a frame time of 0.02 and
                    // "wait 0.1", that gives 5 frames: this loop runs 4 and Execute runs the
                    // fifth. Any count of 1 or less still gets Execute's single frame.
                    for (var i = (int)Math.Round(Number(w[1]) / Time.FrameTime); i > 1 && !Quit; i--)
                    {
                        Step();
                    }
                    // After a quit, no further frame is requested.
                    return !Quit;
                case "click":
                    // The target must be active. A missing or disabled button is reported, yet a
                    // frame still passes.
                    var target = Find(w[1], true);
                    var button = target.GetComponent<Button>();
                    if (button == null || !button.enabled)
                    {
                        output.WriteLine(w[1] + (button == null ? ": not a button" : ": the button is disabled"));
                        return true;
                    }
                    // A bare click invokes the button's listeners. "click NAME METHOD ARGS"
                    // instead calls METHOD on the object's scripts with the remaining words as
                    // strings.
                    if (w.Length == 2)
                    {
                        button.onClick.Invoke();
                    }
                    else
                    {
                        Send(target, w[2], w.Skip(3).Cast<object>().ToArray());
                    }
                    return true;
                case "type":
                    var field = Find(w[1], true);
                    // Words from the fourth on are joined with single spaces, so repeated spaces
                    // in the typed text collapse to one.
                    var text = string.Join(" ", w.Skip(3));
                    // The field's text is set before the method in the third word is called with
                    // the same text, so a handler that reads the field sees the new value.
                    field.GetComponent<InputField>().text = text;
                    Send(field, w[2], text);
                    return true;
                case "drag":
                    // Only the delta is filled in. The two numbers are pixels in x and y.
                    Send(Find(w[1], true), "OnDrag", new PointerEventData { delta = new Vector2(Number(w[2]), Number(w[3])) });
                    return true;
                case "key":
                    // Key names are matched against KeyCode without regard to case, so "space" and
                    // "Space" both work.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    return true;
                case "hit":
                    // The struck object (second word) may be inactive, but the striking object
                    // (first word) must be active, and both need an enabled 2D collider.
                    var other = Find(w[2], false);
                    var hit = Find(w[1], true);
                    if (!Touchable(hit) || !Touchable(other))
                    {
                        output.WriteLine("no contact: a collider is off");
                        return true;
                    }
                    // A trigger is tried first. Only when no script takes OnTriggerEnter2D is a
                    // collision sent, and that one must find a receiver or Send throws.
                    if (Engine.Send(hit, "OnTriggerEnter2D", other.GetComponent<Collider2D>()) == 0)
                    {
                        Send(hit, "OnCollisionEnter2D", new Collision2D(other));
                    }
                    return true;
                case "leave":
                    // Unlike hit, leave does not check that the colliders are enabled.
                    Send(Find(w[1], true), "OnTriggerExit2D", Find(w[2], false).GetComponent<Collider2D>());
                    return true;
                case "send":
                    Publish(w.Skip(1).ToList());
                    return true;
                case "show":
                    ShowScene(w.Length > 1 ? Find(w[1], false) : null);
                    return false;
                case "save":
                    output.WriteLine(Save());
                    return false;
                case "download":
                    Download(w[1], w[2]);
                    return true;
                case "screen":
                    Screen.SetResolution((int)Number(w[1]), (int)Number(w[2]), false);
                    return true;
                case "quit":
                    Quit = true;
                    return false;
                default:
                    throw new ArgumentException("unknown command " + w[0] + "; see README for the commands");
            }
        }

        /// <summary>
        /// Only an object with an enabled 2D collider takes part in a contact.
        /// </summary>
        private static bool Touchable(GameObject go)
        {
            // Any one enabled Collider2D among the object's colliders is enough.
            return go.GetComponents<Collider2D>().Any(c => c.enabled);
        }

        private static float Number(string text)
        {
            // The invariant culture makes "0.5" parse the same on every system locale.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A zero count from Engine.Send is taken to mean no script had METHOD with that many
        /// arguments, and becomes an error instead of a silent no-op.
        /// </summary>
        private void Send(GameObject go, string method, params object[] args)
        {
            if (Engine.Send(go, method, args) == 0)
            {
                throw new ArgumentException(go.name + " has no " + method + " taking " + args.Length + " argument(s)");
            }
        }

        /// <summary>
        /// An object of the scene by name: NAME, NAME#N for the Nth of that name, or PARENT/N for
        /// the Nth child. Active objects come first; inactive ones only where allowed.
        /// </summary>
        public GameObject Find(string spec, bool activeOnly)
        {
            // Gathers every object under the scene roots, keeps only active ones when asked, then
            // sorts active before inactive. OrderBy is stable, so within each group the objects
            // stay in tree order, and NAME#N counts active matches before inactive ones.
            var all = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject)
                .Where(g => !activeOnly || g.activeInHierarchy)
                .OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
            GameObject found;
            var slash = spec.LastIndexOf('/');
            var hash = spec.LastIndexOf('#');
            // A slash at position 0 is not a path. LastIndexOf with a recursive parent lookup
            // reads "A/2/1" as the first child of A's second child. N is 1-based, and the parent
            // may be inactive.
            if (slash > 0)
            {
                var parent = Find(spec.Substring(0, slash), false);
                var index = int.Parse(spec.Substring(slash + 1)) - 1;
                // An index out of range gives null, which is reported below as a missing object.
                found = index >= 0 && index < parent.transform.childCount ? parent.transform.GetChild(index).gameObject : null;
            }
            else
            {
                var name = hash > 0 ? spec.Substring(0, hash) : spec;
                // Without #N the first match is taken. "Wall#2" skips one "Wall" and takes the
                // next.
                var index = hash > 0 ? int.Parse(spec.Substring(hash + 1)) - 1 : 0;
                found = all.Where(g => g.name == name).Skip(index).FirstOrDefault();
            }
            // A child found through a path can be inactive, so activeOnly is checked again here.
            if (found == null || (activeOnly && !found.activeInHierarchy))
            {
                throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object " + spec);
            }
            return found;
        }

        /// <summary>
        /// send EVENT [ARG...] [to OBJECT]: publishes an event that only code outside the scripts
        /// publishes, to everyone or to OBJECT's handlers.
        /// </summary>
        private void Publish(List<string> words)
        {
            GameObject target = null;
            // A trailing "to OBJECT" is cut off before the arguments are read. The count must
            // exceed 2, so the event name itself is never taken as the target.
            if (words.Count > 2 && words[words.Count - 2] == "to")
            {
                target = Find(words[words.Count - 1], true);
                words.RemoveRange(words.Count - 2, 2);
            }
            // An event is found by simple class name in the scripts' assembly. It must be concrete
            // and carry a public static Tag field, which may be inherited.
            var eventType = typeof(GameSceneStarter).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == words[0] && !t.IsAbstract && t.GetField("Tag", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy) != null);
            if (eventType == null)
            {
                throw new ArgumentException("no event " + words[0]);
            }
            // Skips the first generic argument of the event's base class; the rest are the payload
            // types, in the order the words must give them.
            var argTypes = eventType.BaseType.GetGenericArguments().Skip(1).ToArray();
            // The event's Tag is the first value passed to Publish.
            var values = new List<object> { eventType.GetField("Tag", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null) };
            var next = 1;
            foreach (var type in argTypes)
            {
                // The level's pool and an Action are not read from words. The Action returns the
                // "to" target to the level pool, or null when there is none.
                if (type == typeof(IGameObjectPool<GameObjectTypes>))
                {
                    values.Add(LevelPool());
                }
                else if (type == typeof(Action))
                {
                    var returned = target;
                    values.Add((Action)(() => LevelPool().ReturnObjectToPool(returned)));
                }
                else if (next >= words.Count)
                {
                    throw new ArgumentException(words[0] + " takes " + string.Join(", ", argTypes.Select(t => t.Name)));
                }
                else if (type == typeof(GameObject))
                {
                    // A GameObject argument may name an inactive object. Enum values parse without
                    // regard to case, and anything else is converted with the invariant culture.
                    // Extra words are ignored.
                    values.Add(Find(words[next++], false));
                }
                else if (type.IsEnum)
                {
                    values.Add(Enum.Parse(type, words[next++], true));
                }
                else
                {
                    values.Add(Convert.ChangeType(words[next++], type, CultureInfo.InvariantCulture));
                }
            }
            // Picks the Publish overload with one generic parameter per payload type plus the
            // event. Its first parameter is a GameObject for a targeted send, or generic for a
            // broadcast. Single throws unless exactly one overload matches.
            var publish = typeof(IEventAggregator).GetMethods().Single(m => m.Name == "Publish"
                && m.GetGenericArguments().Length == argTypes.Length + 1
                && (target == null ? m.GetParameters()[0].ParameterType.IsGenericParameter : m.GetParameters()[0].ParameterType == typeof(GameObject)));
            if (target != null)
            {
                // For a targeted send, the target comes before the Tag.
                values.Insert(0, target);
            }
            // DoNotWrapExceptions lets a handler's exception reach Execute as it is, so its own
            // message is printed instead of a reflection wrapper's.
            publish.MakeGenericMethod(new[] { eventType }.Concat(argTypes).ToArray())
                .Invoke(global.Resolve<IEventAggregator>(), BindingFlags.DoNotWrapExceptions, null, values.ToArray(), null);
        }

        /// <summary>
        /// Resolved from the current scene's container, so this works only while a scene that
        /// caches the Level object is loaded.
        /// </summary>
        private GameObject LevelRoot()
        {
            return Container.Resolve<IGenericGameObjectCache<GameObjectTypes>>().GetSingleGameObjectChecked(GameObjectTypes.Level);
        }

        private IGameObjectPool<GameObjectTypes> LevelPool()
        {
            return LevelRoot().GetInterfaceChecked<IGameObjectPool<GameObjectTypes>>();
        }

        /// <summary>
        /// The loaded level as JSON: every active element through its ISaveWrapper, then GameLevel.Save.
        /// </summary>
        public string Save()
        {
            // Only direct children of the level root are saved, in transform order. Each must be
            // active itself and carry an ISaveWrapper.
            var root = LevelRoot();
            var controller = root.GetComponent<LevelSaveLoadController>();
            var elements = new List<Dictionary<string, object>>();
            foreach (Transform child in root.transform)
            {
                var wrapper = child.GetComponent<ISaveWrapper>();
                if (child.gameObject.activeSelf && wrapper != null)
                {
                    elements.Add(wrapper.Save());
                }
            }
            var level = new Dictionary<string, object>();
            // The level's charges, win state and demo data come from the LevelSaveLoadController
            // on the level root. GameLevel.Save fills the dictionary, and System.Text.Json turns
            // it into one line.
            new GameLevel(controller.ChargeCounts, controller.Win, controller.IsDemo, controller.DemoCommands).Save(level, elements);
            return JsonSerializer.Serialize(level);
        }

        private void Download(string uri, string path)
        {
            // The callback only prints and sets done. Polling CallResultHandlersIfDownloaded on
            // this thread gives the manager the chance to run it.
            var manager = global.Resolve<FileDownloadManagerUnity>();
            var done = false;
            manager.Download(uri, path, 0, (m, success, u, local) =>
            {
                output.WriteLine("downloaded " + u + " to " + local + ": " + (success ? "ok" : "failed"));
                done = true;
            }, true, false, false);
            // Polls every 10 ms for at most 500 rounds, about five seconds. A download still
            // unfinished by then prints nothing, and the command still ends with a frame.
            for (var i = 0; i < 500 && !done; i++)
            {
                Thread.Sleep(10);
                manager.CallResultHandlersIfDownloaded();
            }
            // One more poll after the loop, regardless of whether done was already set.
            Thread.Sleep(20);
            manager.CallResultHandlersIfDownloaded();
        }

        /// <summary>
        /// With an object, prints it and its whole subtree, inactive parts included. Without one,
        /// prints a header and each active root one level deep, and only counts the inactive roots.
        /// </summary>
        private void ShowScene(GameObject go)
        {
            if (go != null)
            {
                Show(go, 0, true);
                return;
            }
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "scene {0}, {1:F2} s, screen {2}x{3}, frame rate cap {4}",
                Application.loadedLevelName, Time.timeSinceLevelLoad, Screen.width, Screen.height, Application.targetFrameRate));
            var roots = Engine.Roots.ToList();
            foreach (var root in roots.Where(r => r.activeSelf))
            {
                Show(root, 1, false);
            }
            var idle = roots.Count(r => !r.activeSelf);
            if (idle > 0)
            {
                output.WriteLine("  (" + idle + " inactive objects, pooled: show NAME prints one)");
            }
        }

        private void Show(GameObject go, int depth, bool all)
        {
            var parts = go.GetComponents<Component>().Select(Describe).Where(d => d != null);
            output.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (inactive)") + ": " + string.Join("; ", parts));
            // Children of an inactive object are printed only in the single-object form, where all
            // is true.
            if (go.activeSelf || all)
            {
                foreach (Transform child in go.transform)
                {
                    Show(child.gameObject, depth + 1, all);
                }
            }
        }

        /// <summary>
        /// At most two decimals, with trailing zeros dropped: 2 gives "2", 1.5 gives "1.5", 0.333
        /// gives "0.33".
        /// </summary>
        private static string F(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One short phrase per component, or null to leave it out. RectTransform must be tested
        /// before Transform because it derives from it.
        /// </summary>
        private static string Describe(Component c)
        {
            var rect = c as RectTransform;
            if (rect != null)
            {
                return "at (" + F(rect.anchoredPosition.x) + ", " + F(rect.anchoredPosition.y) + ")"
                    + (rect.sizeDelta.x != 0 || rect.sizeDelta.y != 0 ? " size " + F(rect.sizeDelta.x) + "x" + F(rect.sizeDelta.y) : "")
                    + (rect.localScale.x != 1 ? " scale " + F(rect.localScale.x) : "");
            }
            var t = c as Transform;
            if (t != null)
            {
                // World position, rotation about z and lossy scale; parts equal to their defaults
                // are omitted.
                var s = t.lossyScale;
                return "pos (" + F(t.position.x) + ", " + F(t.position.y) + ")"
                    + (t.eulerAngles.z != 0 ? " rot " + F(t.eulerAngles.z) : "")
                    + (s.x != 1 || s.y != 1 ? " scale (" + F(s.x) + ", " + F(s.y) + ")" : "");
            }
            var sprite = c as SpriteRenderer;
            if (sprite != null)
            {
                return "sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name) + (sprite.enabled ? "" : " hidden")
                    + (sprite.color.a != 1 ? " alpha " + F(sprite.color.a) : "");
            }
            var text = c as Text;
            if (text != null)
            {
                // A red channel below full is reported as grey.
                return "text \"" + text.text + "\"" + (text.color.r != 1 ? " grey" : "");
            }
            var image = c as Image;
            if (image != null)
            {
                // The width comes from the sprite's texture rectangle in pixels.
                return image.sprite == null ? "image none" : "image " + image.sprite.name + " " + F(image.sprite.textureRect.width) + "px";
            }
            var input = c as InputField;
            if (input != null)
            {
                return "input \"" + input.text + "\"";
            }
            var audio = c as AudioSource;
            if (audio != null)
            {
                return "audio " + (audio.clip == null ? "none" : audio.clip.name) + " volume " + F(audio.volume) + (audio.isPlaying ? " playing" : "");
            }
            var particles = c as ParticleSystem;
            if (particles != null)
            {
                return "particles" + (particles.isPlaying ? " playing" : "") + (particles.enableEmission ? "" : " no emission");
            }
            // Rigidbody2D is left out of the listing.
            if (c is Rigidbody2D)
            {
                return null;
            }
            // Any other component shows its type name, with a few extras. A camera is named
            // "camera", an arrow gets its angle and length, a killed enemy gets "killed", and a
            // disabled Behaviour gets "off".
            var behaviour = c as Behaviour;
            var name = c.GetType().Name;
            if (c is Camera)
            {
                name = "camera";
            }
            var arrow = c as IArrowController;
            if (arrow != null)
            {
                name += " angle " + F(arrow.Angle) + " length " + F(arrow.Length);
            }
            var enemy = c as EnemyCollisionController2;
            if (enemy != null && enemy.Killed)
            {
                name += " killed";
            }
            return behaviour != null && !behaviour.enabled ? name + " off" : name;
        }
    }
}
