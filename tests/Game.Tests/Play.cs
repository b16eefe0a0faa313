using System.IO;
using Assets.Scripts.Controllers;
using Player;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The game as the player starts it: a fresh engine, GlobalInstaller, the splash scene; commands
    /// go through the host as a user's would.
    /// </summary>
    public class Play
    {
        private readonly StringWriter output = new StringWriter();

        public Play()
        {
            // A static count of enemies still flying in; a new program starts it at zero.
            EnemySmallMovingScript.CountColliders = 0;
            Host = new Host(output);
            Host.Start();
        }

        public Host Host { get; private set; }

        /// <summary>
        /// Runs the commands and returns what the host printed for them.
        /// </summary>
        public string Run(params string[] lines)
        {
            var start = output.ToString().Length;
            foreach (var line in lines)
            {
                Host.Execute(line);
            }
            return output.ToString().Substring(start);
        }
    }
}
