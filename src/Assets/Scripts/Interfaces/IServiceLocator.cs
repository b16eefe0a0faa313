/*
 * Resolves services by type and also hands out a Zenject DiContainer.
 */
using Zenject;

namespace Assets.Scripts.Interfaces
{
    public interface IServiceLocator
    {
        TService Resolve<TService>();
        DiContainer GetContainer();
    }
}
