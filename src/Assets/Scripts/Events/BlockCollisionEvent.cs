/*
 * Event type whose only payload is a single GameObject.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Events
{
    public class BlockCollisionEvent : Event<BlockCollisionEvent, GameObject> { }
}
