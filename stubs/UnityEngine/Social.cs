// Stand-in for the Unity engine's Social API (game services): one local user signs in while the
// network is up; reported achievement progress and scores are kept, and the services' screens are
// only noted as shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser { get; private set; } = new LocalUser();

        /// <summary>Host part: progress reported by achievement id, for a signed-in user.</summary>
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        /// <summary>Host part: the best score reported by leaderboard id, for a signed-in user.</summary>
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>Host part: the services' screen last shown ("achievements" or "leaderboard").</summary>
        public static string shownUI { get; private set; }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                Social.progress[achievementID] = progress;
            }
            callback?.Invoke(localUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                long best;
                scores[board] = scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
            }
            callback?.Invoke(localUser.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            Show("achievements");
        }

        public static void ShowLeaderboardUI()
        {
            Show("leaderboard");
        }

        /// <summary>The screens need a signed-in user, as on the device.</summary>
        private static void Show(string ui)
        {
            if (localUser.authenticated)
            {
                shownUI = ui;
            }
        }

        internal static void Reset()
        {
            localUser = new LocalUser();
            progress.Clear();
            scores.Clear();
            shownUI = null;
        }
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }

        /// <summary>Signs in when the network is up and answers whether it did.</summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = Application.internetReachability != NetworkReachability.NotReachable;
            callback(authenticated);
        }

        internal void SignOut()
        {
            authenticated = false;
        }
    }
}
