/*
 * Sends the player back to the main menu: the UI click handler plays the button sound and goes
 * through the injected scene manager, while Escape in Update loads the main menu scene by name.
 */
namespace Assets.Scripts
{
    using Managers;
    using Share;
    using UnityEngine;
    using Zenject;

    class ChapterSceneBackButton : MonoEventBehavior
    {
        #region Zenject

        [Inject]
        private readonly ScenesChangeManager scenesChangeManager;

        #endregion

        public void Start()
        {
        }

        public void Button1Click()
        {
            SoundManager.PlayButtonClick();

            scenesChangeManager.FromLevelMenuToMainMenu();
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.LoadLevel("MainMenuScene");
            }
        }

    }
}
