/*
 * Slides the ribbon in when the popup opens and then closes the popup itself, so no caller has to
 * close it.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The "10 moves left" ribbon: slides in, holds, and closes itself after a second.
/// </summary>
public class MoveLeftRibbonPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public tk2dSprite ribbon;
    public TMPro.TextMeshPro message;

    public void DoDataExchange()
    {
        message.text = "10 moves left!";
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
        // Starting 15 units right of its rest point, the ribbon slides in from the right as the
        // tween brings it to zero.
        ribbon.transform.localPosition = Vector3.right * 15;
        HOTween.To(ribbon.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero));
        // The wait begins with the 0.3-second slide, so the ribbon rests for about 0.7 seconds
        // before closing.
        yield return new WaitForSeconds(1f);
        Scene.ClosePopup("MoveLeftRibbonPopup");
    }
}
