namespace Assets.Scripts.Share
{
    /// <summary>
    /// A typed weak reference: it does not keep its target alive, and Target gives null once the
    /// target has been collected.
    /// </summary>
    public class WeakReference<T> where T : class
    {
        private readonly System.WeakReference reference;

        public WeakReference(T target)
        {
            reference = new System.WeakReference(target);
        }

        public T Target
        {
            get { return reference.Target as T; }
        }
    }
}
