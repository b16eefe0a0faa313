/*
 * Enumerates demo command kinds: hand placement and movement, button presses, delays, waits, level
 * loading and text display.
 */
namespace Assets.Scripts.Level
{
    public enum DemoCommandEnum
    {
        SetHand,

        MoveHand,

        MoveHandAndArrow,

        PressButton,

        PressLeftButton,

        PressRightButton,

        Delay,

        WaitForTurnEnd,

        LoadNormalLevel,

        MoveHandToArrowPosition,

        ShowDemoText,

        HideDemoText
    }
}
