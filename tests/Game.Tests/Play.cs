using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Controllers;
using Assets.Scripts.Events;
using Assets.Scripts.Managers;
using Assets.Scripts.SelfEventSystem;
using Player;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The game as the player starts it: a fresh engine, GlobalInstaller, the splash scene; commands
    /// go through the host as a user's would. With a prefs file, settings last between runs.
    /// </summary>
    public class Play
    {
        private readonly StringWriter output = new StringWriter();

        public Play(string prefsPath = null)
        {
            // A static count of enemies still flying in; a new program starts it at zero.
            EnemySmallMovingScript.CountColliders = 0;
            Host = new Host(output, prefsPath);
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

        /// <summary>
        /// Opens level NUMBER of CHAPTER from the main menu, first completing the level before it
        /// and the ten levels of the chapter before that unlock CHAPTER's button.
        /// </summary>
        public string Open(string chapter, int number)
        {
            if (number > 1)
            {
                PlayerPrefs.SetInt("Complete_" + chapter + "_" + (number - 2), 1);
            }
            var id = (ChapterId)System.Enum.Parse(typeof(ChapterId), chapter);
            for (var i = 0; id > ChapterId.Basic && i < 10; i++)
            {
                PlayerPrefs.SetInt("Complete_" + (id - 1) + "_" + i, 1);
            }
            return Run(Application.loadedLevelName == "SplashScene" ? "wait 3.1" : "",
                "click " + chapter, "click LevelButtonsPanel/" + number + " Button1Click");
        }

        public SceneSharingInfo Shared
        {
            get { return Host.Container.Resolve<ScenesChangeManager>().SceneSharingInfo; }
        }

        /// <summary>
        /// Subscribes a listener standing for the code outside the scripts that would handle
        /// these events.
        /// </summary>
        public Heard Listen()
        {
            var heard = new Heard();
            Host.Container.Resolve<IEventAggregator>().Subscribe(heard);
            return heard;
        }
    }

    public class Heard : IEvent<CollisionEnterEvent, GameObject, GameObject>, IEvent<BombButtonPressedCommandPanel>,
        IEvent<HasNoChargesCommandPanel>, IEvent<AllFilesDownloadEvent, FileDownloadManager>,
        IEvent<FileDownloadEvent, FileDownloadManager, string, string, bool>
    {
        public readonly List<string> Events = new List<string>();

        public void Handle(CollisionEnterEvent e, GameObject first, GameObject second)
        {
            Events.Add("collision " + first.name + " " + second.name);
        }

        public void Handle(BombButtonPressedCommandPanel e)
        {
            Events.Add("bomb");
        }

        public void Handle(HasNoChargesCommandPanel e)
        {
            Events.Add("no charges");
        }

        public void Handle(AllFilesDownloadEvent e, FileDownloadManager manager)
        {
            Events.Add("all downloaded");
        }

        public void Handle(FileDownloadEvent e, FileDownloadManager manager, string uri, string path, bool success)
        {
            Events.Add("downloaded " + (success ? "ok" : "failed"));
        }
    }
}
