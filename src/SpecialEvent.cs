using System;
using PriveLio;
using PriveLio.Store;
using UnityEngine;

/// <summary>
/// The Christmas quest: while its promotion period lasts, clears add to PlayerPrefs
/// "EventCompleteCount", and each reward can be received once that count reaches its needCount.
/// </summary>
public static class SpecialEvent
{
    public static readonly SpecialReward[] rewards =
    {
        new SpecialReward(),
        new SpecialReward { needCount = 60, missionReward = "rainbow", rewardCount = 3 },
    };

    private static PromotionPlan Plan
    {
        get
        {
            PromotionPlan plan = PromotionPlanner.CurrentPlan;
            return plan != null && plan.name == "christmas" ? plan : null;
        }
    }

    /// <summary>The current plan is always an active one.</summary>
    public static bool IsAvailableSpecial()
    {
        return Plan != null;
    }

    public static bool IsTomorrowActive
    {
        get
        {
            PromotionPlan plan = Plan;
            return plan != null && plan.end >= DateTime.Today.AddDays(1);
        }
    }

    public static bool IsRewardReceived(int index)
    {
        return PlayerPrefs.HasKey("EventRewardReceived" + index);
    }

    public static bool IsRewardExists(int index)
    {
        return !IsRewardReceived(index) && PlayerPrefs.GetInt("EventCompleteCount", 0) >= rewards[index].needCount;
    }

    /// <summary>Gains the reward into the Wallet and marks it received; null when it does not exist.</summary>
    public static SpecialReward GetReward(int index)
    {
        if (!IsRewardExists(index))
        {
            return null;
        }
        SpecialReward reward = rewards[index];
        Wallet.Gain(reward.missionReward, reward.rewardCount);
        PlayerPrefs.SetInt("EventRewardReceived" + index, 1);
        Wallet.Save();
        return reward;
    }

    public static string GetItemSpriteName(string itemId)
    {
        return "icon_" + itemId;
    }
}
