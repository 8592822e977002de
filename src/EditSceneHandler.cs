using UnityEngine;

/// <summary>
/// The level editor's scene: its play button plays the current level in edit mode, which keeps
/// the player's records as they are. Nothing in the game opens it.
/// </summary>
public class EditSceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;

    public void DoDataExchange()
    {
    }

    public void OnEnterScene(object param)
    {
    }

    public void OnLeaveScene()
    {
    }

    private void OnClickPlay()
    {
        BMSoundHelper.Play("common_button");
        Scene.ChangeTo("PlayScene", true);
    }
}
