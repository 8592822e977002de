using UnityEngine;

/// <summary>
/// The coin roulette the overlay's side button opens: a spin plays a rewarded video, and one
/// watched to its end pays one of the roulette's coin amounts through RewardPopup.
/// </summary>
public class CoinRoulettePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;
	public int[] coins = { 10, 20, 30, 50, 100 };

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup_in");
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popup_out");
	}

	private void OnClickSpin()
	{
		BMSoundHelper.Play("common_button");
		RewardVideoAd.ShowVideo((finished) => {
			if (finished)
			{
				int coin = coins[Random.Range(0, coins.Length)];
				Scene.ClosePopup("CoinRoulettePopup");
				Scene.QueuePopup("RewardPopup", new object[] { coin, true });
			}
		});
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("common_button");
		Scene.ClosePopup("CoinRoulettePopup");
	}

	private void OnEscape()
	{
		OnClickClose();
	}
}
