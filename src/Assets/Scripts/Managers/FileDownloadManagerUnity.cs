/*
 * Connects the download manager to the game by publishing each file result and each finished round
 * as events through an injected aggregator. It also stores downloaded paths in PlayerPrefs, so
 * later Download calls can skip files already on disk.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class FileDownloadEvent : Event<FileDownloadEvent, FileDownloadManager, string, string, bool >
    {
    }

    public class AllFilesDownloadEvent : Event<AllFilesDownloadEvent, FileDownloadManager>
    {
    }

    public class FileDownloadManagerUnity : FileDownloadManager
    {
        protected const string PREFS_PREFIX="FILE_CACHE_";

        /// <summary>
        /// Zenject fills this field by injection; when nothing is injected, the publish calls below
        /// are skipped.
        /// </summary>
        [Zenject.Inject]
        private readonly IEventAggregator aggregator;

        protected override void OnFileDownloaded(string uri, string localpath, bool success)
        {
            Debug.Log("EVENT Publish: FileDownloadEvent: "+uri);
            if (aggregator != null)
                aggregator.Publish<FileDownloadEvent, FileDownloadManager, string, string, bool>(FileDownloadEvent.Tag, this, uri, localpath, success);
        }

        protected override void OnAllFilesDownloaded()
        {
            Debug.Log("EVENT Publish: AllFilesDownloadEvent");
            if (aggregator != null)
                aggregator.Publish<AllFilesDownloadEvent, FileDownloadManager>(AllFilesDownloadEvent.Tag, this);
        }

        protected override string GetFileCache(string uri) {
            return PlayerPrefs.GetString(PREFS_PREFIX+uri);
        }
        protected override void SetFileCache(string uri, string localpath) {
            PlayerPrefs.SetString(PREFS_PREFIX+uri, localpath);
            // Save writes the prefs to disk at once, so a recorded path survives the app closing
            // right after a download.
            PlayerPrefs.Save();
        }
    }
}
