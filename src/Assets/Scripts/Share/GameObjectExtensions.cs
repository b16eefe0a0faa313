using System;
using System.Linq;
using Assets.Scripts.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Share
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// GetComponent that throws, naming the component type and the object, when the component
        /// is missing.
        /// </summary>
        public static T GetComponentChecked<T>(this GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            if (component == null)
            {
                throw new Exception(string.Format("Component {0} not found on {1}", typeof(T).Name, go.name));
            }
            return component;
        }

        public static T GetComponentChecked<T>(this Component component) where T : Component
        {
            return component.gameObject.GetComponentChecked<T>();
        }

        /// <summary>
        /// The first component implementing T, or null when there is none.
        /// </summary>
        public static T GetInterface<T>(this GameObject go) where T : class
        {
            return go.GetComponents<Component>().OfType<T>().FirstOrDefault();
        }

        public static T GetInterfaceChecked<T>(this GameObject go) where T : class
        {
            T result = go.GetInterface<T>();
            if (result == null)
            {
                throw new Exception(string.Format("Interface {0} not found on {1}", typeof(T).Name, go.name));
            }
            return result;
        }

        public static T GetGameObjectType<T>(this GameObject go) where T : struct, IConvertible
        {
            return go.GetInterfaceChecked<IGameObjectType<T>>().GameObjectType;
        }

        /// <summary>
        /// Enables or disables every 2D collider on the object itself.
        /// </summary>
        public static void SetActive2DColliders(this GameObject go, bool state)
        {
            foreach (Collider2D collider in go.GetComponents<Collider2D>())
            {
                collider.enabled = state;
            }
        }

        /// <summary>
        /// Activates or deactivates the child objects that carry a ParticleSystem.
        /// </summary>
        public static void SetActiveParticleSystem(this GameObject go, bool state)
        {
            foreach (Transform child in go.transform)
            {
                if (child.GetComponent<ParticleSystem>() != null)
                {
                    child.gameObject.SetActive(state);
                }
            }
        }
    }
}
