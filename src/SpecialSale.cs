/*
 * Decides whether a seasonal offer shows: it needs package 1 cleared, an active current promotion
 * plan named "valentineday", and no stored purchase key. Buying stores that key and notifies
 * changeSpecialSale listeners.
 */
using UnityEngine;
using PriveLio.Store;

public static class SpecialSale {

	private static System.Action<bool> cra;
	public static bool isShowSession = false;

	public static void LoadSchedules(){
		PromotionPlanner.LoadSchedules(delegate(bool success) {
			
		});
	}

	/// <summary>
	/// Determines if it is available special.
	/// </summary>
	/// <returns><c>true</c> if it is available special; otherwise, <c>false</c>.</returns>
	public static bool IsAvailableSpecial(){
		if(DataContainer<Data.Root>.Data.packages[1].record.isClear == true){
			if(PriveLio.Store.PromotionPlanner.CurrentPlan != null && PriveLio.Store.PromotionPlanner.CurrentPlan.IsActive
			   && PriveLio.Store.PromotionPlanner.CurrentPlan.name.Equals("valentineday")
			   && PlayerPrefs.HasKey("valentineday") == false)
				return true;
		}

		return false;
	}

	public static bool IsVaildValentinedayPopup(){
		if(isShowSession == false)
		{
			// Setting the flag before returning means only the first call while it is false yields
			// true.
			isShowSession = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public static event System.Action changeSpecialSale;

	public static void SetBuyValentineday(){
		// IsAvailableSpecial checks only that this key exists, so the stored value does not
		// matter.
		PlayerPrefs.SetString("valentineday", "true");
		if(changeSpecialSale!=null)
			changeSpecialSale();
	}
}
