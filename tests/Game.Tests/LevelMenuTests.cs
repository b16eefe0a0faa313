/*
 * Checks the chapter's level menu: how many level buttons it shows, which are completed, open or
 * locked according to saved progress, where they sit in the grid, and where its buttons lead.
 * Progress is set in PlayerPrefs before the menu is reached, since the buttons are built when the
 * chapter is opened.
 */
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LevelMenuTests
    {
        /// <summary>
        /// Waits out the splash, opens the chapter from the main menu, and gives the button panel a
        /// moment to fill.
        /// </summary>
        private static Transform Buttons(Play play, string chapter)
        {
            play.Run("wait 3.1", "click " + chapter, "wait 0.02");
            return play.Host.Find("LevelButtonsPanel", true).transform;
        }

        [Fact]
        public void TwentyNumberedButtonsShowProgressInGridAndOpenTheirLevel()
        {
            var play = new Play();
            PlayerPrefs.SetInt("Complete_Basic_0", 1);

            var panel = Buttons(play, "Basic");

            Assert.Equal(20, panel.childCount);
            for (var i = 0; i < 20; i++)
            {
                var button = panel.GetChild(i);
                // With only level 1 done, button 0 shows as completed, button 1 as the next open
                // level, and the rest as locked.
                Assert.Equal(i == 0 ? "LevelButtonCompleted" : i == 1 ? "LevelButton" : "LevelButtonDisable", button.name);
                Assert.Equal(i < 2, button.GetComponent<Button>().enabled);
                // Each label is its one-based level number.
                Assert.Equal((i + 1).ToString(), button.GetChild(0).GetComponent<Text>().text);
            }
            var first = ((RectTransform)panel.GetChild(0)).anchoredPosition;
            var last = ((RectTransform)panel.GetChild(19)).anchoredPosition;
            Assert.Equal(-69.33f, first.x, 2);
            Assert.Equal(259.11f, first.y, 2);
            Assert.Equal(1069.33f, last.x, 2);
            Assert.Equal(-1259.11f, last.y, 2);
            // Button 3 shares the first row and button 4 starts the second, so the grid has four
            // columns, and twenty buttons fill five rows.
            Assert.Equal(first.y, ((RectTransform)panel.GetChild(3)).anchoredPosition.y);
            Assert.Equal(first.x, ((RectTransform)panel.GetChild(4)).anchoredPosition.x);

            play.Run("click LevelButtonsPanel/2 Button1Click");

            Assert.Equal("GameScene", Application.loadedLevelName);
            Assert.Equal(ChapterId.Basic, play.Shared.CurrentLevel.Chapter);
            // Index 1 is level number 2.
            Assert.Equal(1, play.Shared.CurrentLevel.Index);
        }

        [Theory]
        [InlineData("click BackButton Button1Click")]
        [InlineData("key Escape")]
        public void BackAndEscapeReturnToMainMenu(string command)
        {
            var play = new Play();
            Buttons(play, "Basic");

            play.Run(command, "wait 0.02");

            Assert.Equal("MainMenuScene", Application.loadedLevelName);
        }

        [Fact]
        public void EachLevelOpensWhenTheOneBeforeInItsChapterIsCompleted()
        {
            var play = new Play();
            // Completing level 6 opens level 7, while Classic progress does not touch the Basic
            // buttons.
            PlayerPrefs.SetInt("Complete_Basic_5", 1);
            PlayerPrefs.SetInt("Complete_Classic_1", 1);

            var panel = Buttons(play, "Basic");

            // The first level is always open, even with no progress saved for it.
            Assert.Equal("LevelButton", panel.GetChild(0).name);
            Assert.Equal("LevelButtonDisable", panel.GetChild(1).name);
            Assert.Equal("LevelButtonDisable", panel.GetChild(2).name);
            Assert.Equal("LevelButtonCompleted", panel.GetChild(5).name);
            Assert.Equal("LevelButton", panel.GetChild(6).name);
            Assert.Equal("LevelButtonDisable", panel.GetChild(7).name);
        }

        [Fact]
        public void ChapterWithoutLevelFilesHasNoButtons()
        {
            var play = new Play();
            play.Run("wait 3.1");

            // The main menu has no button of its own for Final.
            play.Host.Find("MainMenuButtons", true).GetComponent<MainMenuButtons>().ButtonChooseChapterClick("Final");
            play.Run("wait 0.02");
            var panel = play.Host.Find("LevelButtonsPanel", true).transform;

            Assert.Equal("ChapterScene", Application.loadedLevelName);
            // The chapter scene still loads, with an empty panel.
            Assert.Equal(0, panel.childCount);
        }
    }
}
