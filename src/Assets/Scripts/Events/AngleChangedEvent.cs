/*
 * Event type whose payload is an ArrowSource and a float.
 */
using Assets.Scripts.Controllers.Enums;
using Assets.Scripts.SelfEventSystem;

namespace Assets.Scripts.Events
{
    public class AngleChangedEvent : Event<AngleChangedEvent, ArrowSource, float>
    {
    }
}
