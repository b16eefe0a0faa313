/*
 * Routes events to handler delegates that are filed under an event type. A subscriber can be a
 * whole object: its IEvent-based generic interfaces are found by reflection and bound to its
 * public Handle methods. It can also be a single Action, which is rebuilt as the matching
 * HandleDelegate. The nested HandlerContainer holds the per-type delegate sets that every Publish
 * overload reads, plus a per-object record that lets Unsubscribe(object) remove what
 * Subscribe(object) added. Publish has three families (all handlers, handlers whose GameObject
 * passes a filter, handlers on one GameObject), and each works over a copy of the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ReflectionExtensions = Assets.Scripts.Extensions.ReflectionExtensions;

namespace Assets.Scripts.SelfEventSystem
{
    /// <summary>
    /// Each instance is its own bus, because the container is a per-instance field: handlers
    /// subscribed on one aggregator are never seen by another.
    /// </summary>
    public class MonoEventAggregator : IEventAggregator
    {
        /// <summary>
        /// Owns both lookup tables. Removal by object uses the exact delegate instances recorded at
        /// subscription. Removal by Action relies on Delegate.Equals, which compares target and
        /// method, so a newly built delegate still finds the stored one in the HashSet.
        /// </summary>
        private class HandlerContainer
        {
            /// <summary>
            /// Pairs a delegate with the event type it was filed under, so Remove(object) knows
            /// which set to take it out of.
            /// </summary>
            private struct HandlerForType
            {
                public readonly Type Type;
                public readonly object Handler;
                public HandlerForType(Type type, object handler)
                {
                    Type = type;
                    Handler = handler;
                }
            }

            /// <summary>
            /// Maps an event type to its delegates. Because this is a HashSet, registering the same
            /// target and method twice leaves one entry, so that handler runs once per publish.
            /// Sets emptied by removal stay in the dictionary.
            /// </summary>
            private readonly Dictionary<Type, HashSet<object>> container = new Dictionary<Type, HashSet<object>>();

            /// <summary>
            /// Maps a subscriber object to what its reflection scan registered. The list is created
            /// inside the scan loop, so an object gets an entry only if at least one handler was
            /// found.
            /// </summary>
            private readonly Dictionary<object, List<HandlerForType>> objectHandlers =
                new Dictionary<object, List<HandlerForType>>();

            public HandlerContainer()
            {

            }

            /// <summary>
            /// Builds one bound delegate per qualifying interface. For example, an interface with
            /// generic arguments (DamageEvent, int) yields the key DamageEvent and a
            /// HandleDelegate&lt;DamageEvent, int&gt; bound to the object's public
            /// Handle(DamageEvent, int).
            /// </summary>
            private Dictionary<Type, object> GetObjectEventHandlers(object handler)
            {
                var result = new Dictionary<Type, object>();
                var handlerType = handler.GetType();
                var eventTypes = handler.GetType().GetInterfaces().Where(x =>
                        typeof(IEvent).IsAssignableFrom(x) && ReflectionExtensions.IsGenericType(x));
                foreach (var eventType in eventTypes)
                {
                    // The first generic argument is the event type and becomes the key; the full
                    // argument list, including it, is the parameter list that Handle must have.
                    var argType = eventType.GetGenericArguments()[0];
                    var genericArgumentTypes = eventType.GetGenericArguments().ToArray();
                    // GetMethod searches public methods named Handle whose parameter types match
                    // the generic arguments exactly and in order. If none matches it returns null,
                    // and CreateDelegate below then throws.
                    var method = handlerType.GetMethod("Handle", genericArgumentTypes);
                    var genericArgumentsCount = genericArgumentTypes.Count();
                    Type delegateType = null;
                    // The generic argument count picks the delegate arity, 1 to 6 as the IEvent
                    // interfaces have. Any other count throws NotImplementedException during
                    // Subscribe.
                    switch (genericArgumentsCount)
                    {
                        case 1:
                            delegateType = typeof(HandleDelegate<>);
                            break;
                        case 2:
                            delegateType = typeof(HandleDelegate<,>);
                            break;
                        case 3:
                            delegateType = typeof(HandleDelegate<,,>);
                            break;
                        case 4:
                            delegateType = typeof(HandleDelegate<,,,>);
                            break;
                        case 5:
                            delegateType = typeof(HandleDelegate<,,,,>);
                            break;
                        case 6:
                            delegateType = typeof(HandleDelegate<,,,,,>);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    // Closes the open delegate type over the same arguments so its signature
                    // matches the Handle method found above; CreateDelegate then binds it to this
                    // handler instance.
                    var genericDelegateType = delegateType.MakeGenericType(genericArgumentTypes);
                    var action = Delegate.CreateDelegate(genericDelegateType, handler, method);
                    // Dictionary.Add throws if two interfaces share the same first generic
                    // argument, so one object can handle a given event type through only one
                    // interface.
                    result.Add(argType, action);
                }
                return result;
            }

            /// <summary>
            /// Creates the set for a type the first time that type is used, then adds the delegate;
            /// adding an equal delegate again leaves the set unchanged.
            /// </summary>
            public void Add(Type type, object action)
            {
                HashSet<object> actions;
                if (!container.TryGetValue(type, out actions))
                {
                    container.Add(type, (actions = new HashSet<object>()));
                }
                actions.Add(action);
            }

            public void Add(object handler)
            {
                // Subscribing an object that already has an entry does nothing, so Remove(object)
                // never has duplicates to undo. An object whose scan found no handlers gets no
                // entry and is scanned again on every call.
                if (!objectHandlers.ContainsKey(handler))
                {
                    var handlers = GetObjectEventHandlers(handler);
                    foreach (var x in handlers)
                    {
                        var type = x.Key;
                        Add(type, x.Value);
                        List<HandlerForType> handlersOfObject;
                        if (!objectHandlers.TryGetValue(handler, out handlersOfObject))
                        {
                            handlersOfObject = new List<HandlerForType>();
                            objectHandlers.Add(handler, handlersOfObject);
                        }
                        // Records the same delegate instance that went into the type set, so
                        // Remove(object) takes out exactly that instance.
                        handlersOfObject.Add(new HandlerForType(type, x.Value));
                    }
                }
            }

            public void Remove(Type type, object action)
            {
                // Throws KeyNotFoundException when nothing was ever added for the type. Removing a
                // delegate that is absent from an existing set returns false, and that result is
                // ignored.
                container[type].Remove(action);
            }

            public void Remove(object handler)
            {
                List<HandlerForType> handlersOfObject;
                // An object with no entry is ignored. The entry is dropped after its delegates are
                // removed, so a later Subscribe(object) scans and registers it again.
                if (objectHandlers.TryGetValue(handler, out handlersOfObject))
                {
                    foreach (var x in handlersOfObject)
                    {
                        Remove(x.Type, x.Handler);
                    }
                    objectHandlers.Remove(handler);
                }
            }

            /// <summary>
            /// Returns the live set rather than a copy, which is why the Publish methods call
            /// ToList before invoking anything. An unknown type gives an empty sequence, not null.
            /// </summary>
            public IEnumerable<object> Get(Type type)
            {
                HashSet<object> actions;
                if (container.TryGetValue(type, out actions))
                    return actions;
                return Enumerable.Empty<object>();
            }
        }

        private readonly HandlerContainer handlerContainer = new HandlerContainer();

        /// <summary>
        /// True only while at least one delegate is registered; a set emptied by unsubscribing
        /// counts as no handler.
        /// </summary>
        public bool HandlerExistsFor(Type eventType)
        {
            return handlerContainer.Get(eventType).Any();
        }

        /// <summary>
        /// Registers each Handle method the object exposes through its qualifying generic
        /// interfaces; GetObjectEventHandlers describes which inputs throw.
        /// </summary>
        public void Subscribe(object subscriber)
        {
            handlerContainer.Add(subscriber);
        }

        /// <summary>
        /// Only the type TEvent decides where the delegate is filed. The Action is rebuilt from its
        /// target and method as a HandleDelegate, so Publish can cast it and Unsubscribe can build
        /// an equal one. These Action overloads stop at three extra arguments, so handlers with
        /// four or five are added only through Subscribe(object).
        /// </summary>
        public void Subscribe<TEvent>(TEvent targetEvent, Action<TEvent> action) where TEvent : Event<TEvent>
        {
            handlerContainer.Add(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent>), action.Target, action.Method));
        }

        /// <summary>
        /// Same as the one-argument form, with TArg1 carried into the delegate type so the matching
        /// Publish cast succeeds.
        /// </summary>
        public void Subscribe<TEvent, TArg1>(TEvent targetEvent, Action<TEvent, TArg1> action)
            where TEvent : Event<TEvent, TArg1>
        {
            handlerContainer.Add(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent, TArg1>), action.Target, action.Method));
        }

        public void Subscribe<TEvent, TArg1, TArg2>(TEvent targetEvent, Action<TEvent, TArg1, TArg2> action)
            where TEvent : Event<TEvent, TArg1, TArg2>
        {
            handlerContainer.Add(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent, TArg1, TArg2>), action.Target, action.Method));
        }

        public void Subscribe<TEvent, TArg1, TArg2, TArg3>(TEvent targetEvent, Action<TEvent, TArg1, TArg2, TArg3> action)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            handlerContainer.Add(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent, TArg1, TArg2, TArg3>), action.Target, action.Method));
        }

        /// <summary>
        /// Removes only the delegates that Subscribe(object) recorded for this object. A delegate
        /// added through an Action overload stays registered unless it equals one of them.
        /// </summary>
        public void Unsubscribe(object subscriber)
        {
            handlerContainer.Remove(subscriber);
        }

        /// <summary>
        /// Finds the stored delegate by equality of target and method, so an Action with the same
        /// target and method as the one subscribed removes it. Throws KeyNotFoundException if
        /// nothing was ever subscribed for TEvent.
        /// </summary>
        public void Unsubscribe<TEvent>(TEvent targetEvent, Action<TEvent> action) where TEvent : Event<TEvent>
        {
            handlerContainer.Remove(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent>), action.Target, action.Method));
        }

        public void Unsubscribe<TEvent, TArg1>(TEvent targetEvent, Action<TEvent, TArg1> action)
            where TEvent : Event<TEvent, TArg1>
        {
            handlerContainer.Remove(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent, TArg1>), action.Target, action.Method));
        }

        public void Unsubscribe<TEvent, TArg1, TArg2>(TEvent targetEvent, Action<TEvent, TArg1, TArg2> action)
            where TEvent : Event<TEvent, TArg1, TArg2>
        {
            handlerContainer.Remove(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent, TArg1, TArg2>), action.Target, action.Method));
        }

        public void Unsubscribe<TEvent, TArg1, TArg2, TArg3>(TEvent targetEvent,
            Action<TEvent, TArg1, TArg2, TArg3> action)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            handlerContainer.Remove(typeof(TEvent), Delegate.CreateDelegate(typeof(HandleDelegate<TEvent, TArg1, TArg2, TArg3>), action.Target, action.Method));
        }

        /// <summary>
        /// Invokes, in the order of the copy, only delegates whose target is a live MonoBehaviour
        /// whose GameObject passes filterFunc. Handlers bound to static methods or to plain objects
        /// are never called here, and filterFunc runs once for each candidate delegate.
        /// </summary>
        public void Publish<TEvent>(Func<GameObject, bool> filterFunc, TEvent targetEvent) where TEvent : Event<TEvent>
        {
            // Copies the set so handlers can subscribe or unsubscribe during dispatch without
            // breaking the loop; such changes apply from the next publish.
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = 0; i < actions.Count; i++)
            {
                var action = (HandleDelegate<TEvent>)actions[i];
                var mono = action.Target as MonoBehaviour;
                // mono is typed MonoBehaviour, so this uses Unity's overloaded equality: a
                // destroyed component compares equal to null and its handler is skipped.
                if (mono != null && filterFunc(mono.gameObject))
                    action(targetEvent);
            }
        }

        /// <summary>
        /// Same selection as the one-argument filter overload, passing arg1 through to each chosen
        /// handler.
        /// </summary>
        public void Publish<TEvent, TArg1>(Func<GameObject, bool> filterFunc, TEvent targetEvent, TArg1 arg1)
            where TEvent : Event<TEvent, TArg1>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = 0; i < actions.Count; i++)
            {
                var action = (HandleDelegate<TEvent, TArg1>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null && filterFunc(mono.gameObject))
                    action(targetEvent, arg1);
            }
        }

        public void Publish<TEvent, TArg1, TArg2>(Func<GameObject, bool> filterFunc, TEvent targetEvent, TArg1 arg1,
            TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = 0; i < actions.Count; i++)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null && filterFunc(mono.gameObject))
                    action(targetEvent, arg1, arg2);
            }
        }

        public void Publish<TEvent, TArg1, TArg2, TArg3>(Func<GameObject, bool> filterFunc, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3) where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = 0; i < actions.Count; i++)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null && filterFunc(mono.gameObject))
                    action(targetEvent, arg1, arg2, arg3);
            }
        }

        /// <summary>
        /// The four- and five-argument filter forms exist here only, so their handlers can come
        /// only from Subscribe(object).
        /// </summary>
        public void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(Func<GameObject, bool> filterFunc, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4) where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = 0; i < actions.Count; i++)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null && filterFunc(mono.gameObject))
                    action(targetEvent, arg1, arg2, arg3, arg4);
            }
        }

        public void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(Func<GameObject, bool> filterFunc,
            TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = 0; i < actions.Count; i++)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null && filterFunc(mono.gameObject))
                    action(targetEvent, arg1, arg2, arg3, arg4, arg5);
            }
        }

        /// <summary>
        /// Calls only handlers on components of the target GameObject. It walks the copy from last
        /// to first, so these handlers run in the reverse of the order the filter overloads use.
        /// </summary>
        public void Publish<TEvent>(GameObject target, TEvent targetEvent) where TEvent : Event<TEvent>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                var action = (HandleDelegate<TEvent>)actions[i];
                var mono = action.Target as MonoBehaviour;
                // A destroyed component fails this null check before its gameObject is read, so it
                // is never compared with target.
                if (mono != null)
                    if (mono.gameObject == target)
                        action(targetEvent);
            }
        }

        /// <summary>
        /// Same reverse walk and target match as the one-argument form, passing arg1 through.
        /// </summary>
        public void Publish<TEvent, TArg1>(GameObject target, TEvent targetEvent, TArg1 arg1)
            where TEvent : Event<TEvent, TArg1>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                var action = (HandleDelegate<TEvent, TArg1>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null)
                    if (mono.gameObject == target)
                        action(targetEvent, arg1);
            }
        }

        public void Publish<TEvent, TArg1, TArg2>(GameObject target, TEvent targetEvent, TArg1 arg1, TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null)
                    if (mono.gameObject == target)
                        action(targetEvent, arg1, arg2);
            }
        }

        public void Publish<TEvent, TArg1, TArg2, TArg3>(GameObject target, TEvent targetEvent, TArg1 arg1, TArg2 arg2,
            TArg3 arg3) where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null)
                    if (mono.gameObject == target)
                        action(targetEvent, arg1, arg2, arg3);
            }
        }

        /// <summary>
        /// Four-argument form; like every overload here, handlers that throw stop the walk, and the
        /// rest are not reached for this publish.
        /// </summary>
        public void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(GameObject target, TEvent targetEvent, TArg1 arg1,
            TArg2 arg2, TArg3 arg3, TArg4 arg4) where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null)
                    if (mono.gameObject == target)
                        action(targetEvent, arg1, arg2, arg3, arg4);
            }
        }

        public void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(GameObject target, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
        {
            var actions = handlerContainer.Get(typeof(TEvent)).ToList();
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>)actions[i];
                var mono = action.Target as MonoBehaviour;
                if (mono != null)
                    if (mono.gameObject == target)
                        action(targetEvent, arg1, arg2, arg3, arg4, arg5);
            }
        }

        public void Publish<TEvent>(TEvent targetEvent) where TEvent : Event<TEvent>
        {
            // Enumerates a snapshot, with no MonoBehaviour check. Every delegate for the type is
            // invoked, and a handler may subscribe or unsubscribe for this same type during
            // dispatch.
            foreach (var instance in handlerContainer.Get(typeof(TEvent)).ToList())
            {
                // The cast assumes every delegate filed under TEvent has this exact HandleDelegate
                // type; any other delegate type throws InvalidCastException here.
                var action = (HandleDelegate<TEvent>)instance;
                // If a handler throws, the loop ends and later handlers in the copy are not called
                // for this publish.
                action(targetEvent);
            }
        }

        /// <summary>
        /// Same broadcast as the one-argument form, with arg1 passed to every handler.
        /// </summary>
        public void Publish<TEvent, TArg1>(TEvent targetEvent, TArg1 arg1) where TEvent : Event<TEvent, TArg1>
        {
            foreach (var instance in handlerContainer.Get(typeof(TEvent)).ToList())
            {
                var action = (HandleDelegate<TEvent, TArg1>)instance;
                action(targetEvent, arg1);
            }
        }

        public void Publish<TEvent, TArg1, TArg2>(TEvent targetEvent, TArg1 arg1, TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>
        {
            foreach (var instance in handlerContainer.Get(typeof(TEvent)).ToList())
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2>)instance;
                action(targetEvent, arg1, arg2);
            }
        }

        public void Publish<TEvent, TArg1, TArg2, TArg3>(TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            foreach (var instance in handlerContainer.Get(typeof(TEvent)).ToList())
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3>)instance;
                action(targetEvent, arg1, arg2, arg3);
            }
        }

        /// <summary>
        /// Broadcasts to every handler for TEvent. Such four-argument handlers can only have come
        /// from Subscribe(object).
        /// </summary>
        public void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3,
            TArg4 arg4) where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
        {
            foreach (var instance in handlerContainer.Get(typeof(TEvent)).ToList())
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4>)instance;
                action(targetEvent, arg1, arg2, arg3, arg4);
            }
        }

        /// <summary>
        /// The widest form, matching the six-parameter HandleDelegate that Subscribe(object) builds
        /// when an interface has six generic arguments.
        /// </summary>
        public void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(TEvent targetEvent, TArg1 arg1, TArg2 arg2,
            TArg3 arg3, TArg4 arg4, TArg5 arg5) where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
        {
            foreach (var instance in handlerContainer.Get(typeof(TEvent)).ToList())
            {
                var action = (HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>)instance;
                action(targetEvent, arg1, arg2, arg3, arg4, arg5);
            }
        }
    }
}
