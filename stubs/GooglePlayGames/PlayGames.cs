// Stand-in for the Google Play Games plugin's types this game names in signatures; no service behind them.
namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch
    {
    }

    public class Invitation
    {
    }
}
