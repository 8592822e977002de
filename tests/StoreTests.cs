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
}
