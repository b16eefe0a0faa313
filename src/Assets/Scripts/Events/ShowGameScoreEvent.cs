/*
 * Event type whose only payload is a single int value.
 */
using Assets.Scripts.SelfEventSystem;

namespace Assets.Scripts.Events
{
    public class ShowGameScoreEvent: Event<ShowGameScoreEvent, int>
    {
    }
}
