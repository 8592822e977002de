/// <summary>
/// The handler of an overlay that a scene shows over itself until the scene changes.
/// </summary>
public interface IUIOverlay
{
    void OnEnterUIOveray(object param);

    void OnLeaveUIOveray();
}
