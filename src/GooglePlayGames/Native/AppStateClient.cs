/*
 * Internal contract to save or load byte data in a numbered slot, each call taking an
 * OnStateLoadedListener.
 */
using GooglePlayGames.Native;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    internal interface AppStateClient
    {
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);

        void LoadState(int slot, OnStateLoadedListener listener);
    }
}
