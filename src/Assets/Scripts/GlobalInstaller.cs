/*
 * Registers the app-wide services in the Zenject container, each bound as a single shared
 * instance.
 */
namespace Assets.Scripts
{
    using Assets.Scripts.Interfaces;
    using Assets.Scripts.Managers;
    using Assets.Scripts.SelfEventSystem;
    using Assets.Scripts.Share;
    using global::Zenject;

    public class GlobalInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            var aggregator = new MonoEventAggregator();
            // The aggregator is created here and bound as its concrete type, and IEventAggregator
            // is then bound to that same concrete type.
            Container.Bind<MonoEventAggregator>().ToSingle<MonoEventAggregator>(aggregator);
            Container.Bind<IEventAggregator>().ToSingle<MonoEventAggregator>();

            Container.Bind<IServiceLocator>().ToSingle<ServiceLocator>(new ServiceLocator(Container));

            // These bindings give no instance, so the container builds each one itself.
            Container.Bind<ResourceDownloadManagerUnity>().ToSingle();
            Container.Bind<FileDownloadManagerUnity>().ToSingle();

            Container.Bind<GameObjectFactory>().ToSingle();

            Container.Bind<LevelsManager>().ToSingle();
            Container.Bind<ScenesChangeManager>().ToSingle();
        }
    }
}
