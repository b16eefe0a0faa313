/*
 * Dispatches events to subscribers by reflection. Each subscriber is wrapped in a Handler that
 * holds it through a weak reference and maps each event type to the Handle method found on its
 * IEvent-derived generic interfaces. Each Publish overload packs the event object and its
 * arguments into one array and passes it to PublishProt. PublishProt copies the handler list under
 * the lock, calls the handlers outside the lock on the caller's thread, and then removes any
 * handler whose subscriber has been collected. The targeted overloads reach only MonoBehaviour
 * subscribers whose GameObject equals the target, and the filtered overloads reach only those
 * whose GameObject passes the caller's predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Extensions;
using UnityEngine;

namespace Assets.Scripts.SelfEventSystem
{
    public class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// Doubles as the lock object, and every read or write of the list happens inside
        /// lock(handlers). Subscription order is kept, so handlers are notified in the order they
        /// subscribed.
        /// </summary>
        private readonly List<Handler> handlers = new List<Handler>();

        /// <summary>
        /// Searches for any handler (that is alive) that handles the specified event type
        /// </summary>
        /// <param name="eventType">The event type to search for</param>
        /// <returns>Whether any handler handles the specific event type</returns>
        public bool HandlerExistsFor(Type eventType)
        {
            lock(handlers)
            {
                // Handles matches on assignability, so a handler registered for a base event type
                // also counts for a derived one. A handler whose subscriber has been collected
                // does not count.
                return handlers.Any(handler => handler.Handles(eventType) && !handler.IsDead);
            }
        }

        /// <summary>
        /// Registers an instance to be handling / getting events
        /// Note - Instance(s) MUST have at minimum ONE IHandle or IHandle&lt;TMessage> interface implemented.
        /// </summary>
        /// <param name="subscriber">The event subscriber.</param>
        /// <exception cref="System.ArgumentNullException">If the subscriber is null</exception>
        public virtual void Subscribe(object subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException("subscriber");

            lock(handlers) 
            {
                // Matches compares by reference, so subscribing the same instance twice leaves one
                // handler, and one Unsubscribe removes it. An instance with no matching interfaces
                // is still added, with an empty map.
                if (handlers.Any(x => x.Matches(subscriber)))
                {
                    return;
                }
                
                handlers.Add(new Handler(subscriber));
            }
        }

        /// <summary>
        /// Removes the handler registered for the given instance.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        /// <exception cref="System.ArgumentNullException">If the subscriber is null</exception>
        public virtual void Unsubscribe(object subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException("subscriber");
            
            lock(handlers) 
            {
                // Because Subscribe rejects duplicates, at most one handler can match.
                var found = handlers.FirstOrDefault(x=>x.Matches(subscriber));
                
                if(found != null)
                {
                    handlers.Remove(found);
                }
            }
        }

        protected virtual void PublishProt(Type targetEvent, params object[] parameters)
        {
            Handler[] toNotify;
            
            lock(handlers) 
            {
                // Working on a copy lets subscriber code subscribe or unsubscribe during dispatch
                // without changing the list being enumerated, and the lock is not held while that
                // code runs. A handler added during a publish does not receive that publish.
                toNotify = handlers.ToArray();
            }

            // ToList forces the lazy Where to run, so every handler is invoked here. Handle
            // returns false only for a collected subscriber. An exception thrown by a subscriber
            // reaches this point wrapped in TargetInvocationException, which skips the remaining
            // handlers and the pruning.
            var dead = toNotify
                .Where(handler => !handler.Handle(targetEvent, parameters))
                .ToList();
            
            if(dead.Any())
            {
                // The list may have changed since the copy was taken, so dead handlers are removed
                // by reference under a fresh lock rather than by position.
                lock(handlers)
                {
                    dead.Apply(x => handlers.Remove(x));
                }    
            }
        }

        /// <summary>
        /// Like the untargeted PublishProt, but only live subscribers that are MonoBehaviours on a
        /// GameObject passing the filter are called, as MonoEventAggregator's targeted and filtered
        /// overloads do. Collected subscribers are pruned the same way.
        /// </summary>
        protected virtual void PublishProt(Func<GameObject, bool> filterFunc, Type targetEvent, params object[] parameters)
        {
            Handler[] toNotify;

            lock(handlers)
            {
                toNotify = handlers.ToArray();
            }

            var dead = toNotify
                .Where(handler =>
                {
                    // Unity's == also treats a destroyed component as null, so it is skipped.
                    var mono = handler.Target as MonoBehaviour;
                    if (mono == null || !filterFunc(mono.gameObject))
                    {
                        // Skipped handlers are not invoked, but a collected one is still reported
                        // so that it gets pruned. A subscriber that is not a MonoBehaviour never
                        // receives targeted or filtered events, only the untargeted ones.
                        return handler.IsDead;
                    }
                    return !handler.Handle(targetEvent, parameters);
                })
                .ToList();

            if(dead.Any())
            {
                lock(handlers)
                {
                    dead.Apply(x => handlers.Remove(x));
                }
            }
        }

        public virtual void Publish<TEvent>(TEvent targetEvent)
            where TEvent : Event<TEvent>
        {
            // The event object is always the first element of the array, followed by the arguments
            // in order. This matches the parameter order of the Handle method that Handler looked
            // up.
            PublishProt(typeof (TEvent), targetEvent);
        }

        public virtual void Publish<TEvent, TSender>(TEvent targetEvent, TSender arg1)
            where TEvent : Event<TEvent, TSender>
        {
            PublishProt(typeof (TEvent), targetEvent, arg1);
        }

        public virtual void Publish<TEvent, TSender, TArg>(TEvent targetEvent, TSender arg1, TArg arg2)
            where TEvent : Event<TEvent, TSender, TArg>
        {
            PublishProt(typeof (TEvent), targetEvent, arg1, arg2);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3>(TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            PublishProt(typeof (TEvent), targetEvent, arg1, arg2, arg3);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3,
            TArg4 arg4)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
        {
            PublishProt(typeof (TEvent), targetEvent, arg1, arg2, arg3, arg4);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3,
            TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
        {
            PublishProt(typeof (TEvent), targetEvent, arg1, arg2, arg3, arg4, arg5);
        }

        public virtual void Publish<TEvent>(GameObject target, TEvent targetEvent)
            where TEvent : Event<TEvent>
        {
            // Uses Unity's GameObject equality. With a null or destroyed target, a live
            // subscriber's GameObject never compares equal, so no subscriber is called.
            PublishProt(gameObject => gameObject == target, typeof (TEvent), targetEvent);
        }

        public virtual void Publish<TEvent, TArg1>(GameObject target, TEvent targetEvent, TArg1 arg1)
            where TEvent : Event<TEvent, TArg1>
        {
            PublishProt(gameObject => gameObject == target, typeof (TEvent), targetEvent, arg1);
        }

        public virtual void Publish<TEvent, TArg1, TArg2>(GameObject target, TEvent targetEvent, TArg1 arg1, TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>
        {
            PublishProt(gameObject => gameObject == target, typeof (TEvent), targetEvent, arg1, arg2);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3>(GameObject target, TEvent targetEvent, TArg1 arg1, TArg2 arg2,
            TArg3 arg3)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            PublishProt(gameObject => gameObject == target, typeof (TEvent), targetEvent, arg1, arg2, arg3);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(GameObject target, TEvent targetEvent, TArg1 arg1,
            TArg2 arg2, TArg3 arg3, TArg4 arg4)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
        {
            PublishProt(gameObject => gameObject == target, typeof (TEvent), targetEvent, arg1, arg2, arg3, arg4);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(GameObject target, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
        {
            PublishProt(gameObject => gameObject == target, typeof (TEvent), targetEvent, arg1, arg2, arg3, arg4, arg5);
        }

        /// <summary>
        /// The predicate is called once for each live MonoBehaviour subscriber on every publish,
        /// and never when no such subscriber exists.
        /// </summary>
        public virtual void Publish<TEvent>(Func<GameObject, bool> filterFunc, TEvent targetEvent)
            where TEvent : Event<TEvent>
        {
            PublishProt(filterFunc, typeof (TEvent), targetEvent);
        }

        public virtual void Publish<TEvent, TArg1>(Func<GameObject, bool> filterFunc, TEvent targetEvent, TArg1 arg1)
            where TEvent : Event<TEvent, TArg1>
        {
            PublishProt(filterFunc, typeof (TEvent), targetEvent, arg1);
        }

        public virtual void Publish<TEvent, TArg1, TArg2>(Func<GameObject, bool> filterFunc, TEvent targetEvent, TArg1 arg1,
            TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>
        {
            PublishProt(filterFunc, typeof (TEvent), targetEvent, arg1, arg2);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3>(Func<GameObject, bool> filterFunc, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
        {
            PublishProt(filterFunc, typeof (TEvent), targetEvent, arg1, arg2, arg3);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(Func<GameObject, bool> filterFunc, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
        {
            PublishProt(filterFunc, typeof (TEvent), targetEvent, arg1, arg2, arg3, arg4);
        }

        public virtual void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(Func<GameObject, bool> filterFunc,
            TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
        {
            PublishProt(filterFunc, typeof (TEvent), targetEvent, arg1, arg2, arg3, arg4, arg5);
        }

        /// <summary>
        /// Binds one subscriber to the Handle methods of its event interfaces without keeping the
        /// subscriber alive.
        /// </summary>
        protected class Handler
        {
            /// <summary>
            /// Keyed by the first type argument of each interface, which is the event type. A later
            /// interface with the same first type argument overwrites the earlier entry.
            /// </summary>
            private readonly Dictionary<Type, MethodInfo> supportedHandlers =
                new Dictionary<Type, MethodInfo>();

            /// <summary>
            /// Weak, so the subscriber must be referenced elsewhere. Once it is collected, it
            /// silently stops receiving events and is pruned on the next publish.
            /// </summary>
            private readonly WeakReference reference;

            public Handler(object handler)
            {
                reference = new WeakReference(handler);

                var interfaces = handler.GetType().GetInterfaces()
                    .Where(x => typeof(IEvent).IsAssignableFrom(x) && x.IsGenericType());

                foreach(var current in interfaces)
                {
                    // Example: for an interface closed over MyEvent and int, the key is MyEvent,
                    // and the method looked up is Handle(MyEvent, int). The interface must declare
                    // a Handle method whose parameters are exactly its type arguments, in order.
                    var type = current.GetGenericArguments()[0];
                    var argumentTypes = current.GetGenericArguments().ToArray();
                    var method = current.GetMethod("Handle", argumentTypes);

                    supportedHandlers[type] = method;
                }
            }

            public bool IsDead
            {
                get { return reference.Target == null; }
            }

            /// <summary>
            /// The subscriber itself, or null once it has been collected.
            /// </summary>
            public object Target
            {
                get { return reference.Target; }
            }

            public bool Matches(object instance)
            {
                // Both operands are typed object, so this is reference identity. After the
                // subscriber is collected, Target is null and no non-null instance matches.
                return reference.Target == instance;
            }

            public bool Handle(Type messageType, params object[] arguments)
            {
                // Reading Target once into a local holds a strong reference, so the subscriber
                // cannot be collected between the null check and Invoke.
                var target = reference.Target;

                if(target == null)
                {
                    return false;
                }
                
                foreach(var pair in supportedHandlers)
                {
                    // A subscriber that handles a base event type also receives derived events.
                    // Every matching entry is invoked, in dictionary enumeration order.
                    if(pair.Key.IsAssignableFrom(messageType))
                    {
                        // The array is passed unchanged. Its length and element types must fit the
                        // method's parameters, otherwise reflection throws.
                        pair.Value.Invoke(target, arguments);
                    }
                }

                // Returns true even when no entry matched, so false means only that the subscriber
                // is gone.
                return true;
            }

            public bool Handles(Type messageType)
            {
                // Does not check liveness. HandlerExistsFor adds that check.
                return supportedHandlers.Any(pair => pair.Key.IsAssignableFrom(messageType));
            }
        }
    }
}
