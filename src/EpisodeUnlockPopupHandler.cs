using UnityEngine;
using TMPro;
using PriveLio;

/// <summary>
/// Offers to open a locked package (param: the Data.Package): free once the stars reach its
/// unLockStarCount, else for its unLockCoinCount coins. Closes with true when it opens, false on
/// close.
/// </summary>
public class EpisodeUnlockPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	public TextMeshPro title;
	public TextMeshPro starcount;
	public TextMeshPro coincount;

	private Data.Package package;

	public void DoDataExchange()
	{
		title.text = package.name;
		starcount.text = string.Format("{0}/{1}", DataContainer<Data.Root>.Data.StarCount(), package.unLockStarCount);
		coincount.text = string.Format("{0}", package.unLockCoinCount);
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup_in");
		package = (Data.Package)param;
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popup_out");
	}

	private void OnClickUnlock()
	{
		BMSoundHelper.Play("common_button");

		if (DataContainer<Data.Root>.Data.StarCount() >= package.unLockStarCount)
		{
			Scene.ClosePopup("EpisodeUnlockPopup", true);
		}
		else if (Wallet.Use("bunnycoin", package.unLockCoinCount))
		{
			Wallet.Save();
			Scene.ClosePopup("EpisodeUnlockPopup", true);
		}
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("common_button");
		Scene.ClosePopup("EpisodeUnlockPopup", false);
	}

	private void OnEscape()
	{
		OnClickClose();
	}
}
