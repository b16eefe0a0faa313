/*
 * Abstract MonoBehaviour carrying a settable DiContainer and two virtual hooks, run before and
 * after bindings, whose default bodies do nothing.
 */
using UnityEngine;
using ModestTree;

namespace Zenject
{
    public abstract class DecoratorInstaller : MonoBehaviour
    {
        public DiContainer Container
        {
            get;
            set;
        }

        public virtual void PreInstallBindings()
        { }

        public virtual void PostInstallBindings()
        { }
    }
}
