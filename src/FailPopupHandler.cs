/*
 * Titles the popup with the failed level and closes it with true on replay, or false on close or
 * escape. The level comes from the param, and DoDataExchange needs it set first.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The fail popup (param: the level): replay gives true, close gives false.
/// </summary>
public class FailPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public TextMeshPro title;

    private Data.Level level;

    public void DoDataExchange()
    {
        // levelNumber counts from zero, so level 0 is titled "Level 1".
        title.text = "Level " + (level.levelNumber + 1);
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
        level = (Data.Level)param;
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnClickReplay()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("FailPopup", true);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("FailPopup", false);
    }

    private void OnEscape()
    {
        OnClickClose();
    }
}
