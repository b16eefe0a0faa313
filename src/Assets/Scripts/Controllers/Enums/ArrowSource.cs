/*
 * Three enum values, GameManager, ArrowController and ArrowInfo, backed by the default integers 0,
 * 1 and 2.
 */
namespace Assets.Scripts.Controllers.Enums
{
    public enum ArrowSource
    {
        GameManager,
        ArrowController,
        ArrowInfo
    }
}
