/*
 * Registers scene services in the Zenject container: a DiFactory wrapping the container, a
 * ServiceLocator over it, and the GameObjectsCache behind
 * IGenericGameObjectCache<GameObjectTypes>.
 */
namespace Assets.Scripts
{
    using Assets.Scripts.Interfaces;
    using Assets.Scripts.Share;
    using global::Zenject;

    public class GameSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // Created by hand so the factory receives this same Container.
            var diFactory = new DiFactory(Container);

            Container.Bind<DiFactory>().ToSingle<DiFactory>(diFactory);

            Container.Bind<IServiceLocator>().ToSingle<ServiceLocator>(new ServiceLocator(Container));

            var gameObjectsCache = new GameObjectsCache();
            
            Container.Bind<IGenericGameObjectCache<GameObjectTypes>>().ToSingle<GameObjectsCache>(gameObjectsCache);
        }
    }
}
