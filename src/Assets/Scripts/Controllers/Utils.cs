using System;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Static forms of the GameObject helpers; the lookups forward to GameObjectExtensions.
    /// </summary>
    public static class Utils
    {
        public static T GetComponentChecked<T>(GameObject go) where T : Component
        {
            return go.GetComponentChecked<T>();
        }

        public static T GetInterface<T>(GameObject go) where T : class
        {
            return go.GetInterface<T>();
        }

        public static T GetInterfaceChecked<T>(GameObject go) where T : class
        {
            return go.GetInterfaceChecked<T>();
        }

        /// <summary>
        /// Throws, naming the owner's type and the field, when an inspector field was left empty.
        /// Unity's == also counts a destroyed object as null.
        /// </summary>
        public static void ThrowWhenNull(object owner, UnityEngine.Object value, string name)
        {
            if (value == null)
            {
                throw new Exception(string.Format("{0}.{1} is not set", owner.GetType().Name, name));
            }
        }

        /// <summary>
        /// The size of the object's renderer bounds in world units.
        /// </summary>
        public static Vector3 GetObjectBounds(GameObject go)
        {
            return go.GetComponent<Renderer>().bounds.size;
        }

        public static Vector3 DetermineScale(GameObject go)
        {
            return go.transform.lossyScale;
        }

        /// <summary>
        /// The parent's combined scale, or one when the object has no parent.
        /// </summary>
        public static Vector3 DetermineParentScale(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent != null ? parent.lossyScale : Vector3.one;
        }
    }
}
