/*
 * Defines the level data tree that DataBuilder fills and the player records kept beside it.
 * Options, TutorialData, UserData, each Package and each Level inherit RecordContext, which loads
 * and saves its record as JSON in PlayerPrefs under its own key. Root.OnLoaded must run once after
 * the tree is built: it loads every record, numbers the packages and levels, and opens the first
 * ones. StarCount sums the stars from the loaded records.
 */
using System.Text.Json;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// The player's own state for a data object (progress or settings), kept in PlayerPrefs under
    /// the object's key, apart from the level data that DataBuilder reads.
    /// </summary>
    public abstract class RecordContext<T> where T : new()
    {
        /// <summary>
        /// The records hold public fields, not properties, so without IncludeFields the serializer
        /// would write an empty object and read back only defaults.
        /// </summary>
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

        public string key;
        public T record = new T();

        public void LoadContext()
        {
            string json = PlayerPrefs.GetString(key, string.Empty);
            // A missing or empty entry gives a fresh record with its field defaults, such as
            // locked being true for a level.
            record = string.IsNullOrEmpty(json) ? new T() : JsonSerializer.Deserialize<T>(json, jsonOptions);
        }

        public void SaveContext()
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(record, jsonOptions));
            // Writes PlayerPrefs to disk at once, so each SaveContext is kept without waiting for
            // a later save.
            PlayerPrefs.Save();
        }
    }

    public class Achievement
    {
        public string title;
        public string successmethod;
        public string successtarget;
        public int successcount;
        public string achievementkey;
        public string key;
    }

    public class BoardCondition
    {
        public int[] color;
        public int[] startColor;
        public int[] starScore;
        public int[] item;
        public int rewardCoin;
    }

    public class Bubble
    {
        public int x;
        public int y;
        public int c;
        public int t;
    }

    public class ClearCondition
    {
        public int moveCount;
        public bool isAllBurst;
        public bool isGetBaby;
        public int getBabyCount;
        public bool isKillWolf;
        public int wolfTurn;
        public int wolfBubbleCount;
        public bool isGetCarrot;
        public int getCarrotCount;
        public int carrotTotalCount;
    }

    public class LevelRecord
    {
        /// <summary>
        /// A level with no stored record starts locked; OnLoaded opens only the first level of the
        /// first package.
        /// </summary>
        public bool locked = true;
        public bool isClear;
        public int starCount;
        public int bestScore;
        public bool isGainReward;
    }

    public class Level : RecordContext<LevelRecord>
    {
        public int num;
        public Bubble[] bubbles;
        public ClearCondition clearCondition;
        public BoardCondition boardCondition;

        /// <summary>Zero-based across all packages.</summary>
        public int levelNumber;
        /// <summary>Set when the clear just earned the level's coin reward, for the level map's chest.</summary>
        public bool isRewardAnimation;
    }

    public class OptionsRecord
    {
        public bool notice = true;
    }

    public class Options : RecordContext<OptionsRecord>
    {
    }

    public class PackageRecord
    {
        public bool locked = true;
        public bool isClear;
    }

    public class Package : RecordContext<PackageRecord>
    {
        public string name;
        public int unLockStarCount;
        public int unLockCoinCount;
        public string theme;
        public string boxState;
        public Level[] levels;

        public int index;
    }

    public class TutorialDataRecord
    {
        public bool isFirstPlay = true;
        public bool isOpendReview;
        public bool isOpendReviewMail;
        public bool isOpendFacebookLike;
        public bool isClosedFacebookLike;
    }

    public class TutorialData : RecordContext<TutorialDataRecord>
    {
    }

    public class UserDataRecord
    {
        public int useItemRainbowCount;
        public int useComboRainbowCount;
        public int useItemLightningCount;
        public int useComboLightningCount;
        public int useItemFireCount;
        public int useComboFireCount;
        public int useItemFirecrackerCount;
        public int useComboFirecrackerCount;
        public int useItemSuperguideCount;
        public int BubblePopWolfCount;
        public int BubblePopBabyCount;
        public int BubblePopCarrotCount;
        public bool isFirstPlay = true;
    }

    public class UserData : RecordContext<UserDataRecord>
    {
    }

    public class Root
    {
        public Options options;
        public TutorialData tutorialdata;
        public UserData userdata;
        public Package[] packages;
        public Achievement[] achievements;

        public Package currentPackage;
        public Level currentLevel;

        /// <summary>
        /// Numbers the packages and levels, reads the player's records, and opens the first level
        /// of the first package.
        /// </summary>
        public void OnLoaded()
        {
            options.LoadContext();
            tutorialdata.LoadContext();
            userdata.LoadContext();
            int levelNumber = 0;
            for (int i = 0; i < packages.Length; i++)
            {
                packages[i].index = i;
                packages[i].LoadContext();
                foreach (Level level in packages[i].levels)
                {
                    // The numbering runs on across packages: with 20 levels in the first package,
                    // the second package's first level gets 20.
                    level.levelNumber = levelNumber++;
                    level.LoadContext();
                }
            }
            // These unlocks come after LoadContext, so the first package and level are open even
            // if a stored record says locked; nothing is saved here.
            packages[0].record.locked = false;
            packages[0].levels[0].record.locked = false;
            // On each load, the current package and level start at the first level, whatever was
            // played last.
            currentPackage = packages[0];
            currentLevel = currentPackage.levels[0];
        }

        /// <summary>The stars earned over every level.</summary>
        public int StarCount()
        {
            int count = 0;
            foreach (Package package in packages)
            {
                foreach (Level level in package.levels)
                {
                    // Adds each level's recorded stars: levels with 3, 2 and 0 stars give 5.
                    count += level.record.starCount;
                }
            }
            return count;
        }
    }
}
