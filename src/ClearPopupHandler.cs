/*
 * Shows the result of a cleared level. The popup system calls OnEnterPopup with the level and its
 * score, and DoDataExchange then fills the texts from those fields, so it needs OnEnterPopup to
 * have run first. Each button closes the popup with a result for its opener.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The clear popup ({level, scoreInfo}): the level, its score and stars. Next gives
/// ClearType.Exit, close gives Close and replay gives Replay.
/// </summary>
public class ClearPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public TextMeshPro title;
    public TextMeshPro score;
    public GameObject[] star;

    private Data.Level level;
    private ScoreInfo scoreInfo;

    public void DoDataExchange()
    {
        // levelNumber is zero-based, so a levelNumber of 0 shows "Level 1".
        title.text = "Level " + (level.levelNumber + 1);
        // The "#,###" format turns zero into an empty string, hence the separate "0"; 12345 shows
        // "12,345".
        score.text = scoreInfo.score == 0 ? "0" : string.Format("{0:#,###}", scoreInfo.score);
        for (int i = 0; i < star.Length; i++)
        {
            // Only the first scoreInfo.star objects light up: with a star of 2 and three objects,
            // indices 0 and 1 show and 2 hides.
            star[i].SetActive(i < scoreInfo.star);
        }
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
        // The param must be an object array holding the Data.Level first and the ScoreInfo second.
        object[] param2 = (object[])param;
        level = (Data.Level)param2[0];
        scoreInfo = (ScoreInfo)param2[1];
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnClickNext()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("ClearPopup", ClearType.Exit);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("ClearPopup", ClearType.Close);
    }

    private void OnClickReplay()
    {
        BMSoundHelper.Play("common_button");
        Scene.ClosePopup("ClearPopup", ClearType.Replay);
    }

    private void OnEscape()
    {
        OnClickClose();
    }
}
