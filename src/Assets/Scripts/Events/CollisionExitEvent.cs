/*
 * Event type whose payload is a pair of GameObjects.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Events
{
    public class CollisionExitEvent : Event<CollisionExitEvent, GameObject, GameObject>
    {
    }
}
