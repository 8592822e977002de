using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// The start of the game, kept for its whole run: it makes the main camera, loads the level data
/// and opens the title scene. It also plays the background music and reads the back key.
/// </summary>
public class Director : MonoBehaviour
{
    public static Director Instance;

    public string bgmName = "bg_maintheme";

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<tk2dCamera>();
        DontDestroyOnLoad(mainCamera);

        PriveLio.Platform.CheckFirebase();
        DataContainer<Data.Root>.Load();
        SpecialSale.LoadSchedules();
        DataSync.Init();
        Scene.ChangeTo("MainScene");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Scene.Escape();
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            DataContainer<Data.Root>.Data.userdata.SaveContext();
            DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
            PriveLio.Wallet.Save();
        }
    }

    /// <summary>Plays bgmName looped while the music is on, else stops the music.</summary>
    public void BGMSetting()
    {
        if (BMSoundHelper.EnableBGM)
        {
            BMSoundHelper.Play(bgmName, true);
        }
        else
        {
            BMSoundHelper.StopBGM(0, false, 0f);
        }
    }

    public static class textMeshEx
    {
        private const float IncreaseTime = 0.5f;

        /// <summary>Counts the number the text shows up to target over half a second.</summary>
        public static void IncreaseNumberWithAnimation(TextMeshPro text, int target)
        {
            text.StartCoroutine(CoIncreaseNumber(text, target));
        }

        private static IEnumerator CoIncreaseNumber(TextMeshPro text, int target)
        {
            int start;
            int.TryParse(text.text.Replace(",", string.Empty), out start);
            for (float time = 0f; time < IncreaseTime; time += Time.deltaTime)
            {
                text.text = Format(start + (int)((target - start) * time / IncreaseTime));
                yield return null;
            }
            text.text = Format(target);
        }

        /// <summary>"#,###" prints an empty string for zero, hence the explicit "0".</summary>
        private static string Format(int count)
        {
            return count == 0 ? "0" : string.Format("{0:#,###}", count);
        }
    }
}
