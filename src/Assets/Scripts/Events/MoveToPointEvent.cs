/*
 * Event type carrying a GameObject, a Vector3 and a float.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Events
{
    public class MoveToPointEvent : Event<MoveToPointEvent, GameObject, Vector3, float>
    {
    }
}
