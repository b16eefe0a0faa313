namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Bound as a single instance in GlobalInstaller; nothing in the scripts calls a member of it.
    /// </summary>
    public class GameObjectFactory
    {
    }
}
