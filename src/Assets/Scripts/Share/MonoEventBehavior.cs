/// <summary>
/// The name most scripts derive from, joined to its twin BetterEventBehaviour: the same injected
/// aggregator and the same subscribe and unsubscribe handling. It sits in the global namespace so
/// every script finds it.
/// </summary>
public class MonoEventBehavior : Assets.Scripts.Share.BetterEventBehaviour
{
}
