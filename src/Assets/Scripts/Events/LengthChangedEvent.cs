/*
 * Event type pairing an ArrowSource with a float value.
 */
using Assets.Scripts.Controllers.Enums;
using Assets.Scripts.SelfEventSystem;

namespace Assets.Scripts.Events
{
    public class LengthChangedEvent: Event<LengthChangedEvent, ArrowSource, float>
    {
    }
}
