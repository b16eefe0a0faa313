/*
 * Holds one level's settings read from a parsed JSON dictionary and writes them back into a
 * dictionary for saving. The dictionary constructor only stores the data, and Load must run before
 * WinQty, IsDemo, ChargeCounts or DemoCommands hold anything. Load fills them through
 * LoadChargeCounts and LoadDemoCommands. Save goes the other way through ChargeCountsToList and
 * DemoCommandsToList, writing values in a form the JsonExtension loaders read back.
 */
namespace Assets.Scripts.Level
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Level.Extensions;
    using Assets.Scripts.Share;

    public class GameLevel
    {
        private const string ELECTRON_QTY_NAME = "electronQty";
        private const string PROTON_QTY_NAME = "protonQty";
        private const string CHARGE_COUNTS = "chargeCounts";

        private const string CHARGE_COUNT = "count";

        private const string WIN_QTY_NAME = "win";
        private const string ELEMENTS_NAME = "elements";

        private const string IS_DEMO = "isDemo";

        private const string DEMO_COMMANDS = "demoCommands";
        private const string DEMO_COMMAND = "command";
        private const string DEMO_X = "x";
        private const string DEMO_Y = "y";
        private const string DEMO_DELAY = "delay";
        private const string DEMO_TEXT = "text";
        private const string DEMO_LEVEL = "level";

        /// <summary>
        /// Only this constructor sets levelElements, so Load and Elements work only on levels built
        /// this way.
        /// </summary>
        public GameLevel(Dictionary<string, object> levelElementsParam)
        {
            this.levelElements = levelElementsParam;
        }

        /// <summary>
        /// Builds a level straight from values, ready for Save; levelElements stays null here.
        /// </summary>
        public GameLevel(ChargeCount[] chargeCounts, string win, bool isDemo, List<DemoCommand> demoCommands)
        {
            ChargeCounts = chargeCounts;

            WinQty = win;
            IsDemo = isDemo;
            DemoCommands = demoCommands;
        }

        public string WinQty { get; private set; }

        public bool IsDemo { get; private set; }

        public List<DemoCommand> DemoCommands { get; private set; }

        /// <summary>
        /// Starts as an empty array, so a loaded level with neither chargeCounts nor legacy
        /// quantities still has an empty, non-null array.
        /// </summary>
        public ChargeCount[] ChargeCounts = new ChargeCount[0];

        readonly Dictionary<string, object> levelElements;

        public List<Dictionary<string, object>> Elements
        {
            // Reads the elements entry on each call and returns a new list; it throws if the key
            // is missing.
            get { return (levelElements[ELEMENTS_NAME] as List<object>).Cast<Dictionary<string, object>>().ToList(); }
        }

        private List<Dictionary<string, object>> DemoCommandsToList()
        {
            var result = new List<Dictionary<string, object>>();

            foreach (var demoCommand in DemoCommands)
            {
                var dictionary = new Dictionary<string, object>();

                dictionary.Add(DEMO_COMMAND, demoCommand.Command.ToString());
                dictionary.Add(DEMO_X, demoCommand.X);
                dictionary.Add(DEMO_Y, demoCommand.Y);
                dictionary.Add(DEMO_DELAY, demoCommand.Delay);
                dictionary.Add(DEMO_TEXT, demoCommand.Text);

                result.Add(dictionary);
            }

            return result;
        }

        private List<Dictionary<string, object>> ChargeCountsToList()
        {
            var result = new List<Dictionary<string, object>>();

            foreach (var chargeCount in ChargeCounts)
            {
                // Zero counts are dropped, so a legacy load with protonQty 0 saves only its
                // electron entry.
                if (chargeCount.Count == 0)
                {
                    continue;
                }
                var dictionary = new Dictionary<string, object>();

                dictionary.Add("type", chargeCount.ChargeType.ToString());
                // Count is written as text, e.g. 3 becomes "3", which LoadIntProp parses back with
                // int.Parse.
                dictionary.Add(CHARGE_COUNT, chargeCount.Count.ToString());

                result.Add(dictionary);
            }

            return result;
        }

        /// <summary>
        /// Uses Dictionary.Add throughout, so saveDictionary must not already hold any of these
        /// keys or Add throws. The same WinQty text goes under both the win and level keys, and
        /// demoCommands is written only for demo levels.
        /// </summary>
        public void Save(Dictionary<string, object> saveDictionary, List<Dictionary<string, object>> elements)
        {
            saveDictionary.Add(CHARGE_COUNTS, ChargeCountsToList());

            saveDictionary.Add(WIN_QTY_NAME, WinQty ?? string.Empty);

            saveDictionary.Add(IS_DEMO, IsDemo);

            if (IsDemo)
            {
                saveDictionary.Add(DEMO_COMMANDS, DemoCommandsToList());
            }

            saveDictionary.Add(DEMO_LEVEL, WinQty ?? string.Empty);

            // Elements are saved as an array; after MiniJSON serializes and then deserializes
            // them, they come back as a List<object>, which is what Elements casts to.
            saveDictionary.Add(ELEMENTS_NAME, elements.ToArray());
        }

        private void LoadDemoCommands()
        {
            // Requires the demoCommands key; Load calls this only when isDemo is true.
            var demoCommands = (levelElements[DEMO_COMMANDS] as List<object>).Cast<Dictionary<string, object>>().ToList();

            if (DemoCommands == null)
            {
                DemoCommands = new List<DemoCommand>();
            }
            else
            {
                DemoCommands.Clear();
            }

            foreach (var demoCommand in demoCommands)
            {
                var demoCommandClass = new DemoCommand();

                demoCommandClass.Command = (DemoCommandEnum)System.Enum.Parse(typeof(DemoCommandEnum), demoCommand.LoadStringProp(DEMO_COMMAND));

                // X, Y and delay have no default, so a command missing any of them fails the whole
                // load with an exception named after that key.
                demoCommandClass.X = demoCommand.LoadFloatProp(DEMO_X);
                demoCommandClass.Y = demoCommand.LoadFloatProp(DEMO_Y);

                demoCommandClass.Delay = demoCommand.LoadFloatProp(DEMO_DELAY);

                demoCommandClass.Text = demoCommand.LoadStringProp(DEMO_TEXT, string.Empty);

                DemoCommands.Add(demoCommandClass);
            }
        }

        private void LoadChargeCounts()
        {
            // Without the key, ChargeCounts is left as it was, normally the empty initial array.
            if (levelElements.ContainsKey(CHARGE_COUNTS))
            {
                var chargeCounts = (levelElements[CHARGE_COUNTS] as List<object>).Cast<Dictionary<string, object>>().ToList();
                ChargeCounts = new ChargeCount[chargeCounts.Count];

                var i = 0;

                foreach (var chargeCountDictionary in chargeCounts)
                {
                    var chargeCount = new ChargeCount();

                    chargeCount.ChargeType = (GameObjectTypes)System.Enum.Parse(typeof(GameObjectTypes), chargeCountDictionary.LoadStringProp("type"));
                    chargeCount.Count = (uint)chargeCountDictionary.LoadIntProp(CHARGE_COUNT);

                    ChargeCounts[i] = chargeCount;

                    i++;
                }
            }
        }

        public void Load()
        {
            var electronQty = levelElements.LoadIntProp(ELECTRON_QTY_NAME, 0);
            var protonQty = levelElements.LoadIntProp(PROTON_QTY_NAME, 0);

            LoadChargeCounts();

            // Legacy format: with no chargeCounts entries, electronQty and protonQty become two
            // entries, e.g. 2 and 0 give Electron 2 and Positron 0. If both are 0 the array stays
            // empty.
            if (ChargeCounts == null || ChargeCounts.Length == 0)
            {
                if (electronQty != 0 || protonQty != 0)
                {
                    ChargeCounts = new ChargeCount[]
                    {
                        new ChargeCount() { ChargeType = GameObjectTypes.ElectronCharge, Count = (uint)electronQty },
                        new ChargeCount() { ChargeType = GameObjectTypes.PositronCharge, Count = (uint)protonQty },
                    };
                }
            }

            // A missing win key reads as an empty string rather than failing.
            WinQty = levelElements.LoadStringProp(WIN_QTY_NAME);

            // isDemo defaults to false, so demo commands are read only when the key is present and
            // true.
            IsDemo = levelElements.LoadBoolProp(IS_DEMO, false);
            if (IsDemo)
            {
                LoadDemoCommands();
            }
        }
    }
}
