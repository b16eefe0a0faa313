/*
 * Payload-free event type; publishing it is the whole message.
 */
using Assets.Scripts.SelfEventSystem;

namespace Assets.Scripts.Events
{
    public class ShowWinMenuEvent : Event<ShowWinMenuEvent>
    {
    }
}
