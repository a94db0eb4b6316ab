// Stand-in for Play Games' client configuration: the builder is accepted, nothing is configured.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public Builder EnableSavedGames() => this;

            public Builder RequestEmail() => this;

            public Builder RequestServerAuthCode(bool forceRefresh) => this;

            public Builder RequestIdToken() => this;

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
