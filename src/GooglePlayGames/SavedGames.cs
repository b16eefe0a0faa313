/*
 * Declares ReportProgress, a callback taking an id, a progress value and a result callback, plus
 * DataSource, which selects cache-or-network versus network-only reads.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native;
using System;

namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi.SavedGame {

    public enum DataSource {
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    }
}
