using UnityEngine;
using Data;

/// <summary>
/// Asks the player to like the game's Facebook page. Either answer is kept in tutorialdata, so the
/// overlay stops offering it.
/// </summary>
public class FacebookLikePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	private const string FacebookPage = "https://www.facebook.com/";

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

	private void OnClickLike()
	{
		BMSoundHelper.Play("common_button");
		DataContainer<Root>.Data.tutorialdata.record.isOpendFacebookLike = true;
		DataContainer<Root>.Data.tutorialdata.SaveContext();
		Application.OpenURL(FacebookPage);
		Scene.ClosePopup("FacebookLikePopup", true);
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("common_button");
		DataContainer<Root>.Data.tutorialdata.record.isClosedFacebookLike = true;
		DataContainer<Root>.Data.tutorialdata.SaveContext();
		Scene.ClosePopup("FacebookLikePopup", false);
	}

	private void OnEscape()
	{
		OnClickClose();
	}
}
