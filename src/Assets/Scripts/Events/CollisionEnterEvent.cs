/*
 * Event type whose payload is a pair of GameObjects.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Events
{
    public class CollisionEnterEvent : Event<CollisionEnterEvent, GameObject, GameObject>
    {
    }
}
