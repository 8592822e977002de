/*
 * Exercises buying through the store popups, the in-app store, the coin wallet and the special
 * event. A fresh engine and Director come before each test. Open shows a popup by name, collects
 * whatever it closes with into results and returns its handler. Purchases are tried before and
 * after InAppStore.Pay, because an unpaid click changes nothing. Wallet counts are read after each
 * step, and some tests read the saved PlayerPrefs.json to see what reached disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Billing;
using PriveLio;
using UnityEngine;
using Xunit;

public class StoreTests
{
    private readonly List<object> results = new List<object>();

    public StoreTests()
    {
        Engine.Reset();
        new GameObject("Director").AddComponent<Director>();
        Engine.RunFrame();
    }

    private T Open<T>(string name, object param = null) where T : Component
    {
        Scene.ShowPopup(name, param, results.Add);
        // Only one popup is open at a time in these tests, so index 0 is the one just shown.
        return Scene.OpenPopups[0].GetComponent<T>();
    }

    [Fact]
    public void StoreCoinPackPaysOnlyWhenTheStoreDoesAndShowsTheNewTotal()
    {
        StorePopupHandler store = Open<StorePopupHandler>("StorePopup");
        store.SendMessage("OnClickCoin190");
        // Unpaid, the click leaves 0 coins and does not leave the scene locked.
        Assert.Equal(("0", 0, false), (store.coincount.text, Wallet.GetItemCount("bunnycoin"), Scene.IsLocked));

        InAppStore.Pay();
        store.SendMessage("OnClickCoin190");
        // After Pay the pack adds 190 coins and the label shows the new total.
        Assert.Equal(("190", 190, false), (store.coincount.text, Wallet.GetItemCount("bunnycoin"), Scene.IsLocked));
    }

    [Fact]
    public void RemoveAdsIsBoughtOnceAndRestoredWhenLost()
    {
        StorePopupHandler store = Open<StorePopupHandler>("StorePopup");
        store.SendMessage("OnClickRemoveads");
        // Unpaid, the remove-ads button stays shown.
        Assert.True(store.removeads.activeSelf);

        InAppStore.Pay();
        store.SendMessage("OnClickRemoveads");
        // The second click finds adfree already owned, so the count stays 1 and the button is
        // swapped for its disabled form.
        store.SendMessage("OnClickRemoveads");
        Assert.Equal((false, true, 1), (store.removeads.activeSelf, store.removeadsdisable.activeSelf, Wallet.GetItemCount("adfree")));

        PlayerPrefs.SetInt("adfree", 0);
        // Zeroing the pref and marking the product as owned lets restore bring adfree back to 1;
        // two restores still give 1.
        InAppStore.Own("adfree");
        store.SendMessage("OnClickRestore");
        store.SendMessage("OnClickRestore");
        Assert.Equal((1, false), (Wallet.GetItemCount("adfree"), Scene.IsLocked));
    }

    [Fact]
    public void SpecialSaleStaysOpenWhenUnpaidAndClosesWithFalse()
    {
        GameObject sale = Open<SpecialSalePopupHandler>("SpecialSalePopup").gameObject;
        // Unpaid, the sale popup stays open with the scene unlocked, and closing it reports false.
        sale.SendMessage("OnClickBuy");
        Assert.True(Scene.IsPopupOpen() && !Scene.IsLocked);
        sale.SendMessage("OnClickClose");
        Assert.Equal(new object[] { false }, results);
    }

    [Fact]
    public void ItemStoreSellsTheItemsPackForCoins()
    {
        GameObject shop = Open<ItemStorePopupHandler>("ItemStorePopup", BubbleItems.Fire).gameObject;
        Wallet.Gain("bunnycoin", 29);
        // The fire pack costs more than 29 coins, so this buy changes nothing and the popup stays.
        shop.SendMessage("OnClickBuy");
        Assert.Equal((29, 0, true), (Wallet.GetItemCount("bunnycoin"), Wallet.GetItemCount("fire"), Scene.IsPopupOpen()));

        Wallet.Gain("bunnycoin", 6);
        // With 35 coins the buy takes 30, adds 3 fire and closes the popup with true.
        shop.SendMessage("OnClickBuy");
        Assert.Equal((5, 3, false), (Wallet.GetItemCount("bunnycoin"), Wallet.GetItemCount("fire"), Scene.IsPopupOpen()));

        // A popup closed without buying reports false, after the earlier true.
        Open<ItemStorePopupHandler>("ItemStorePopup", BubbleItems.Rainbow).SendMessage("OnClickClose");
        Assert.Equal(new object[] { true, false }, results);
        Assert.Equal(5, Wallet.GetItemCount("bunnycoin"));
    }

    [Fact]
    public void SpecialQuestGetShowsEachRewardInTurnThenCloses()
    {
        // A count of 60 makes two rewards due, and they are shown one sub popup at a time.
        PlayerPrefs.SetInt("EventCompleteCount", 60);
        Open<SpecialQuestPopupHandler>("SpecialQuestPopup").SendMessage("CoGetItem");
        foreach (string got in new[] { "15  </size></color>Coins", "3  </size></color>Rainbows" })
        {
            SpecialQuestSubPopupHandler sub = Scene.OpenPopups[0].GetComponent<SpecialQuestSubPopupHandler>();
            Assert.EndsWith(got, sub.message.text);
            sub.SendMessage("OnClickOk");
            // Two frames let the sub popup close and the next one open.
            Engine.RunFrames(2);
        }
        Assert.Equal((false, 15, 3), (Scene.IsPopupOpen(), Wallet.GetItemCount("bunnycoin"), Wallet.GetItemCount("rainbow")));
    }

    [Fact]
    public void RewardPopupGainsCoinsCountsUpAndPicksItsMessage()
    {
        DataContainer<Data.Root>.Data.packages[0].levels[0].record.starCount = 3;
        Wallet.Gain("bunnycoin", 5);
        // The parameters are the coins to give and a flag that here picks the gift message; false
        // picks the congratulations one.
        RewardPopupHandler reward = Open<RewardPopupHandler>("RewardPopup", new object[] { 20, true });
        // The 20 coins are added at once (5 + 20 = 25), while the label starts from the old 5 and
        // the star count shows the level's 3.
        Assert.Equal(("Bunny gives you gift.\nChallenge the next level!", "20 Coins", "5", "3", 25),
            (reward.message.text, reward.coinText.text, reward.coincount.text, reward.starcount.text, Wallet.GetItemCount("bunnycoin")));

        reward.SendMessage("OnClickOk");
        // After OK the label counts up to 25 within 2.1 s, and the popup closes within about one
        // second more.
        Engine.RunSeconds(2.1f);
        Assert.Equal(("25", true), (reward.coincount.text, Scene.IsPopupOpen()));
        Engine.RunSeconds(1f);
        Assert.False(Scene.IsPopupOpen());

        Assert.StartsWith("Congratulations!", Open<RewardPopupHandler>("RewardPopup", new object[] { 1, false }).message.text);
    }

    [Fact]
    public void WalletRefusesShortUseTellsEveryChangeAndSaves()
    {
        List<string> changes = new List<string>();
        // The callback gets the item and its new count, and the item's name is the display form
        // such as Fire or Coin.
        Action<InventoryItem, int> told = (item, count) => changes.Add(item.name + count);
        Wallet.itemChangedCallback += told;
        Wallet.Gain("fire", 2);
        Assert.False(Wallet.Use("fire", 3));
        Assert.True(Wallet.Use("fire", 2));
        Wallet.Gain("bunnycoin", 7);
        Wallet.Save();
        Wallet.itemChangedCallback -= told;

        // The refused Use(3) raises no change, so only three entries appear.
        Assert.Equal(new[] { "Fire2", "Fire0", "Coin7" }, changes);
        Assert.Contains("\"bunnycoin\":\"7\"", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json")));
    }

    [Fact]
    public void SpecialEventFollowsItsPeriodAndPaysEachRewardOnce()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "PromotionSchedule.json");
        string real = File.ReadAllText(file);
        // Writes a one-event schedule running from today plus from days to today plus to days,
        // then reloads it.
        Action<int, int> schedule = (from, to) =>
        {
            File.WriteAllText(file, string.Format("[{{\"name\":\"christmas\",\"start\":\"{0:yyyy-MM-dd}\",\"end\":\"{1:yyyy-MM-dd}\"}}]",
                DateTime.Today.AddDays(from), DateTime.Today.AddDays(to)));
            SpecialSale.LoadSchedules();
        };
        try
        {
            // A period of tomorrow alone is neither available nor reported as tomorrow-active.
            // Yesterday to today is available, and today to tomorrow is tomorrow-active.
            schedule(1, 1);
            Assert.False(SpecialEvent.IsAvailableSpecial() || SpecialEvent.IsTomorrowActive);
            schedule(-1, 0);
            Assert.True(SpecialEvent.IsAvailableSpecial() && !SpecialEvent.IsTomorrowActive);
            schedule(0, 1);
            Assert.True(SpecialEvent.IsTomorrowActive);

            // 30 completions reach reward 0 but not reward 1.
            PlayerPrefs.SetInt("EventCompleteCount", 30);
            Assert.True(SpecialEvent.IsRewardExists(0) && !SpecialEvent.IsRewardExists(1));
            Assert.Null(SpecialEvent.GetReward(1));
            Assert.Same(SpecialEvent.rewards[0], SpecialEvent.GetReward(0));
            // GetReward pays once. The first call returns the reward and adds its 15 coins, later
            // calls return null, and the received flag is saved.
            Assert.Null(SpecialEvent.GetReward(0));
            Assert.True(SpecialEvent.IsRewardReceived(0));
            Assert.Equal(15, Wallet.GetItemCount("bunnycoin"));
            Assert.Contains("EventRewardReceived0", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json")));
        }
        finally
        {
            // The real schedule is put back even when an assert fails, so later tests see it.
            File.WriteAllText(file, real);
            SpecialSale.LoadSchedules();
        }
    }
}
