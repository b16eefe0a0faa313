/*
 * Reports a game object type, falling back to the one set in the inspector.
 */
using Assets.Scripts.Controllers.Share;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Share;

namespace Assets.Scripts.Controllers
{
    public class GameObjectTypeHolder : GenericGameObjectTypeController<GameObjectTypes>, IGameObjectType<GameObjectTypes>
    {
        public GameObjectTypes DefaultGameObjectType;

        /// <summary>
        /// Null means unset, and the getter then returns DefaultGameObjectType. The private setter
        /// keeps outside code from setting it.
        /// </summary>
        private GameObjectTypes? gameObjectType = null;
        public GameObjectTypes GameObjectType
        {
            get { return gameObjectType ?? DefaultGameObjectType; }
            private set { gameObjectType = value; }
        }
    }
}
