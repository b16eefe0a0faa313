/*
 * Self-referencing generic bases for event types that take from zero to five extra handler
 * arguments. Each concrete event class gets one shared Tag instance, made by reflection, and the
 * aggregator's Publish overloads constrain TEvent to these bases so that the argument count and
 * types match the event's declaration.
 */
namespace Assets.Scripts.SelfEventSystem
{
    public abstract class Event<TEvent> where TEvent : Event<TEvent>
    {
        /// <summary>
        /// Passing true to CreateInstance allows a non-public parameterless constructor, so a
        /// derived event can hide its constructor and still get a Tag. One Tag exists for each
        /// closed event type, created when that type's static fields are first initialized.
        /// </summary>
        public static readonly TEvent Tag = (TEvent) System.Activator.CreateInstance(typeof (TEvent), true);

        protected Event() { }
    }

    public abstract class Event<TEvent, TArg1> where TEvent : Event<TEvent, TArg1>
    {
        public static readonly TEvent Tag = (TEvent) System.Activator.CreateInstance(typeof(TEvent), true);

        protected Event() { }
    }

    public abstract class Event<TEvent, TArg1, TArg2> where TEvent : Event<TEvent, TArg1, TArg2>
    {
        public static readonly TEvent Tag = (TEvent)System.Activator.CreateInstance(typeof(TEvent), true);

        protected Event() { }
    }

    public abstract class Event<TEvent, TArg1, TArg2, TArg3> where TEvent : Event<TEvent, TArg1, TArg2, TArg3>
    {
        public static readonly TEvent Tag = (TEvent)System.Activator.CreateInstance(typeof(TEvent), true);

        protected Event() { }
    }

    public abstract class Event<TEvent, TArg1, TArg2, TArg3, TArg4> where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4>
    {
        public static readonly TEvent Tag = (TEvent)System.Activator.CreateInstance(typeof(TEvent), true);

        protected Event() { }
    }

    public abstract class Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5> where TEvent : Event<TEvent, TArg1, TArg2, TArg3, TArg4, TArg5>
    {
        public static readonly TEvent Tag = (TEvent)System.Activator.CreateInstance(typeof(TEvent), true);

        protected Event() { }
    }
}
