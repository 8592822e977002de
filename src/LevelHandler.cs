/*
 * Drives one level button and forwards taps to the LevelSceneHandler on the scene root. SetData
 * stores the package and level, sets the unlock sign, level number and reward box, then calls
 * DoDataExchange, which picks on or off sprites from the lock state and clear condition and shows
 * the stars. A tap either opens the level, offers to unlock an episode, or is ignored.
 * coTresureAnimation is a coroutine that plays the box opening.
 */
using UnityEngine;
using System.Collections;
using PriveLio;
using Holoville.HOTween;

public class LevelHandler : BMRecycler
{
    public tk2dSprite btnSprite;
    public tk2dSprite iconSprite;
    public GameObject shadow;
    public TMPro.TextMeshPro levelnum;
    public Data.Package package;
    public Data.Level level;
    public int themeIndex;
    public GameObject[] star;
    public GameObject[] emptyStar;
    public tk2dSprite box;
    public ParticleSystem particle;
    public tk2dSprite sign;
    public TMPro.TextMeshPro signText;
    public float splinePos;
    
    public void SetData(int _themeIndex, Data.Package _package, Data.Level _level)
    {
        themeIndex      = _themeIndex;
        package          = _package;
        level           = _level;
        // Hidden here because DoDataExchange only ever turns the shadow on.
        shadow.SetActive(false);
        // The sign shows the stars needed only on the first level of a locked package; with a zero
        // count it keeps whatever state it had.
        if(level.num == 0 && package.record.locked && level.record.locked)
        {
            if(package.unLockStarCount > 0)
            {
                sign.gameObject.SetActive(true);
                signText.text = string.Format("{0}", package.unLockStarCount);
            }
        }
        else
        {
            sign.gameObject.SetActive(false);
        }

        // levelNumber is zero-based, so level 0 displays as 1.
        levelnum.text = string.Format("{0}", level.levelNumber + 1);

        if(level.boardCondition.rewardCoin > 0)
        {            
            box.gameObject.SetActive(true);
            if(level.record.isGainReward)
                box.spriteName = string.Format("img_treasure_open_{0}", package.boxState);
            else
                box.spriteName = string.Format("img_treasure_close_{0}", package.boxState);
        }
        else
        {          
            box.gameObject.SetActive(false);
        }
        
        this.DoDataExchange();
    }

    public void DoDataExchange()
    {
        if(level.record.locked)
        {
            if(level.clearCondition.isKillWolf)
            {
                btnSprite.spriteName = "btn_wolf-off";
                iconSprite.spriteName = "icon_hat-off";
            }
            else
            {
                btnSprite.spriteName = "btn_level-off";
                if(level.clearCondition.isGetBaby)
                    iconSprite.spriteName = "icon_baby-off";
                else
                    iconSprite.spriteName = "icon_carrot-off";
            }
        }
        else
        {
            if(level.clearCondition.isKillWolf)
            {
                btnSprite.spriteName = "btn_wolf-on";
                iconSprite.spriteName = "icon_hat-on";
            }
            else
            {
                btnSprite.spriteName = "btn_level-on";
                if(level.clearCondition.isGetBaby)
                    iconSprite.spriteName = "icon_baby-on";
                else
                    iconSprite.spriteName = "icon_carrot-on";
            }      
        }

        for(int i=0; i<star.Length; ++i)
        {
            star[i].SetActive(false);
            emptyStar[i].SetActive(false);
        }

        // Example with three stars, starCount 2 and the level cleared: stars 0 and 1 show and
        // empty star 2 shows; an uncleared level shows no empty stars. emptyStar needs at least as
        // many entries as star.
        for(int i=0; i<star.Length; ++i)
        {            
            if(level.record.starCount > i)
            {
                star[i].SetActive(true);
            }
            else if(level.record.isClear)
            {
                emptyStar[i].SetActive(true);
            }
        }
        // Marks the unlocked level that has not been cleared yet.
        if(!level.record.locked && !level.record.isClear)
        {
            shadow.SetActive(true);
        }
    }

    void OnClick_Self()
    {
        BMSoundHelper.Play("common_button");
        var parent = Scene.FindSceneRoot(transform.parent.gameObject).GetComponent<LevelSceneHandler>();
        // With cheats on, any level opens, locked or not.
        if(PriveLio.Profile.IsEnableCheat)
        {
            parent.OnClickCheatLevel(package, level);
            return;
        }
        if (level.record.locked)
        {
            // Only the first level of a locked package can be unlocked from here, and only once
            // the previous package is cleared; other locked levels ignore the tap.
            if(level.num == 0 && package.record.locked)
            {
                var prevPackage = PackageInfo.PrevPackage(package);
                if(prevPackage != null && prevPackage.record.isClear)
                {
                    Scene.QueuePopup("EpisodeUnlockPopup", package, (isOk) =>
                    {
                        // The popup callback receives a boxed bool; on confirm both package and
                        // level are unlocked and saved before the scene is told.
                        if((bool)isOk)
                        {
                            package.record.locked = false;
                            package.SaveContext();
                            level.record.locked = false;
                            level.SaveContext();
                            parent.OnEpisodeUnlock(package);
                        }
                    });
                }
            }            
            return;
        }
        parent.OnClickLevel(package, level);
    }

    /// <summary>
    /// The steps take about 2.7 seconds in all: a 0.5 wait, 0.4 of shaking, 0.2 of scaling up, 0.1
    /// after opening, and 1.5 for particles and sound.
    /// </summary>
    public IEnumerator coTresureAnimation(int hintCount)
    {
        box.spriteName = string.Format("img_treasure_close_{0}", package.boxState);
        yield return new WaitForSeconds(0.5f);
        var seq = new Sequence();
        seq.Insert(0f, box.gameObject.Bounce(0.05f, 2, 0.2f));
        seq.Insert(0f, box.gameObject.ShakeRot(2f, 7f));
        box.transform.localRotation = Quaternion.identity;
        seq.Play();
        yield return new WaitForSeconds(0.4f);
        HOTween.To(box.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.2f,1.2f,1.2f)).Ease(EaseType.EaseInBack));
        yield return new WaitForSeconds(0.2f);
        // The scale snaps back to one right after the 1.2 scale-up, just before the open sprite
        // appears.
        box.transform.localScale = Vector3.one;        
        box.spriteName = string.Format("img_treasure_open_{0}", package.boxState);
        yield return new WaitForSeconds(0.1f);
        particle.Play();
        BMSoundHelper.Play("common_getcoin");
        yield return new WaitForSeconds(1.5f);
    }

    

    
}
