/*
 * Queues file downloads from URIs to local paths, runs them one at a time on a worker thread, and
 * hands the results back to whoever polls CallResultHandlersIfDownloaded. Download registers a
 * handler for each URI and adds the request to fileDownloads. StartDownload starts the worker if
 * needed and signals it. The worker moves each item, with its result, into fileDownloadsResults.
 * Handlers, cache writes and the completion hook therefore run on the polling thread, not on the
 * worker, and subclasses supply caching and notifications through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class FileDownloadManager
    {
        private Thread _thread;
        public delegate void FileDownloadHandler(FileDownloadManager manager, bool success, string uri, string localpath);
        /// <summary>
        /// One entry per pending URI; a second request for the same URI only adds its handler here,
        /// so that request's localpath, size and retry flag are not used.
        /// </summary>
        protected Dictionary<string, Delegate> fileDownloadDelegates = new Dictionary<string, Delegate>(); 
        protected Queue<FileDownloadInfo> fileDownloads = new Queue<FileDownloadInfo>();
        protected Queue<FileDownloadInfo> fileDownloadsResults = new Queue<FileDownloadInfo>();
        protected AutoResetEvent _startEvent = new AutoResetEvent(false);
        /// <summary>
        /// Set by the worker when a round finishes and cleared by CallResultHandlersIfDownloaded
        /// once the all-done hook has fired; it is volatile because two threads read and write it.
        /// </summary>
        protected volatile bool _downloadingCicleEnded = false;

        public FileDownloadManager()
        {

        }

        protected void StartThread()
        {
            // The worker loop never exits on its own, so after the first call this normally reuses
            // the running thread.
            if (_thread == null || !_thread.IsAlive)
            {
                _thread = new Thread(DownloadAllFiles);
                _thread.Start();
            }
        }

        public int GetFilesToDownloadCount()
        {
            return this.fileDownloads.Count;
        }

        public double GetFilesToDownloadSize() {
            lock (this.fileDownloads)
            {
                return this.fileDownloads.Sum(fi => fi._fileSize);
            }
        }

        public void Download(string uri, string localpath, double size, FileDownloadHandler handler, bool start, bool ignoreCache, bool retry)
        {
            Debug.Log("ADD FILE TO DOWNLOAD LIST from "+uri+" TO "+localpath);
            // A cached path whose file still exists is reported at once as a success, and nothing
            // is queued.
            if (!ignoreCache)
            {
                string cachedPath = GetFileCache(uri);
                if (cachedPath != null && File.Exists(cachedPath)) {
                    if (handler != null)
                        handler(this, true, uri, cachedPath);
                    else
                        DefaultHandler(this, true, uri, cachedPath);
                    return;
                }
            }
            
            lock (this.fileDownloads)
            {
                if (this.fileDownloadDelegates.ContainsKey(uri))
                {
                    this.fileDownloadDelegates[uri] = (FileDownloadHandler)FileDownloadHandler.Combine(this.fileDownloadDelegates[uri], handler);        
                }
                else
                {
                    this.fileDownloads.Enqueue(new FileDownloadInfo { _uri = uri, _localpath = localpath, _fileSize = size, _isRetry = retry });
                    if (handler != null)
                        this.fileDownloadDelegates[uri] = handler;
                    else {
                        FileDownloadHandler defHandler = new FileDownloadHandler(DefaultHandler);
                        this.fileDownloadDelegates[uri] = defHandler;
                    }
                }
            }

            if (start)
                StartDownload();
        }

        public void CallResultHandlersIfDownloaded() {
            while (this.fileDownloadsResults.Count > 0)
            {
                FileDownloadInfo info;
                lock (this.fileDownloadsResults)
                {
                    info = this.fileDownloadsResults.Dequeue();
                }
                ((FileDownloadHandler)this.fileDownloadDelegates[info._uri])(this, info._result, info._uri, info._localpath);                
                
                // A failed retryable item is back in the download queue, so its handlers stay
                // registered and are called again with its next result.
                if (info._result || !info._isRetry)
                {
                    this.fileDownloadDelegates[info._uri] = null;
                    this.fileDownloadDelegates.Remove(info._uri);
                }
                
                OnFileDownloaded(info._uri, info._localpath, info._result);
                if (info._result) {
                    SetFileCache(info._uri, info._localpath);
                }
            }
            // This can also fire when no results were drained, as long as the round has finished
            // and none of its results is still queued.
            if (_downloadingCicleEnded && this.fileDownloadsResults.Count == 0)
            {
                _downloadingCicleEnded = false;
                OnAllFilesDownloaded();
            }
        }

        protected static void DefaultHandler(FileDownloadManager manager, bool success, string uri, string localpath)
        {
            Debug.Log(string.Format("Download: {0} is {1}", uri, success));
        }

        public void StartDownload()
        {
            this.StartThread();
            // An AutoResetEvent stays signalled until the worker waits on it, so a Set made before
            // the new thread reaches WaitOne is not lost; several Sets made before one wait count
            // as a single round.
            _startEvent.Set();
        }

        protected void DownloadAllFiles()
        {
            Debug.Log("NEW DOWNLOAD THREAD");
            bool first = false;
            // Each round starts when the start event is signalled and drains the queue, including
            // items that Download enqueues while the round is running.
            while (first || _startEvent.WaitOne())
            {
                _downloadingCicleEnded = false;
                first = false;
                List<FileDownloadInfo> retryDownloads = new List<FileDownloadInfo>();
                while (this.fileDownloads.Count > 0)
                {
                    FileDownloadInfo downloadInfo;
                    lock (this.fileDownloads)
                    {
                        downloadInfo = this.fileDownloads.Dequeue();
                    }
                    
                    downloadInfo._result = DownloadFile(downloadInfo._uri, downloadInfo._localpath);

                    lock (this.fileDownloadsResults)
                    {
                        this.fileDownloadsResults.Enqueue(downloadInfo);
                    }
                    // Failed retryable items are held back until the queue is empty, so a round
                    // cannot loop on them; they wait for the next round.
                    if (!downloadInfo._result && downloadInfo._isRetry)
                        retryDownloads.Add(downloadInfo);
                }

                lock (this.fileDownloads)
                {
                    foreach (FileDownloadInfo downloadInfo in retryDownloads)
                    {
                        this.fileDownloads.Enqueue(downloadInfo);
                    }
                }
                _downloadingCicleEnded = true;
            }
        }

        protected virtual void OnFileDownloaded(string uri, string localpath, bool success)
        {
            
        }

        protected virtual void OnAllFilesDownloaded()
        {

        }

        protected class FileDownloadInfo
        {
            public string _uri;
            public string _localpath;
            public double _fileSize;
            public bool _isRetry;
            public bool _result;
        }

        /// <summary>
        /// Any exception from WebClient, such as a network error or an unwritable path, is turned
        /// into false.
        /// </summary>
        public static bool DownloadFile(string uri, string localpath)
        {
            Debug.Log(string.Format("try download: {0}", uri));
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(uri, localpath);
                    Debug.Log(string.Format("downloaded: {0} to {1}", uri, localpath));
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returning null here means Download never finds a cached copy unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual string GetFileCache(string uri) {
            return null;
        }
        protected virtual void SetFileCache(string uri, string localpath) {
        
        }
    }
}
