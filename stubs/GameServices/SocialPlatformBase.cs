// Stand-in for the game-services sign-in wrapper (achievements and leaderboards): it signs in and out
// over the engine's Social.
using System;
using UnityEngine;

public static class SocialPlatformBase
{
    public static bool Authenticated
    {
        get { return Social.localUser.authenticated; }
    }

    public static void Authenticate(Action<bool> callback)
    {
        Social.localUser.Authenticate(success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    public static void UnAuthenticate()
    {
        Social.localUser.SignOut();
    }

    public static void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
