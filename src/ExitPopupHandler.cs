/*
 * Asks the player how to leave play. Each button closes the "ExitPopup" with one EXIT_RESULT for
 * the code that opened it to act on. Opening and closing play the popup sounds.
 */
using UnityEngine;

/// <summary>
/// The exit popup over play: quit, retry, or cancel to play on.
/// </summary>
public class ExitPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    public enum EXIT_RESULT
    {
        QUIT,
        RETRY,
        CANCEL
    }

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

    private void OnClickQuit()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("ExitPopup", EXIT_RESULT.QUIT);
    }

    private void OnClickRetry()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("ExitPopup", EXIT_RESULT.RETRY);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("ExitPopup", EXIT_RESULT.CANCEL);
    }

    /// <summary>
    /// The back key closes with CANCEL, as the close button does, and also plays the button sound.
    /// </summary>
    private void OnEscape()
    {
        OnClickClose();
    }
}
