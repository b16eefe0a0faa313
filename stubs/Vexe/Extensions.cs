// Stand-in for Vexe Framework's (VFW) GameObject and enumerable extensions, written from this game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vexe.Runtime.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>The first direct child of that name, or null.</summary>
        public static GameObject GetChild(this GameObject inside, string name)
        {
            foreach (var child in inside.GetChildren())
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>The GameObjects of the direct children, in order.</summary>
        public static IEnumerable<GameObject> GetChildren(this GameObject parent)
        {
            var children = new List<GameObject>();
            var transform = parent.transform;
            for (var i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i).gameObject);
            }
            return children;
        }

        /// <summary>Destroys every direct child (with Object.Destroy, so at the end of the frame).</summary>
        public static void DestroyChildren(this GameObject gameObject)
        {
            foreach (var child in gameObject.GetChildren())
            {
                UnityEngine.Object.Destroy(child);
            }
        }
    }

    public static class GenericEnumerableExtensions
    {
        /// <summary>Calls the action on each item and returns the source.</summary>
        public static IEnumerable<T> Foreach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                action(item);
            }
            return enumerable;
        }
    }
}
