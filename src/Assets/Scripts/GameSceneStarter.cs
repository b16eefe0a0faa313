/*
 * Reads the level chosen in the previous scene from ScenesChangeManager's shared info, parses its
 * file and builds it on the single Level object, using that object's own pool as the source of
 * instances. All later messages go through the inherited aggregator: Start publishes the panel
 * setup, and the two Handle methods turn incoming events into LaunchCharge and SlideWinEvent.
 * Start relies on CurrentLevel having been set first, as FromLevelMenuToGame and
 * FromWinMenuToGameNextLevel do.
 */
namespace Assets.Scripts
{
    using System;
    using Assets.Scripts.Controllers.Interfaces;
    using Assets.Scripts.Events;
    using Assets.Scripts.Interfaces;
    using Assets.Scripts.Level;
    using Assets.Scripts.Managers;
    using Assets.Scripts.SelfEventSystem;
    using Assets.Scripts.Share;
    using UnityEngine;
    using global::Zenject;

    /// <summary>
    /// Starts the game scene: loads the chosen level through the level root's pool, fills the
    /// command panel and readies the arrows. It launches the charge the panel hands over and
    /// records a won level once.
    /// </summary>
    public class GameSceneStarter : MonoEventBehavior, IEvent<LaunchBtnPressedCommandPanel, GameObject>, IEvent<WinEvent>
    {
        [Inject]
        private readonly ScenesChangeManager scenesChangeManager;

        [Inject]
        private readonly LevelsManager levelsManager;

        [Inject]
        private readonly IGenericGameObjectCache<GameObjectTypes> gameObjectCache;

        /// <summary>
        /// WinEvent can arrive more than once; only the first counts.
        /// </summary>
        private bool won;

        public void Start()
        {
            string path = scenesChangeManager.SceneSharingInfo.CurrentLevel.Path;
            GameLevel level = new LoadJsonData().Init(path);
            if (level == null)
            {
                throw new Exception(string.Format("Level file not found: {0}", path));
            }

            GameObject levelRoot = gameObjectCache.GetSingleGameObjectChecked(GameObjectTypes.Level);
            var pool = levelRoot.GetInterfaceChecked<IGameObjectPool<GameObjectTypes>>();
            // The loader is given the pool's getter rather than ready instances, so it draws
            // objects from the pool itself while it builds the level.
            levelRoot.GetInterfaceChecked<ILoadLevel>().LoadLevel(level, pool.GetObjectFromPool);

            aggregator.Publish(InitializeCommandPanel.Tag, level.IsDemo, level.ChargeCounts);

            // Vector3 is a struct, so each arrow gets its own copy, and later moves of the pivot
            // do not reach the arrows.
            Vector3 startPoint = gameObjectCache.GetSingleGameObjectChecked(GameObjectTypes.ChargePivotPoint).transform.position;
            foreach (GameObject arrow in gameObjectCache.GetManyGameObjectsChecked(GameObjectTypes.Arrow))
            {
                var arrowController = arrow.GetInterfaceChecked<IArrowController>();
                arrowController.StartPoint = startPoint;
                arrowController.AllowDrag = true;
            }
        }

        public void Handle(LaunchBtnPressedCommandPanel tevent, GameObject charge)
        {
            aggregator.Publish(LaunchCharge.Tag, charge);
        }

        public void Handle(WinEvent tevent)
        {
            if (won)
            {
                return;
            }
            won = true;
            // Marking this level completed is what unlocks the next one, since IsLevelLocked
            // checks the level before it.
            levelsManager.SetLevelComplited(scenesChangeManager.SceneSharingInfo.CurrentLevel);
            aggregator.Publish(SlideWinEvent.Tag);
        }
    }
}
