// Stand-in for Zenject 2's Unity side (MonoInstaller, GameObjectInstantiator), written from this game's calls.
using UnityEngine;

namespace Zenject
{
    /// <summary>A scene component that adds bindings to the container the host gives it.</summary>
    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; set; }

        public abstract void InstallBindings();
    }

    /// <summary>Clones prefabs and injects the clone's components; every container supplies its own.</summary>
    public class GameObjectInstantiator
    {
        private readonly DiContainer container;

        public GameObjectInstantiator(DiContainer container)
        {
            this.container = container;
        }

        /// <summary>Clones the template, then injects every MonoBehaviour of the clone, inactive ones too.</summary>
        public GameObject Instantiate(GameObject template)
        {
            var clone = Object.Instantiate(template);
            foreach (var behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
            {
                container.Inject(behaviour);
            }
            return clone;
        }
    }
}
