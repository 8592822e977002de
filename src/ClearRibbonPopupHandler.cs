/*
 * Plays a short clear banner. On entering, a coroutine places the ribbon 15 units to the right and
 * slides it home in 0.3 seconds. It then closes its own popup with no result.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The clear ribbon: slides in, holds, and closes itself after a second.
/// </summary>
public class ClearRibbonPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public tk2dSprite ribbon;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        StartCoroutine(CoRibbon());
    }

    public void OnLeavePopup()
    {
    }

    private IEnumerator CoRibbon()
    {
        ribbon.transform.localPosition = Vector3.right * 15;
        HOTween.To(ribbon.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero));
        // The one-second hold counts from the start of the slide, not from its end.
        yield return new WaitForSeconds(1f);
        Scene.ClosePopup("ClearRibbonPopup");
    }
}
