using GooglePlayGames.BasicApi;
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Resolution strategies.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
    }

    /// <summary>
    /// Conflict resolver.  Client code can only call ChooseMetadata.
    /// </summary>
    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    /// <summary>
    /// Meta data about a saved game.
    /// </summary>
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }

        string Filename { get; }

        string Description { get; }

        string CoverImageURL { get; }

        TimeSpan TotalTimePlayed { get; }

        DateTime LastModifiedTimestamp { get; }
    }

    /// <summary>
    /// Conflict callback.  Client code should call resolver.ChooseMetadata with the
    /// desired resolution.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// The result of the save game request.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// Success is the only positive value and every failure is negative, so a sign check
        /// separates them.
        /// </summary>
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    }

    public enum SelectUIStatus
    {
        /// <summary>
        /// Both positive values are non-errors, so a player closing the UI is not reported as a
        /// failure. All failures are negative, though their numbers differ from those in
        /// SavedGameRequestStatus.
        /// </summary>
        SavedGameSelected = 1,
        UserClosedUI = 2,
        InternalError = -1,
        TimeoutError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    }
}
