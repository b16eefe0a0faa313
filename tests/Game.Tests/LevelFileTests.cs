/*
 * Checks that a level saved from a running scene keeps every value of its level file and loads
 * back to the same level, and that level text is read the same under any number culture. Read
 * writes JSON to a temp file and parses it with LoadJsonData; AssertHolds compares two levels
 * field by field, using Counts for the charges and AssertSame for each element value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Level;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelFileTests
    {
        /// <summary>
        /// Zero counts are dropped, so a level that lists a charge type with count 0 matches one
        /// that leaves it out.
        /// </summary>
        private static string Counts(GameLevel level)
        {
            return string.Join(",", level.ChargeCounts.Where(c => c.Count > 0).Select(c => c.ChargeType + "=" + c.Count));
        }

        /// <summary>
        /// Bools and strings must match exactly; every other value is compared as a number within
        /// 0.001.
        /// </summary>
        private static void AssertSame(string key, object expected, object actual)
        {
            if (expected is bool || expected is string)
            {
                Assert.Equal(expected, actual);
                return;
            }
            var difference = Convert.ToDouble(expected) - Convert.ToDouble(actual);
            if (key == "angle")
            {
                // Angles are compared modulo 360: saving 350 as -10 gives a difference of 360,
                // whose IEEE remainder is 0, so it passes.
                difference = Math.IEEERemainder(difference, 360);
            }
            Assert.True(Math.Abs(difference) < 0.001, key + ": " + expected + " saved as " + actual);
        }

        /// <summary>
        /// The parser reads from a path, so the JSON goes through a random temp file that is
        /// deleted after parsing.
        /// </summary>
        private static GameLevel Read(string json)
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(path, json);
            var level = new LoadJsonData().Init(path);
            File.Delete(path);
            return level;
        }

        /// <summary>
        /// Each key of each expected element must appear in the matching actual element; extra keys
        /// in the actual level are allowed.
        /// </summary>
        private static void AssertHolds(GameLevel expected, GameLevel actual)
        {
            Assert.Equal(expected.WinQty, actual.WinQty);
            Assert.Equal(expected.IsDemo, actual.IsDemo);
            Assert.Equal(Counts(expected), Counts(actual));
            Assert.Equal(expected.Elements.Count, actual.Elements.Count);
            // Elements are paired by position, so the save must keep them in file order.
            foreach (var pair in expected.Elements.Zip(actual.Elements, (e, a) => new { e, a }))
            {
                foreach (var key in pair.e.Keys)
                {
                    Assert.True(pair.a.ContainsKey(key), key + " not saved");
                    AssertSame(key, pair.e[key], pair.a[key]);
                }
            }
        }

        [Theory]
        [InlineData("Basic", 1)]
        [InlineData("Advance", 1)]
        [InlineData("Classic", 3)]
        [InlineData("Classic", 8)]
        [InlineData("Advance", 6)]
        [InlineData("Classic", 14)]
        [InlineData("Advance", 4)]
        public void SavedLevelHoldsItsFileAndLoadsBackIntoTheSameLevel(string chapter, int number)
        {
            var play = new Play();
            play.Open(chapter, number);

            // Saves the running scene and checks it against the level file the scene was opened
            // from.
            var saved = Read(play.Host.Save());
            AssertHolds(new LoadJsonData().Init("Levels/" + chapter + "/" + number), saved);

            var root = play.Host.Find("Level", true);
            // Loading the saved level back into the same scene and saving again must give the same
            // values, so a save and load round trip loses nothing.
            root.GetComponent<LevelSaveLoadController>().LoadLevel(saved, root.GetComponent<GameObjectPool>().GetObjectFromPool);
            AssertHolds(saved, Read(play.Host.Save()));
        }

        [Fact]
        public void DecimalTextReadsTheSameWhereTheDecimalSeparatorIsAComma()
        {
            var culture = CultureInfo.CurrentCulture;
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            // The group separator becomes a dot, so a parser that used the current culture would
            // misread 2.5 and 1.5.
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                // x is a JSON number and y a string, so both paths of decimal parsing are tested.
                var level = Read("{\"win\": \"1\", \"isDemo\": true, \"elements\": [], "
                    + "\"demoCommands\": [{\"command\": \"MoveHand\", \"x\": 2.5, \"y\": \"1.5\", \"delay\": 0.5}]}");

                Assert.Equal(2.5f, level.DemoCommands[0].X);
                Assert.Equal(1.5f, level.DemoCommands[0].Y);
            }
            finally
            {
                // The culture is restored in finally so later tests run under the usual culture.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LevelWithoutChargesLoadsIntoTheSceneAndSaves()
        {
            var play = new Play();
            play.Open("Basic", 1);
            var level = Read("{\"win\": \"1\", \"elements\": [{\"type\": \"Wall\", \"x\": 5, \"y\": 5, \"scaleX\": 1, \"scaleY\": 1, \"angle\": 0}]}");
            var root = play.Host.Find("Level", true);

            root.GetComponent<LevelSaveLoadController>().LoadLevel(level, root.GetComponent<GameObjectPool>().GetObjectFromPool);
            var saved = new Dictionary<string, object>();
            // The save must write an empty chargeCounts list, not leave the key out, because the
            // cast below reads it.
            level.Save(saved, new List<Dictionary<string, object>>());

            Assert.Equal(new Vector3(5, 5, 0), play.Host.Find("Wall", true).transform.position);
            Assert.Empty((List<Dictionary<string, object>>)saved["chargeCounts"]);
        }
    }
}
