/*
 * Wraps a Zenject container so callers can build any type with its dependencies injected, passing
 * extra constructor arguments through.
 */
using Zenject;

namespace Assets.Scripts.Share
{
    public class DiFactory
    {
        private readonly DiContainer _container;

        public DiFactory(DiContainer container)
        {
            _container = container;
        }

        public T Create<T>(params object[] constructorArgs)
        {
            return (T)_container.Instantiate(typeof(T), constructorArgs);
        }
    }
}
