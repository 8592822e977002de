using UnityEngine;

/// <summary>
/// The title scene: its play button opens the level map.
/// </summary>
public class MainSceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;

    public void DoDataExchange()
    {
    }

    public void OnEnterScene(object param)
    {
        Director.Instance.BGMSetting();
    }

    public void OnLeaveScene()
    {
    }

    private void OnClickPlay()
    {
        BMSoundHelper.Play("common_button");
        Scene.ChangeTo("LevelScene", new object[] { false, false });
    }
}
