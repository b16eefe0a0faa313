/*
 * Holds ELEMENT_TYPE_NAME, a shared constant whose value is the string "type".
 */
namespace Assets.Scripts.Level.Const
{
    public static class LevelConst
    {
        #region Fields

        public const string ELEMENT_TYPE_NAME = "type";

        #endregion
    }
}
