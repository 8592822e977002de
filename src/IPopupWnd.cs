/// <summary>
/// The handler of a popup: Scene.ShowPopup enters it with its param and Scene.ClosePopup leaves it.
/// </summary>
public interface IPopupWnd
{
    void OnEnterPopup(object param);

    void OnLeavePopup();
}
