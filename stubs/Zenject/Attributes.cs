// Stand-in for Zenject 2's injection attributes and this project's IOnInjection hook, written from this game's calls.
using System;

namespace Zenject
{
    /// <summary>Marks a field the container fills (private, readonly and inherited fields too).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    /// <summary>Marks a method the container calls after each injection of the object.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PostInjectAttribute : Attribute
    {
    }

    /// <summary>Marks a method the container calls only the first time the object is injected, before the PostInject ones.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class FirstInjectAttribute : Attribute
    {
    }

    /// <summary>A hook for each object the container injects; the stand-in calls none, as nothing binds one.</summary>
    public interface IOnInjection
    {
        void OnInjection(object injectable);
    }
}
