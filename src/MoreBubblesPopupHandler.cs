using TMPro;
using UnityEngine;
using PriveLio;

/// <summary>
/// Sells 10 more moves during play: ok spends the coins and gives true, close gives false.
/// </summary>
public class MoreBubblesPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public TextMeshPro price;

    public void DoDataExchange()
    {
        price.text = ContinuePopupHandler.MovesPrice + "";
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnClickOk()
    {
        BMSoundHelper.Play("common_button");
        // Short of coins, nothing is spent and the popup stays open.
        if (Wallet.Use("bunnycoin", ContinuePopupHandler.MovesPrice))
        {
            Scene.ClosePopup("MoreBubblesPopup", true);
        }
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("MoreBubblesPopup", false);
    }

    private void OnEscape()
    {
        OnClickClose();
    }
}
