using System.Collections;
using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// The level map: a LevelHandler button for every level of every package, named by the level's
/// key. A click on an unlocked level plays it. Back from a clear ({isMove, isNext}), it first pays
/// the coin chest of a level that has just earned it.
/// </summary>
public class LevelSceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{
    /// <summary>The distance between two level buttons, up the map.</summary>
    private const float LevelSpacing = 2f;

    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;

    private readonly List<LevelHandler> levels = new List<LevelHandler>();

    public void DoDataExchange()
    {
        foreach (LevelHandler handler in levels)
        {
            handler.SetData(handler.themeIndex, handler.package, handler.level);
        }
    }

    public void OnEnterScene(object param)
    {
        object[] param2 = (object[])param;
        foreach (Package package in DataContainer<Root>.Data.packages)
        {
            foreach (Level level in package.levels)
            {
                LevelHandler handler = BMPool.GetItem<LevelHandler>(level.key, transform);
                handler.transform.localPosition = Vector3.up * LevelSpacing * level.levelNumber;
                handler.SetData(package.index, package, level);
                levels.Add(handler);
            }
        }
        curtain.SetActive(false);
        Scene.ShowOverlay("SettingOverlay");
        StartCoroutine(CoEnter((bool)param2[0], (bool)param2[1]));
    }

    public void OnLeaveScene()
    {
    }

    public void OnClickLevel(Package package, Level level)
    {
        DataContainer<Root>.Data.currentPackage = package;
        DataContainer<Root>.Data.currentLevel = level;
        Scene.ChangeTo("PlayScene", false);
    }

    public void OnClickCheatLevel(Package package, Level level)
    {
        OnClickLevel(package, level);
    }

    public void OnEpisodeUnlock(Package package)
    {
        DoDataExchange();
    }

    /// <summary>The records changed elsewhere (a cloud sync), so the buttons show them anew.</summary>
    private void SetChangeLevelInfo()
    {
        DoDataExchange();
    }

    /// <summary>The overlay's cheat: the current level is cleared with 3 stars and the next unlocked.</summary>
    private void LevelClear()
    {
        Level level = DataContainer<Root>.Data.currentLevel;
        level.record.isClear = true;
        level.record.starCount = 3;
        level.SaveContext();
        Level next = LevelInfo.NextLevel(DataContainer<Root>.Data.currentPackage, level);
        if (next != null)
        {
            next.record.locked = false;
            next.SaveContext();
        }
        DoDataExchange();
    }

    /// <summary>
    /// Each level that has just earned its coins opens its chest and pays through RewardPopup, one
    /// after another; then, after a first clear or on Next, the current level moves on to the next
    /// one, in its package or in the next unlocked package, and Next plays it.
    /// </summary>
    private IEnumerator CoEnter(bool isMove, bool isNext)
    {
        foreach (LevelHandler handler in levels.ToArray())
        {
            if (!handler.level.isRewardAnimation)
            {
                continue;
            }
            curtain.SetActive(true);
            yield return StartCoroutine(handler.coTresureAnimation(0));
            curtain.SetActive(false);

            bool closed = false;
            Scene.QueuePopup("RewardPopup", new object[] { handler.level.boardCondition.rewardCoin, true }, result => closed = true);
            while (!closed)
            {
                yield return null;
            }
            handler.level.isRewardAnimation = false;
        }

        if (isMove || isNext)
        {
            Root data = DataContainer<Root>.Data;
            Level next = LevelInfo.NextLevel(data.currentPackage, data.currentLevel);
            Package nextPackage = PackageInfo.NextPackage(data.currentPackage);
            if (next == null && nextPackage != null && !nextPackage.record.locked)
            {
                data.currentPackage = nextPackage;
                next = nextPackage.levels[0];
            }
            if (next != null)
            {
                data.currentLevel = next;
                if (isNext)
                {
                    Scene.ChangeTo("PlayScene", false);
                }
            }
        }
    }

    private void OnEscape()
    {
        BMSoundHelper.Play("common_button");
        Scene.ChangeTo("MainScene");
    }
}
