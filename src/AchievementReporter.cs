using Data;
using UnityEngine;

/// <summary>
/// Reports the player's progress to the game services: the achievements of the level data once
/// their count is reached, and the total stars to the leaderboard.
/// </summary>
public static class AchievementReporter
{
    private const string StarLeaderboard = "leaderboard_stars";

    /// <summary>Reports the achievements counting levels cleared with 3 stars.</summary>
    public static void Star3Count()
    {
        int count = 0;
        foreach (Package package in DataContainer<Root>.Data.packages)
        {
            foreach (Level level in package.levels)
            {
                count += level.record.starCount >= 3 ? 1 : 0;
            }
        }
        Report("Star3Count", count);
    }

    /// <summary>Reports the achievements counting cleared packages.</summary>
    public static void ClearPackage()
    {
        int count = 0;
        foreach (Package package in DataContainer<Root>.Data.packages)
        {
            count += package.record.isClear ? 1 : 0;
        }
        Report("ClearPackage", count);
    }

    public static void SyncSocial()
    {
        Star3Count();
        ClearPackage();
    }

    public static void SyncLeader()
    {
        Social.ReportScore(DataContainer<Root>.Data.StarCount(), StarLeaderboard, success => { });
    }

    private static void Report(string successmethod, int count)
    {
        foreach (Achievement achievement in DataContainer<Root>.Data.achievements)
        {
            if (achievement.successmethod == successmethod && count >= achievement.successcount)
            {
                Social.ReportProgress(achievement.achievementkey, 100.0, success => { });
            }
        }
    }
}
