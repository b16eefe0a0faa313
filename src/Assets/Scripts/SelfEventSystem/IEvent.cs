namespace Assets.Scripts.SelfEventSystem
{
    /// <summary>
    /// Marks an event handler. It has no members; the Handle methods come from the generic
    /// IEvent interfaces built on it.
    /// </summary>
    public interface IEvent
    {
    }
}
