// Stand-in for Zenject 2's DiContainer and its binder, written from this game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Zenject
{
    /// <summary>
    /// Binds contract types to concrete types, with one instance per concrete type and container,
    /// shared by every binding to it. What it cannot resolve it asks its parent for.
    /// </summary>
    public class DiContainer
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Objects that had their [FirstInject] calls; weak, so it keeps nothing alive.
        private static readonly ConditionalWeakTable<object, object> firstInjected = new ConditionalWeakTable<object, object>();

        private readonly DiContainer parent;
        private readonly Dictionary<Type, List<Type>> bindings = new Dictionary<Type, List<Type>>();
        private readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();
        private GameObjectInstantiator instantiator;

        public DiContainer()
            : this(null)
        {
        }

        public DiContainer(DiContainer parent)
        {
            this.parent = parent;
        }

        public BinderGeneric<TContract> Bind<TContract>()
        {
            return new BinderGeneric<TContract>(this);
        }

        internal void AddBinding(Type contract, Type concrete, object instance)
        {
            List<Type> concretes;
            if (!bindings.TryGetValue(contract, out concretes))
            {
                bindings[contract] = concretes = new List<Type>();
            }
            concretes.Add(concrete);
            if (instance != null)
            {
                singletons[concrete] = instance;
            }
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>The last binding of the type in this container, else the parent's.</summary>
        public object Resolve(Type type)
        {
            object result;
            if (!TryResolve(type, out result))
            {
                throw new InvalidOperationException("Zenject stand-in: nothing is bound to " + type.FullName + ".");
            }
            return result;
        }

        private bool TryResolve(Type type, out object result)
        {
            List<Type> concretes;
            if (type == typeof(DiContainer))
            {
                result = this;
            }
            else if (type == typeof(GameObjectInstantiator))
            {
                result = instantiator ?? (instantiator = new GameObjectInstantiator(this));
            }
            else if (bindings.TryGetValue(type, out concretes))
            {
                result = Single(concretes[concretes.Count - 1]);
            }
            else
            {
                result = null;
                return parent != null && parent.TryResolve(type, out result);
            }
            return true;
        }

        /// <summary>This container's one instance of the concrete type, made and injected on first use.</summary>
        private object Single(Type concrete)
        {
            object instance;
            if (singletons.TryGetValue(concrete, out instance))
            {
                return instance;
            }
            instance = Construct(concrete, new List<object>());
            // Stored before injection, so fields that refer back to it find it.
            singletons[concrete] = instance;
            Inject(instance);
            return instance;
        }

        /// <summary>
        /// Makes the type with its public constructor (the longest one): each parameter takes the first unused
        /// extra argument of a fitting type, else comes from the container. Then the object is injected.
        /// </summary>
        public object Instantiate(Type concreteType, params object[] extraArgs)
        {
            var extras = new List<object>(extraArgs);
            var instance = Construct(concreteType, extras);
            Inject(instance, extras.ToArray());
            return instance;
        }

        private object Construct(Type type, List<object> extras)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null || type.IsAbstract)
            {
                throw new InvalidOperationException("Zenject stand-in: cannot construct " + type.FullName + ".");
            }
            var values = constructor.GetParameters()
                .Select(p => Supply("parameter " + p.Name + " of " + type.FullName + "'s constructor", p.ParameterType, extras))
                .ToArray();
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
        }

        private object Supply(string target, Type type, List<object> extras)
        {
            var index = extras.FindIndex(type.IsInstanceOfType);
            if (index >= 0)
            {
                var extra = extras[index];
                extras.RemoveAt(index);
                return extra;
            }
            object value;
            if (TryResolve(type, out value))
            {
                return value;
            }
            throw new InvalidOperationException("Zenject stand-in: cannot fill " + target + ": nothing is bound to " + type.FullName + ".");
        }

        /// <summary>
        /// Fills the object's [Inject] fields (from fitting extra arguments first, else the container); then, the
        /// first time the object is injected, calls its [FirstInject] methods; then its [PostInject] methods.
        /// Base classes come before derived ones.
        /// </summary>
        public void Inject(object injectable, params object[] extraArgs)
        {
            var extras = new List<object>(extraArgs);
            var types = new List<Type>();
            for (var type = injectable.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                types.Insert(0, type);
            }

            foreach (var type in types)
            {
                foreach (var field in type.GetFields(Declared).Where(f => f.IsDefined(typeof(InjectAttribute), false)))
                {
                    field.SetValue(injectable, Supply("field " + type.FullName + "." + field.Name, field.FieldType, extras));
                }
            }

            object seen;
            if (!firstInjected.TryGetValue(injectable, out seen))
            {
                firstInjected.Add(injectable, null);
                CallMarked<FirstInjectAttribute>(injectable, types);
            }
            CallMarked<PostInjectAttribute>(injectable, types);
        }

        private static void CallMarked<TAttribute>(object injectable, List<Type> types) where TAttribute : Attribute
        {
            // An override and the method it overrides are one method: call it once.
            var called = new HashSet<MethodInfo>();
            foreach (var type in types)
            {
                foreach (var method in type.GetMethods(Declared))
                {
                    if (method.IsDefined(typeof(TAttribute), false) && called.Add(method.GetBaseDefinition()))
                    {
                        method.Invoke(injectable, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                }
            }
        }
    }

    /// <summary>What Bind&lt;TContract&gt;() returns: chooses the concrete type (and instance) of the binding.</summary>
    public class BinderGeneric<TContract>
    {
        private readonly DiContainer container;

        internal BinderGeneric(DiContainer container)
        {
            this.container = container;
        }

        /// <summary>The contract type itself, made by the container on first use.</summary>
        public void ToSingle()
        {
            container.AddBinding(typeof(TContract), typeof(TContract), null);
        }

        /// <summary>The container's one TConcrete, made on first use unless an instance was given for it.</summary>
        public void ToSingle<TConcrete>() where TConcrete : TContract
        {
            container.AddBinding(typeof(TContract), typeof(TConcrete), null);
        }

        /// <summary>The given instance becomes the container's one TConcrete, for this and every other binding to TConcrete.</summary>
        public void ToSingle<TConcrete>(TConcrete instance) where TConcrete : TContract
        {
            container.AddBinding(typeof(TContract), typeof(TConcrete), instance);
        }
    }
}
