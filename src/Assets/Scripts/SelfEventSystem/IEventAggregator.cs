/*
 * Declares a typed publish/subscribe contract with three parts: events are classes deriving from
 * Event<TEvent, ...> with zero to five argument types, handlers implement the matching IEvent
 * interface's Handle, and an aggregator routes each Publish call. Each event arity gets its own
 * Publish overload in three forms: aimed at one GameObject, at the GameObjects a predicate
 * accepts, or with no target. The HandleDelegate types mirror the Handle signatures, arity for
 * arity.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.SelfEventSystem
{
    /// <summary>
    /// Internal callback shape for a handler of an event with no extra arguments; the overloads
    /// below add one to five typed arguments, in the same order as Publish passes them.
    /// </summary>
    internal delegate void HandleDelegate<TEvent>(TEvent tEvent);

    internal delegate void HandleDelegate<TEvent, TArg1>(TEvent tEvent, TArg1 arg1);

    internal delegate void HandleDelegate<TEvent, TArg1, TArg2>(TEvent tEvent,
        TArg1 arg1, TArg2 arg2);

    internal delegate void HandleDelegate<TEvent, TArg1, TArg2, TArg3>(TEvent tEvent,
        TArg1 arg1, TArg2 arg2, TArg3 arg3);

    internal delegate void HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4>(
        TEvent tEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4);

    internal delegate void HandleDelegate<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(
        TEvent tEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5);

    public interface IEventAggregator
    {
        #region Methods

        /// <summary>
        /// Takes a runtime Type rather than a generic parameter, so a caller can query for an event
        /// type known only at run time.
        /// </summary>
        bool HandlerExistsFor(Type eventType);

        /// <summary>
        /// Accepts any object; nothing in this signature requires the subscriber to implement an
        /// IEvent interface, so a mismatched object is not rejected at compile time.
        /// </summary>
        void Subscribe(object subscriber);

        void Unsubscribe(object subscriber);

        /// <summary>
        /// The constraint binds TEvent to Event&lt;TEvent&gt;, a self-referencing generic, so only
        /// an event type declared with exactly this argument list fits this overload; the same
        /// pattern fixes TArg1 to TArg5 in the overloads that follow.
        /// </summary>
        void Publish<TEvent>(GameObject target, TEvent targetEvent)
            where TEvent : Event<TEvent>;

        void Publish<TEvent, TArg1>(GameObject target, TEvent targetEvent, TArg1 arg1)
            where TEvent : Event<TEvent, TArg1>;

        void Publish<TEvent, TArg1, TArg2>(GameObject target, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>;

        void Publish<TEvent, TArg1, TArg2, TArg3>(GameObject target, TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>;

        void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(GameObject target,
            TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>;

        void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(GameObject target,
            TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>;

        /// <summary>
        /// Predicate form: filterFunc receives a GameObject and returns true for those that should
        /// be targeted, in place of naming a single target.
        /// </summary>
        void Publish<TEvent>(Func<GameObject, bool> filterFunc, TEvent targetEvent)
            where TEvent : Event<TEvent>;

        void Publish<TEvent, TArg1>(Func<GameObject, bool> filterFunc, TEvent targetEvent,
            TArg1 arg1)
            where TEvent : Event<TEvent, TArg1>;

        void Publish<TEvent, TArg1, TArg2>(Func<GameObject, bool> filterFunc,
            TEvent targetEvent, TArg1 arg1, TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>;

        void Publish<TEvent, TArg1, TArg2, TArg3>(Func<GameObject, bool> filterFunc,
            TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>;

        void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(Func<GameObject, bool> filterFunc,
            TEvent targetEvent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>;

        void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(
            Func<GameObject, bool> filterFunc, TEvent targetEvent, TArg1 arg1, TArg2 arg2,
            TArg3 arg3, TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>;

        /// <summary>
        /// Untargeted form: neither a GameObject nor a filter is given.
        /// </summary>
        void Publish<TEvent>(TEvent targetEvent)
            where TEvent : Event<TEvent>;

        void Publish<TEvent, TArg1>(TEvent targetEvent, TArg1 arg1)
            where TEvent : Event<TEvent, TArg1>;

        void Publish<TEvent, TArg1, TArg2>(TEvent targetEvent, TArg1 arg1, TArg2 arg2)
            where TEvent : Event<TEvent, TArg1, TArg2>;

        void Publish<TEvent, TArg1, TArg2, TArg3>(TEvent targetEvent, TArg1 arg1,
            TArg2 arg2, TArg3 arg3)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3>;

        void Publish<TEvent, TArg1, TArg2, TArg3, TArg4>(TEvent targetEvent, TArg1 arg1,
            TArg2 arg2, TArg3 arg3, TArg4 arg4)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>;

        void Publish<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>(TEvent targetEvent,
            TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
            where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>;

        #endregion
    }

    /// <summary>
    /// Handler side of an event with no arguments; it extends the non-generic IEvent, giving every
    /// arity a common base type.
    /// </summary>
    public interface IEvent<TEvent> : IEvent
        where TEvent : Event<TEvent>
    {
        void Handle(TEvent tevent);
    }

    public interface IEvent<TEvent, TArg1> : IEvent
        where TEvent : Event<TEvent, TArg1>
    {
        void Handle(TEvent tevent, TArg1 arg1);
    }

    public interface IEvent<TEvent, TArg1, TArg2> : IEvent
        where TEvent : Event<TEvent, TArg1, TArg2>
    {
        void Handle(TEvent tevent, TArg1 arg1, TArg2 arg2);
    }

    public interface IEvent<TEvent, TArg1, TArg2, TArg3> : IEvent
        where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
    {
        void Handle(TEvent tevent, TArg1 arg1, TArg2 arg2, TArg3 arg3);
    }

    public interface IEvent<TEvent, TArg1, TArg2, TArg3, TArg4> : IEvent
        where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
    {
        void Handle(TEvent tevent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4);
    }

    public interface IEvent<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5> : IEvent
        where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
    {
        /// <summary>
        /// Argument order matches the corresponding Publish overload, so arg1 given to Publish
        /// lines up with arg1 here.
        /// </summary>
        void Handle(TEvent tevent, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4,
            TArg5 arg5);
    }
}
