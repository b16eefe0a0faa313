/*
 * Exposes three Type properties as extension methods, each returning the property of the same name
 * unchanged.
 */
using System;

namespace Assets.Scripts.Extensions
{
    public static class ReflectionExtensions
    {
        public static bool IsAbstract(this Type t)
        {
            return t.IsAbstract;
        }

        public static bool IsInterface(this Type t)
        {
            return t.IsInterface;
        }

        public static bool IsGenericType(this Type t)
        {
            return t.IsGenericType;
        }
    }
}
