/*
 * A popup handler with no content logic: entering, leaving and data exchange do nothing, and Close
 * only closes "UpdatePopup".
 */
using UnityEngine;

public class UpdatePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
    }

    public void OnLeavePopup()
    {
    }

    private void Close()
    {
        Scene.ClosePopup("UpdatePopup");
    }
}
