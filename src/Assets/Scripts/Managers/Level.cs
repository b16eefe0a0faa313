namespace Assets.Scripts.Managers
{
    /// <summary>
    /// One level of a chapter: Index is its zero-based place in the chapter, and Path the
    /// Resources path of its file, numbered from 1, e.g. "Levels/Basic/1" for index 0.
    /// </summary>
    public class Level
    {
        public Level(ChapterId chapter, int index)
        {
            Chapter = chapter;
            Index = index;
        }

        public ChapterId Chapter { get; private set; }

        public int Index { get; private set; }

        public string Path
        {
            get { return "Levels/" + Chapter + "/" + (Index + 1); }
        }
    }
}
