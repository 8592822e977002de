using UnityEngine;

/// <summary>
/// The coin roulette the overlay's side button opens; it only opens and closes.
/// </summary>
public class CoinRoulettePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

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
