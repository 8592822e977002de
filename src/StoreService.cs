using Billing;
using PriveLio;
using PriveLio.Context;

/// <summary>
/// Buys shop items: those priced in an inventory item (coins) are paid from the Wallet, the rest
/// at the in-app store. A paid item's rewards are gained and saved before the callback hears it.
/// </summary>
public static class StoreService
{
    public static void ProcessBuyItem(ShopItem item, System.Action<bool> callback)
    {
        if (UncleBill.GetInventoryItemByID(item.currency) != null)
        {
            Finish(item, Wallet.Use(item.currency, (int)item.price), callback);
        }
        else
        {
            InAppStore.Purchase(item.id, paid => Finish(item, paid, callback));
        }
    }

    /// <summary>Gains the rewards of every product the store says is owned and the wallet lacks.</summary>
    public static void ProcessRestoreAllPurchases(System.Action<bool> callback)
    {
        InAppStore.RestorePurchases(owned =>
        {
            foreach (string id in owned)
            {
                foreach (ShopItem.Reward reward in UncleBill.GetShopItemByID(id).rewards)
                {
                    if (Wallet.GetItemCount(reward.itemId) == 0)
                    {
                        Wallet.Gain(reward.itemId, reward.count);
                    }
                }
            }
            Wallet.Save();
            callback(true);
        });
    }

    private static void Finish(ShopItem item, bool paid, System.Action<bool> callback)
    {
        if (paid)
        {
            foreach (ShopItem.Reward reward in item.rewards)
            {
                Wallet.Gain(reward.itemId, reward.count);
            }
            Wallet.Save();
        }
        callback(paid);
    }
}
