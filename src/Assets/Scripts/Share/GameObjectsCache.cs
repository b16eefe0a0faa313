/*
 * Fixes the generic object cache to GameObjectTypes as its key type.
 */
namespace Assets.Scripts.Share
{
    public class GameObjectsCache : GenericGameObjectsCache<GameObjectTypes>
    {
    }
}
