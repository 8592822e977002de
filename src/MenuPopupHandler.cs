using UnityEngine;

/// <summary>
/// The in-play menu (param: the scene's name): the music and sound switches, exit, which asks the
/// scene through its OnClickExit, and close.
/// </summary>
public class MenuPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public GameObject bgmOff;
    public GameObject sfxOff;

    private string sceneName;

    public void DoDataExchange()
    {
        bgmOff.SetActive(!BMSoundHelper.EnableBGM);
        sfxOff.SetActive(!BMSoundHelper.EnableSFX);
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
        sceneName = (string)param;
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnClickBgm()
    {
        BMSoundHelper.EnableBGM = !BMSoundHelper.EnableBGM;
        // The toggle is applied first, so BGMSetting reads the new value.
        Director.Instance.BGMSetting();
        BMSoundHelper.Play("common_button");
        DoDataExchange();
    }

    private void OnClickSfx()
    {
        // SFX is toggled before the click sound, so turning it off plays no click.
        BMSoundHelper.EnableSFX = !BMSoundHelper.EnableSFX;
        BMSoundHelper.Play("common_button");
        DoDataExchange();
    }

    private void OnClickExit()
    {
        BMSoundHelper.Play("common_button");
        // Closed first, so a popup the scene queues in answer opens at once.
        Scene.ClosePopup("MenuPopup");
        GameObject.Find(sceneName).SendMessage("OnClickExit");
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("MenuPopup");
    }

    private void OnEscape()
    {
        OnClickClose();
    }
}
