// Stand-in for Play Games' local user: the player signed in on this machine.
namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get; internal set; }
    }
}
