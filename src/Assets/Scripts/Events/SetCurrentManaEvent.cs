/*
 * Event type whose only payload is a single int value.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Events
{
    public class SetCurrentManaEvent : Event<SetCurrentManaEvent, int>
    {
    }
}
