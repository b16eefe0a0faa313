using System;

namespace Player
{
    /// <summary>
    /// Starts the game at its splash scene and reads one command a line from standard input until
    /// quit, the end of input or the game's own Application.Quit(). Settings and completed levels
    /// are kept in player.prefs in the working folder.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host(Console.Out, "player.prefs");
            host.Start();
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
            // A download thread waits for more work; it must not keep the program open.
            Environment.Exit(0);
        }
    }
}
