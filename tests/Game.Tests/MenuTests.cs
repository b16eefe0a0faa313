/*
 * Checks the splash screen, the main menu and its settings: background music, chapter choice and
 * locks, Escape, the sound and music switches and where they are saved, progress bars, and the
 * purchase button. Most tests first wait 3.1 seconds, since the splash gives way to the main menu
 * between 2.8 and 3.1 seconds, and set PlayerPrefs before that wait so the menu reads them when it
 * opens.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SplashStartsMusicAndOpensMainMenuAfterThreeSeconds()
        {
            var play = new Play();
            var music = play.Host.Find("BackgroundMusic", true).GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.NotNull(music.clip);
            // Music starts on the splash screen at volume 0.2.
            Assert.Equal(0.2f, music.volume);

            play.Run("wait 2.8");
            Assert.Equal("SplashScene", Application.loadedLevelName);
            play.Run("wait 0.3");
            Assert.Equal("MainMenuScene", Application.loadedLevelName);
            Assert.True(music.isPlaying);
            // The same AudioSource survives the scene change, so the music keeps playing rather
            // than restarting.
            Assert.Same(music, play.Host.Find("BackgroundMusic", true).GetComponent<AudioSource>());
        }

        [Fact]
        public void ChoosingChapterOpensItsLevelMenuUnlessItsButtonIsLocked()
        {
            var play = new Play();
            // A locked chapter button refuses the click; Run reports it as disabled and the scene
            // stays put.
            Assert.Contains("Classic: the button is disabled", play.Run("wait 3.1", "click Classic"));
            Assert.Equal("MainMenuScene", Application.loadedLevelName);

            play.Run("click Basic");

            Assert.Equal("ChapterScene", Application.loadedLevelName);
            Assert.Equal(ChapterId.Basic, play.Shared.Chapter);
            Assert.Equal(20, play.Host.Find("LevelButtonsPanel", true).transform.childCount);
        }

        [Fact]
        public void UnknownChapterNameChangesNothing()
        {
            var play = new Play();
            play.Run("wait 3.1", "click Basic", "click BackButton Button1Click");
            var menu = play.Host.Find("MainMenuButtons", true).GetComponent<MainMenuButtons>();

            // An unknown chapter name throws, and the chapter chosen before it is kept.
            Assert.Throws<System.ArgumentException>(() => menu.ButtonChooseChapterClick("Moon"));
            play.Run("wait 0.1");

            Assert.Equal("MainMenuScene", Application.loadedLevelName);
            Assert.Equal(ChapterId.Basic, play.Shared.Chapter);
        }

        [Fact]
        public void EscapeOnMainMenuQuits()
        {
            var play = new Play();
            play.Run("wait 3.1");
            // Quit stays false until Escape is pressed on the main menu.
            Assert.False(play.Host.Quit);

            play.Run("key Escape");

            Assert.True(play.Host.Quit);
        }

        [Fact]
        public void MusicAndSoundSwitchesTakeEffectAndLastBetweenRuns()
        {
            var prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                // The prefs file path is handed to Play, so a second Play on the same path sees
                // what the first one saved.
                var play = new Play(prefs);
                play.Run("wait 3.1", "click MusicButton Click", "click SoundButton Click");
                Assert.Equal(0f, play.Host.Find("BackgroundMusic", true).GetComponent<AudioSource>().volume);
                Assert.Equal("Unchecked", play.Host.Find("MusicButton", true).GetComponent<Image>().sprite.name);
                Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));

                var again = new Play(prefs);
                var music = again.Host.Find("BackgroundMusic", true).GetComponent<AudioSource>();
                // The saved music setting takes effect on the splash screen, before the main menu
                // appears.
                Assert.Equal(0f, music.volume);
                again.Run("wait 3.1");
                Assert.Equal("Unchecked", again.Host.Find("MusicButton", true).GetComponent<Image>().sprite.name);
                Assert.Equal("Unchecked", again.Host.Find("SoundButton", true).GetComponent<Image>().sprite.name);

                // Turning music back on restores volume 0.2 and saves 1 under MusicOn.
                again.Run("click MusicButton Click");
                Assert.Equal(0.2f, music.volume);
                Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
            }
            finally
            {
                // The temp prefs file is deleted even when an assertion fails.
                File.Delete(prefs);
            }
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void ButtonsClickOnlyWhileSoundIsOn(int soundOn, bool clicks)
        {
            var play = new Play();
            // SoundOn is set before the main menu opens, so the chapter click sees it.
            PlayerPrefs.SetInt("SoundOn", soundOn);

            play.Run("wait 3.1", "click Basic");

            // A missing SoundManager counts as no click sound.
            var source = Engine.Roots.Where(r => r.name == "SoundManager").Select(r => r.GetComponent<AudioSource>()).FirstOrDefault();
            Assert.Equal(clicks, source != null && source.isPlaying && source.clip != null);
        }

        [Fact]
        public void CompletedLevelsFillProgressUnlockNextChapterAndRaiseEarth()
        {
            var play = new Play();
            for (var i = 0; i < 10; i++)
            {
                // The first ten of Basic's twenty levels are marked done.
                PlayerPrefs.SetInt("Complete_Basic_" + i, 1);
            }

            play.Run("wait 3.1");

            var basic = play.Host.Find("Basic/2", true);
            // Half of Basic complete gives the progress bar a width of 205.
            Assert.Equal(205f, ((RectTransform)basic.transform).sizeDelta.x);
            Assert.Equal(50f, basic.GetComponent<Image>().sprite.textureRect.width);
            Assert.Equal(0f, ((RectTransform)play.Host.Find("Classic/2", true).transform).sizeDelta.x);
            // Ten Basic levels unlock Classic, while Advance stays locked and its label grey.
            Assert.True(play.Host.Find("Classic", true).GetComponent<Button>().enabled);
            Assert.False(play.Host.Find("Advance", true).GetComponent<Button>().enabled);
            Assert.Equal(Color.grey, play.Host.Find("Advance/1", true).GetComponent<Text>().color);
            // The Earth rises 8.375 per completed level from -400: ten levels give -400 + 83.75 =
            // -316.25.
            Assert.Equal(-400f + 10 * 8.375f, play.Host.Find("Earth", true).transform.localPosition.y, 3);
        }

        [Fact]
        public void PurchaseButtonOpensPurchaseScene()
        {
            var play = new Play();

            play.Run("wait 3.1", "click PurchaseButton Click");

            Assert.Equal("PurchaseScene", Application.loadedLevelName);
        }
    }
}
