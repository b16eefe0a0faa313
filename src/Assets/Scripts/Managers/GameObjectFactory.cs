namespace Assets.Scripts.Managers
{
    // Bound as a single instance in GlobalInstaller; nothing in the scripts calls a member of it.
    public class GameObjectFactory
    {
    }
}
