/*
 * A level-menu button that labels itself with its level number. On click it asks the injected
 * scene manager to open the game for its level, then plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

using Assets.Scripts.Managers;
using Assets.Scripts.Share;

namespace Assets.Scripts.Controllers
{
    class LevelButton : MonoEventBehavior
    {
        [Inject]
        private readonly ScenesChangeManager scenesChangeManager;

        public int LevelIndex;
        public Managers.Level Level;

        public Text Text;
        public void Button1Click()
        {
            this.scenesChangeManager.FromLevelMenuToGame(this.Level, true);
            SoundManager.PlayButtonClick();
        }

        public void Start()
        {
            // The index is zero-based, so index 0 shows "1".
            this.Text.text = (this.LevelIndex + 1).ToString();
        }
    }
}
