/*
 * Drives whole game scenes through the Play harness and checks what the player would see. Each
 * test opens a level by chapter name and number, then feeds text commands to Run (click, drag,
 * type, send, hit, wait, key, screen), and reads the result back through Host.Find, the shared
 * scene roots and PlayerPrefs. A Listen handle taken mid-test collects only the events raised
 * after it, so its position decides which events an assertion sees. Timed waits such as 3.1
 * seconds let scene start-up animations finish before buttons are used.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Interfaces;
using Assets.Scripts.Events;
using Assets.Scripts.Level;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Finds the one active electron charge resting at the given point whose collider is still
        /// off, meaning it has not been launched; Single throws if none or several match, so a
        /// wrong position fails the test at once.
        /// </summary>
        private static GameObject ChargeAt(float x, float y)
        {
            return Engine.Roots.Single(r => r.activeSelf && r.name == "ElectronCharge"
                && Vector3.Distance(r.transform.position, new Vector3(x, y, 0)) < 0.01f && r.GetComponent<CircleCollider2D>().enabled == false);
        }

        [Fact]
        public void LevelFileFillsSceneAndCommandPanelMovesLaunchesAndBombs()
        {
            var play = new Play();
            play.Open("Basic", 1);

            var level = play.Host.Find("Level", true).transform;
            // Only active children are compared, in hierarchy order, so pooled objects left
            // inactive under Level do not count.
            Assert.Equal(new[] { "Enemy", "Wall" }, level.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
            Assert.Equal(new Vector3(2, 1, 0), play.Host.Find("Wall", true).transform.lossyScale);
            // In Basic level 1 the charge at (0, -40) is the one ready to launch and the one at
            // (-20, -45) is queued behind it.
            var selected = ChargeAt(0, -40);
            var waiting = ChargeAt(-20, -45);
            Assert.False(play.Host.Find("BombButton", false).activeSelf);

            // LeftButton swaps the two slots: the queued charge moves to (0, -40) and the selected
            // one goes to (20, -45), not back to its old place.
            play.Run("click LeftButton");
            Assert.Equal(new Vector3(0, -40, 0), waiting.transform.position);
            Assert.Equal(new Vector3(20, -45, 0), selected.transform.position);

            // Launching fires the charge now in the ready slot, turning its collider on, and pulls
            // the other one into (0, -40) with its collider still off.
            play.Run("click LaunchButton");
            Assert.True(waiting.GetComponent<CircleCollider2D>().enabled);
            Assert.Equal(new Vector3(0, -40, 0), selected.transform.position);
            Assert.False(selected.GetComponent<CircleCollider2D>().enabled);

            // Listening starts before the refused click, so the expected list of just "bomb" also
            // shows the refused click raised no event.
            var heard = play.Listen();
            // Clicking an inactive object does not throw; Run returns an error line in its output.
            Assert.Contains("error: no active object BombButton", play.Run("click BombButton"));
            play.Run("send SetBombButtonStateCommandPanel true", "click BombButton");
            Assert.True(play.Host.Find("BombButton", false).activeSelf);
            Assert.Equal(new[] { "bomb" }, heard.Events);
        }

        [Fact]
        public void LaunchingTheLastChargeReportsNoChargesLeft()
        {
            var play = new Play();
            play.Open("Basic", 1);
            var heard = play.Listen();

            // Basic level 1 holds two charges, so the first launch leaves one and reports nothing.
            play.Run("click LaunchButton");
            Assert.Empty(heard.Events);
            play.Run("click LaunchButton");

            Assert.Equal(new[] { "no charges" }, heard.Events);
        }

        [Fact]
        public void ChargesDestroyedAndGivenAgainAreOnTheBoardOnce()
        {
            var play = new Play();
            play.Open("Basic", 1);
            // The new charges are published straight through the event aggregator rather than
            // through Run.
            play.Run("send DestroyAllChargesCommandPanel");
            play.Host.Container.Resolve<IEventAggregator>().Publish(AddNewChargesOnBoard.Tag,
                new[] { new ChargeCount { ChargeType = GameObjectTypes.ElectronCharge, Count = 2 } });
            var heard = play.Listen();

            // Exactly one "no charges" after two launches shows the board held the two new charges
            // and nothing left over from before the destroy.
            play.Run("click LaunchButton", "click LaunchButton");

            Assert.Equal(new[] { "no charges" }, heard.Events);
        }

        [Fact]
        public void DisabledCommandPanelHidesItsButtonsAndLaunchesNothing()
        {
            var play = new Play();
            play.Open("Basic", 1);
            var selected = ChargeAt(0, -40);

            // Both clicks target buttons that were just hidden, so neither may move or launch the
            // ready charge.
            play.Run("send SetButtonStateCommandPanel false", "click LaunchButton", "click LeftButton");

            Assert.False(play.Host.Find("LaunchButton", false).activeSelf);
            Assert.False(play.Host.Find("LeftButton", false).activeSelf);
            Assert.Equal(new Vector3(0, -40, 0), selected.transform.position);
            Assert.False(selected.GetComponent<CircleCollider2D>().enabled);
        }

        [Fact]
        public void ArrowDragAndTypedValuesKeepFieldsArrowAndEnergyBarTogether()
        {
            var play = new Play();
            play.Open("Basic", 1);
            var arrow = play.Host.Find("Arrow", true).GetComponent<IArrowController>();
            var dots = play.Host.Find("ArrowDot", true).GetComponent<IArrowController>();
            var angleField = play.Host.Find("AngleField", true).GetComponent<InputField>();
            var lengthField = play.Host.Find("LengthField", true).GetComponent<InputField>();
            var energy = (RectTransform)play.Host.Find("LaunchEnergyBar", true).transform;
            var cursor = play.Host.Find("Cursor", true).transform;
            // The fields start at angle 90 and length 40, matching the arrow.
            Assert.Equal("90", angleField.text);
            Assert.Equal("40", lengthField.text);

            // A drag to (0, 0) leaves the dot arrow's length at 40.
            play.Run("drag ArrowDot 0 0");
            Assert.Equal(40, dots.Length, 3);
            var finger = cursor.position;
            // The expected cursor move is 10 and 5 units for a drag of 108 and 54, so 10.8 drag
            // units make one world unit here.
            play.Run("drag ArrowDot 108 54");
            Assert.Equal(finger.x + 10, cursor.position.x, 3);
            Assert.Equal(finger.y + 5, cursor.position.y, 3);

            play.Run("drag Arrow 108 0");
            // A horizontal drag of 108 puts the arrow's end at x = 10.
            Assert.Equal(10, arrow.EndPoint.x, 1);
            Assert.Equal(arrow.Angle.ToString(), angleField.text);
            Assert.Equal(arrow.Length.ToString(), lengthField.text);
            // Bar width is 768 minus 8.3 per unit of length, cut to an int: length 40 gives 768 -
            // 332 = 436.
            Assert.Equal((int)(768 - arrow.Length * 8.3f), energy.sizeDelta.x);

            // Each type command names the field and the handler that receives the typed text.
            play.Run("type AngleField AngleTextChanged 45", "type LengthField ArrowLengthChanged 50");
            Assert.Equal(45, arrow.Angle);
            Assert.Equal(45, dots.Angle);
            Assert.Equal(50, arrow.Length);
            Assert.Equal(50, dots.Length);
            // Both arrows follow the typed values; length 50 gives 768 - 415 = 353, and the end x
            // is 50 * cos 45° = 35.36.
            Assert.Equal(353, energy.sizeDelta.x);
            Assert.Equal(35.36f, arrow.EndPoint.x, 2);
        }

        /// <summary>
        /// Angle 179 and length 8 both lie outside what the arrow accepts.
        /// </summary>
        [Theory]
        [InlineData("AngleField AngleTextChanged 179")]
        [InlineData("LengthField ArrowLengthChanged 8")]
        public void OutOfRangeTypedValueIsRefused(string typed)
        {
            var play = new Play();
            play.Open("Basic", 1);
            var arrow = play.Host.Find("Arrow", true).GetComponent<IArrowController>();
            var angle = arrow.Angle;
            var length = arrow.Length;

            play.Run("type " + typed);

            Assert.Equal(angle, arrow.Angle);
            Assert.Equal(length, arrow.Length);
            // 436 is the width for the starting length of 40, so the bar did not move.
            Assert.Equal(436, ((RectTransform)play.Host.Find("LaunchEnergyBar", true).transform).sizeDelta.x);
        }

        [Fact]
        public void KilledEnemiesFillProgressAndWonLevelIsRecordedSlidesInAndGoesOn()
        {
            var play = new Play();
            play.Open("Basic", 1);
            // The 3.1-second wait lets the level's start-up finish before the launch.
            play.Run("wait 3.1");
            var heard = play.Listen();
            var enemy = play.Host.Find("Enemy", true);
            var bar = (RectTransform)play.Host.Find("ProgressBar", true).transform;

            // The hit command sends a collision between the named object and a charge; the
            // listener records it as one collision event.
            play.Run("click LaunchButton", "hit Enemy ElectronCharge");
            Assert.Equal(new[] { "collision Enemy ElectronCharge" }, heard.Events);

            // The kill is sent only to Enemy, then half a second passes for the explosion and the
            // progress bar to update.
            play.Run("send EnemyKillEvent to Enemy", "wait 0.5");
            Assert.True(enemy.GetComponent<EnemyCollisionController2>().Killed);
            Assert.True(enemy.transform.Find("Explosion Particle System").GetComponent<ParticleSystem>().isPlaying);
            // With one enemy killed the progress bar lies between 40 and 60 wide.
            Assert.InRange(bar.sizeDelta.x, 40, 60);
            // Level number 1 is stored under index 0, so the key ends in _0.
            Assert.Equal(1, PlayerPrefs.GetInt("Complete_Basic_0"));

            play.Run("wait 5");
            // Unity's overloaded == is true for a destroyed object, so this checks that the enemy
            // was removed after the five seconds.
            Assert.True(enemy == null);
            Assert.Equal(57, play.Host.Find("WinPanel", true).transform.position.y);
            Assert.True(play.Host.Find("WinLabel", true).activeSelf);
            Assert.True(play.Host.Find("WinLabelShadow", true).activeSelf);

            // The click names the handler OnClick on NextButton, which loads the next level in the
            // same scene.
            play.Run("click NextButton OnClick");
            Assert.Equal("GameScene", Application.loadedLevelName);
            // Index 1 is level number 2, since indexes start at 0.
            Assert.Equal(1, play.Shared.CurrentLevel.Index);
        }

        [Fact]
        public void ChargeEnteringAnEnemySphereIsReportedAndSwitchesTheSphereOff()
        {
            var play = new Play();
            // Basic level 7 has an enemy sphere collider; the 4-second wait lets the level settle
            // first.
            play.Open("Basic", 7);
            play.Run("wait 4");
            var heard = play.Listen();

            play.Run("click LaunchButton", "hit SphereCollider ElectronCharge");

            Assert.Equal(new[] { "collision SphereCollider ElectronCharge" }, heard.Events);
            Assert.False(play.Host.Find("SphereCollider", false).activeSelf);
        }

        [Fact]
        public void WinEventArrivingTwiceRecordsOnceAndSlidesOnce()
        {
            var play = new Play();
            play.Open("Basic", 1);

            // The first WinEvent records the win; the pref is then cleared by hand so a second
            // record would show up.
            play.Run("send WinEvent");
            PlayerPrefs.SetInt("Complete_Basic_0", 0);
            play.Run("send WinEvent", "wait 1");

            // Still 0 means the second WinEvent wrote nothing.
            Assert.Equal(0, PlayerPrefs.GetInt("Complete_Basic_0"));
            // One second after the second event the win panel lies between -50 and -48, far from
            // its final y of 57.
            Assert.InRange(play.Host.Find("WinPanel", true).transform.position.y, -50, -48);
        }

        [Fact]
        public void AfterLastLevelToBeContinueLeadsHomeToLevelMenu()
        {
            var play = new Play();
            // Level 20 is the last in Basic, so Next leads to the to-be-continued scene instead of
            // another level.
            play.Open("Basic", 20);

            play.Run("send WinEvent", "click NextButton OnClick");
            Assert.Equal("ToBeContinueScene", Application.loadedLevelName);
            // Level number 20 is stored under index 19.
            Assert.Equal(1, PlayerPrefs.GetInt("Complete_Basic_19"));

            play.Run("click ToBeContinue ButtonHomeClick");
            Assert.Equal("ChapterScene", Application.loadedLevelName);
        }

        [Fact]
        public void TurbineHitOnceSpinsUpAndLightsItsIndicator()
        {
            var play = new Play();
            play.Open("Classic", 10);
            play.Run("wait 3.1");
            var trap = play.Host.Find("Trap", true);
            var indicator = trap.transform.Find("IndicatorOn").GetComponent<SpriteRenderer>();

            // One hit followed by 2 seconds kills the trap but leaves the indicator dark.
            play.Run("hit Trap EnemyRing", "wait 2");
            Assert.True(trap.GetComponent<EnemyCollisionController3>().Killed);
            Assert.False(indicator.enabled);
            // A second hit and half a second more light the indicator, and the turbine has turned
            // by then.
            play.Run("hit Trap EnemyRing", "wait 0.5");

            Assert.True(indicator.enabled);
            Assert.NotEqual(0, trap.transform.Find("Turbine").localEulerAngles.z);
        }

        [Fact]
        public void LayoutFollowsScreenAndHudShowsFpsCapAndHidesHintOnTouch()
        {
            var play = new Play();
            // The screen size is set before any level opens, so the layout checked later is
            // computed for 1280 by 1024.
            play.Run("screen 1280 1024", "wait 3.1", "wait 0.6");
            Assert.Equal(50, Application.targetFrameRate);
            Assert.Equal("FPS: 50", play.Host.Find("FPS", true).GetComponent<Text>().text);

            play.Open("Basic", 1);
            play.Run("send SetBombButtonStateCommandPanel true");
            var x = new[] { "StatusPanel", "ExplodeButton", "X2Button", "BombButton", "WinToolbarButton" }
                .Select(n => ((RectTransform)play.Host.Find(n, true).transform).anchoredPosition.x);
            Assert.Equal(new[] { -256f, 40f, 198.75f, -348.75f, 166.67f }, x.Select(v => (float)System.Math.Round(v, 2)));
            Assert.True(play.Host.Find("HintText", true).activeSelf);

            // Any touch at (1, 1) is enough to hide the hint.
            play.Run("send TouchPressedEvent 1 1");
            Assert.False(play.Host.Find("HintText", false).activeSelf);
        }
    }
}
