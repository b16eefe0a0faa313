/*
 * Holds one demo step: its command, two float coordinates, a delay and text.
 */
namespace Assets.Scripts.Level
{
    public class DemoCommand
    {
        public DemoCommandEnum Command;

        public float X;

        public float Y;

        public float Delay;

        public string Text;
    }
}
