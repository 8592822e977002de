/*
 * Shows how the Facebook login ended. OnEnterPopup keeps the bool param, and DoDataExchange picks
 * one of two messages from it, so the text shows failure until the param has been read.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Tells how the Facebook login ended (param: true when signed in and synced).
/// </summary>
public class FacebookResultPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	public TextMeshPro message;

	private bool success;

	public void DoDataExchange()
	{
		message.text = success ? "Connected to Facebook!\nYour progress is saved." : "Could not connect to Facebook.\nPlease try again later.";
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup_in");
		// A null or non-bool param throws here.
		success = (bool)param;
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popup_out");
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("common_button");
		Scene.ClosePopup("FacebookResultPopup");
	}

	private void OnEscape()
	{
		OnClickClose();
	}
}
