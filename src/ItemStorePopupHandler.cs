using UnityEngine;
using TMPro;
using PriveLio;

/// <summary>
/// Sells the coin-priced pack of one play item (param: the BubbleItems), opened from an empty item
/// slot. Closes once the pack is bought; the close button closes without buying.
/// </summary>
public class ItemStorePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	public TextMeshPro message;

	private ShopItem item;

	public void DoDataExchange()
	{
		InventoryItem reward = PriveLio.Context.UncleBill.GetInventoryItemByID(item.rewards[0].itemId);
		message.text = string.Format("{0} {1} for {2} Coins", item.rewards[0].count, reward.name, item.price);
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup_in");
		item = PriveLio.Context.UncleBill.GetShopItemByID(((BubbleItems)param).ToString().ToLower() + "pack");
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popup_out");
	}

	private void OnClickBuy()
	{
		BMSoundHelper.Play("common_button");

		Scene.Lock("Loading");
		StoreService.ProcessBuyItem(item, delegate (bool success)
		{
			Scene.Unlock();

			if (success)
			{
				Scene.ClosePopup("ItemStorePopup", true);
			}
		});
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("common_button");
		Scene.ClosePopup("ItemStorePopup", false);
	}

	private void OnEscape()
	{
		Scene.ClosePopup("ItemStorePopup", false);
	}
}
