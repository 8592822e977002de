/*
 * Offers a special pack. Buy runs the store purchase behind a loading lock, and the popup closes
 * with true only on success; Close and Escape close it with false.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class SpecialSalePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;
	
	private static System.Action<bool> buyCallback;

	public void DoDataExchange()
	{

	}

	public void OnEnterPopup (object param)
	{
		
	}
	
	public void OnLeavePopup ()
	{
		
	}
	
	private void OnClickBuy()
	{
        PriveLio.ShopItem item = PriveLio.Context.UncleBill.GetShopItemByID("specialpack");

        Scene.Lock("Loading");
        StoreService.ProcessBuyItem(item, delegate (bool success)
		{
            if (success)
                DWATTHelper.logEvent("Buy_SpecialPack", "SpecialPack", string.Empty);

            // Unlock runs for both outcomes, and a failed purchase leaves the popup open.
            Scene.Unlock();

            if (success)
            {
                Scene.ClosePopup("SpecialSalePopup", true);
            }
        });

    }
	
	private void OnClickClose()
	{
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("SpecialSalePopup", false);       
	}
	
	
	private void OnEscape()
	{
        Scene.ClosePopup("SpecialSalePopup", false);
	}	
}
