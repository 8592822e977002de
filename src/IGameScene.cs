/// <summary>
/// The handler of a scene: Scene.ChangeTo enters it with its param and leaves it on the next change.
/// </summary>
public interface IGameScene
{
    void OnEnterScene(object param);

    void OnLeaveScene();
}
