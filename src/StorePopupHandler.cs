/*
 * Runs the store popup: it shows the coin balance and the remove-ads state, and buys coin packs or
 * ad removal through StoreService behind a loading lock. The balance stays current while the popup
 * is open because entry subscribes to wallet item changes and leaving unsubscribes. After each
 * successful purchase, the wallet count of the first reward item is checked against its count from
 * before the purchase.
 */
using UnityEngine;
using System.Security.Cryptography;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using TMPro;
using PriveLio;
using PriveLio.Diagnostics;

public class StorePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private tk2dCamera cam;
	[SerializeField] private GameObject curtain;

	public GameObject removeads;
	public GameObject removeadsdisable;

	public TextMeshPro coincount;

    /// <summary>
    /// Holds the count of the item's first reward taken just before a purchase, for comparison in
    /// the purchase callback.
    /// </summary>
    private int itemCount = 0;
	
	private static System.Action<bool> storeCallback;

	public void DoDataExchange()
	{
		// Owning any "adfree" item swaps the remove-ads button for its disabled form.
		if(PriveLio.Wallet.GetItemCount("adfree") > 0) 
		{
			removeads.SetActive(false);
			removeadsdisable.SetActive(true);
		} else
		{
            removeads.SetActive(true);
			removeadsdisable.SetActive(false);
		}

        SetText();
	}

	public void OnEnterPopup (object param)
	{
        BMSoundHelper.Play("popup_in");

        // Must be paired with the removal in OnLeavePopup, or re-entering would add one more
        // handler each time and update the text repeatedly.
        PriveLio.Wallet.itemChangedCallback += OnChangedItem;
    }
	
	public void OnLeavePopup ()
	{
        BMSoundHelper.Play("popup_out");

        PriveLio.Wallet.itemChangedCallback -= OnChangedItem;
    }
	
	private void OnClickRestore()
	{
        BMSoundHelper.Play("common_button");

        Scene.Lock("Loading");
        StoreService.ProcessRestoreAllPurchases(delegate (bool success)
        {
            if (success)
			{
				// A successful restore can change what the wallet holds, so the whole view is
				// refreshed.
				DoDataExchange();
			}
            Scene.Unlock();
        });
    }
	
	private void OnClickRemoveads()
	{
        BMSoundHelper.Play("common_button");

        // If ad removal is already owned, no purchase is started.
        if(PriveLio.Wallet.GetItemCount("adfree") > 0) return;

        ShopItem item = PriveLio.Context.UncleBill.GetShopItemByID("adfree");

        itemCount = PriveLio.Wallet.GetItemCount(item.rewards[0].itemId);
        Scene.Lock("Loading");
        StoreService.ProcessBuyItem(item, delegate (bool succese)
        {
            Scene.Unlock();

            if (succese)
            {
                removeads.SetActive(false);
                removeadsdisable.SetActive(true);

                int itemCountAfter = PriveLio.Wallet.GetItemCount(item.rewards[0].itemId);
                // Expects the balance to rise by exactly the reward count, so a balance of 0 with
                // a reward count of 1 must end at 1.
                Debugger.Assert(itemCountAfter == itemCount + item.rewards[0].count, string.Format("{0} purchase error", name));
            }
        });
    }
	
	
	private void OnClickCoin35()
	{
        BMSoundHelper.Play("common_button");

        BuyCoin("bunnycoin35");
	}
	
	private void OnClickCoin190()
	{
        BMSoundHelper.Play("common_button");

        BuyCoin("bunnycoin190");
	}
	
	private void OnClickCoin390()
	{
        BMSoundHelper.Play("common_button");

        BuyCoin("bunnycoin390");
	}
	
	private void OnClickCoin810()
	{
        BMSoundHelper.Play("common_button");

        BuyCoin("bunnycoin810");
    }
	
	private void OnClickCoin2065()
	{
        BMSoundHelper.Play("common_button");

        BuyCoin("bunnycoin2065");
	}
	
	private void BuyCoin(string name)
	{
		ShopItem item = PriveLio.Context.UncleBill.GetShopItemByID(name);

        itemCount = PriveLio.Wallet.GetItemCount(item.rewards[0].itemId);
		Scene.Lock("Loading");
		// On success the event is logged and the balance checked, so a balance of 100 with a
		// reward count of 190 must give 290; the lock is released for both outcomes.
		StoreService.ProcessBuyItem(item, delegate (bool success) 
		{
            if (success)
            {
                DWATTHelper.logEvent("Buy_Coin", name, string.Empty);

                int itemCountAfter = PriveLio.Wallet.GetItemCount(item.rewards[0].itemId);
                Debugger.Assert(itemCountAfter == itemCount + item.rewards[0].count, string.Format("{0} purchase error", name));
            }
            Scene.Unlock();
		});
	}
	
	private void OnClickClose()
	{
        BMSoundHelper.Play("common_button");

        Scene.ClosePopup("StorePopup");	
	}

    private void OnChangedItem(PriveLio.InventoryItem item, int count)
    {
        // The changed item and its count are ignored, and the coin text is reread from the wallet
        // on every change.
        SetText();
    }

    private void SetText()
	{    
		int count = PriveLio.Wallet.GetItemCount("bunnycoin");
		// Zero is written explicitly because "#,###" formats 0 as an empty string.
		coincount.text = count == 0 ? "0" : string.Format("{0:#,###}", count);
	}

	private void OnEscape()
	{
		Scene.ClosePopup("StorePopup");	
	}
}
