using TMPro;
using UnityEngine;
using PriveLio;

/// <summary>
/// Offered when the moves run out (param: the continues already used): a reward video for 5 more
/// moves, 10 more for coins, or stop.
/// </summary>
public class ContinuePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    public enum CONTINUEPOPUP_RESULT
    {
        STOP,
        CONTINUE,
        BUY
    }

    /// <summary>The coin price of 10 more moves, here and in MoreBubblesPopup.</summary>
    public const int MovesPrice = 90;

    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public TextMeshPro price;

    public void DoDataExchange()
    {
        price.text = MovesPrice + "";
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnClickContinue()
    {
        BMSoundHelper.Play("common_button");
        // Only a video watched to its end pays; otherwise the popup stays open.
        RewardVideoAd.ShowVideo((finished) => {
            if (finished)
            {
                Scene.ClosePopup("ContinuePopup", CONTINUEPOPUP_RESULT.CONTINUE);
            }
        });
    }

    private void OnClickBuy()
    {
        BMSoundHelper.Play("common_button");
        // Short of coins, nothing is spent and the popup stays open.
        if (Wallet.Use("bunnycoin", MovesPrice))
        {
            Scene.ClosePopup("ContinuePopup", CONTINUEPOPUP_RESULT.BUY);
        }
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("ContinuePopup", CONTINUEPOPUP_RESULT.STOP);
    }

    private void OnEscape()
    {
        OnClickClose();
    }
}
