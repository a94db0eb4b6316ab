// Stand-in for Play Games' platform: a local sign-in, best scores per leaderboard, real-time rooms.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        PlayGamesPlatform() => RealTime = new RealTimeMultiplayerClient(this);

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();
        public RealTimeMultiplayerClient RealTime { get; }

        /// <summary>
        /// The config is ignored, unlike Play Games, which configures its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config) => _ = Instance;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Drops the shared instance: signed out, no scores, out of any room.</summary>
        public static void Reset()
        {
            if (instance == null) return;
            instance.RealTime.Close();
            if (Social.Active == instance) Social.Active = null;
            instance = null;
        }

        /// <summary>Signs in PLAYGAMES_PLAYER (default: the OS user name); always succeeds.</summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            // Always succeeds, ignoring silent, unlike Play Games, whose sign-in can fail.
            string name = Environment.GetEnvironmentVariable("PLAYGAMES_PLAYER");
            localUser.userName = string.IsNullOrEmpty(name) ? Environment.UserName : name;
            localUser.authenticated = true;
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!bestScores.TryGetValue(board, out long best) || score > best) bestScores[board] = score;
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI()
        {
            // Logs the local best scores instead of opening Play Games' leaderboard screen.
            var boards = bestScores.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + ": " + p.Value);
            Debug.Log("Leaderboards (stand-in): " + (bestScores.Count == 0 ? "no scores yet" : string.Join(", ", boards)));
        }

        public void ShowAchievementsUI() => Debug.Log("Achievements (stand-in): none unlocked");
    }
}
