/*
 * Wraps one Zenject DiContainer behind IServiceLocator: every Resolve forwards to it, and
 * GetContainer returns that same instance.
 */
using Assets.Scripts.Interfaces;
using Zenject;

namespace Assets.Scripts.Share
{
    /// <summary>
    /// Resolves services from the container it was made with.
    /// </summary>
    public class ServiceLocator : IServiceLocator
    {
        private readonly DiContainer container;

        public ServiceLocator(DiContainer container)
        {
            this.container = container;
        }

        public TService Resolve<TService>()
        {
            // Missing bindings are handled however the container handles them.
            return container.Resolve<TService>();
        }

        public DiContainer GetContainer()
        {
            return container;
        }
    }
}
