// Stand-in for the Google Play Games plugin (GooglePlayGames), not rebuilt: no sign-in service.
// Activate makes it the active social platform; Authenticate succeeds; ReportScore keeps the score
// under its board id; ShowLeaderboardUI logs the boards with their scores.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        internal bool authenticated;

        public static void Activate() { Social.Active = new PlayGamesPlatform(); }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var board in scores) Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
        }
    }
}
