using System;
using System.Collections.Generic;
using System.IO;
using PriveLio;
using UnityEngine;
using Xunit;

public class StoreTests
{
    public StoreTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void WalletRefusesShortUseTellsEveryChangeAndSaves()
    {
        List<string> changes = new List<string>();
        Action<InventoryItem, int> told = (item, count) => changes.Add(item.name + count);
        Wallet.itemChangedCallback += told;
        Wallet.Gain("fire", 2);
        Assert.False(Wallet.Use("fire", 3));
        Assert.True(Wallet.Use("fire", 2));
        Wallet.Gain("bunnycoin", 7);
        Wallet.Save();
        Wallet.itemChangedCallback -= told;

        Assert.Equal(new[] { "Fire2", "Fire0", "Coin7" }, changes);
        Assert.Contains("\"bunnycoin\":\"7\"", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json")));
    }

    [Fact]
    public void SpecialEventFollowsItsPeriodAndPaysEachRewardOnce()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "PromotionSchedule.json");
        string real = File.ReadAllText(file);
        Action<int, int> schedule = (from, to) =>
        {
            File.WriteAllText(file, string.Format("[{{\"name\":\"christmas\",\"start\":\"{0:yyyy-MM-dd}\",\"end\":\"{1:yyyy-MM-dd}\"}}]",
                DateTime.Today.AddDays(from), DateTime.Today.AddDays(to)));
            SpecialSale.LoadSchedules();
        };
        try
        {
            schedule(1, 1);
            Assert.False(SpecialEvent.IsAvailableSpecial() || SpecialEvent.IsTomorrowActive);
            schedule(-1, 0);
            Assert.True(SpecialEvent.IsAvailableSpecial() && !SpecialEvent.IsTomorrowActive);
            schedule(0, 1);
            Assert.True(SpecialEvent.IsTomorrowActive);

            PlayerPrefs.SetInt("EventCompleteCount", 30);
            Assert.True(SpecialEvent.IsRewardExists(0) && !SpecialEvent.IsRewardExists(1));
            Assert.Null(SpecialEvent.GetReward(1));
            Assert.Same(SpecialEvent.rewards[0], SpecialEvent.GetReward(0));
            Assert.Null(SpecialEvent.GetReward(0));
            Assert.True(SpecialEvent.IsRewardReceived(0));
            Assert.Equal(15, Wallet.GetItemCount("bunnycoin"));
        }
        finally
        {
            File.WriteAllText(file, real);
            SpecialSale.LoadSchedules();
        }
    }
}
