/*
 * Shows and updates the mission counter for a bubble level. Init takes a ClearCondition, picks the
 * goal icon and target number, resets the running count and clears leftovers from earlier runs.
 * For each popped mission bubble, SetMission flies an icon along a curved path to the counter and
 * raises count only when that flight ends. LandingBaby, LandingHappy and Clear manage pooled baby
 * figures. Init must run before SetMission, because SetMission reads clearCondition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Data;
using Holoville.HOTween;
using System;
using TMPro;

public class BubbleMission : MonoBehaviour
{
    public tk2dSprite missionSprite;
    public TextMeshPro missionText;
    /// <summary>
    /// Icons spawned by SetMission. Each is destroyed when its flight ends but stays in the list
    /// until InitClearMissionIcons clears it.
    /// </summary>
    List<MissionIconHandler> missionIcons = new List<MissionIconHandler>();
    List<LandingBabyHandler> landingBabys = new List<LandingBabyHandler>();
    ClearCondition clearCondition;
    /// <summary>
    /// Icons that have finished flying since the last Init. It is the left side of the counter
    /// text, e.g. "2/5".
    /// </summary>
    int count;
    public ParticleSystem starParticle;

    public void Init(ClearCondition _clearCondition) {
        clearCondition = _clearCondition;
        count = 0;

        // Only the first true flag counts, checked in the order all-burst, baby, carrot, wolf. An
        // all-burst goal hides the counter altogether.
        if (clearCondition.isAllBurst)
        {
            gameObject.SetActive(false);
        }
        else if (clearCondition.isGetBaby)
        {
            gameObject.SetActive(true);
            missionSprite.spriteName = "icon_baby";

            missionText.text = string.Format("{0}/{1}", count, clearCondition.getBabyCount);
        }
        else if (clearCondition.isGetCarrot)
        {
            gameObject.SetActive(true);
            missionSprite.spriteName = "icon_goal_carrots";

            missionText.text = string.Format("{0}/{1}", count, clearCondition.getCarrotCount);
        }
        else if (clearCondition.isKillWolf)
        {
            gameObject.SetActive(true);
            missionSprite.spriteName = "icon_goal_wolf";

            // A wolf goal always has a target of one, so the text starts as "0/1".
            missionText.text = string.Format("{0}/{1}", count, 1);
        }

        // Clearing leftovers here means a replayed level starts with no icons or babies from the
        // previous run.
        InitClearMissionIcons();
	    InitClearLandingBabys();
    }
    
    void InitClearMissionIcons()
    {
        // Destroyed Unity objects compare equal to null, so icons already destroyed by their
        // flight callback are skipped.
        for (int i = 0; i < missionIcons.Count; i++)
            if (missionIcons[i] != null)
                Destroy(missionIcons[i].gameObject);

        missionIcons.Clear();
    }

    void InitClearLandingBabys()
    {
        for (int i = 0; i < landingBabys.Count; i++)
            if (landingBabys[i] != null)
                BMPool.Abandon(landingBabys[i].gameObject);

        landingBabys.Clear();
    }

    /// <summary>
    /// The counter text changes only when the flight tween completes, about a second after the pop.
    /// </summary>
    public void SetMission(BubbleHandler bubble)
    {
        if (clearCondition.isAllBurst)
            return;

        MissionIconHandler missionIcon = Widget.Create<MissionIconHandler>();
        missionIcon.transform.parent = transform;
        missionIcon.transform.position = bubble.transform.position;
        missionIcon.transform.localScale = Vector3.one * Coordinate.sizeX;
        missionIcon.name = "missionIcon";

        missionIcons.Add(missionIcon);

        // The type code picks the icon sprite and raises the matching lifetime record. Any other
        // code still flies an icon with its default sprite and still adds to count.
        if (bubble.bubbleInfo.t == 1000)
        {
            missionIcon.sprite.spriteName = "icon_baby";
            DataContainer<Root>.Data.userdata.record.BubblePopBabyCount++;
        }
        else if (bubble.bubbleInfo.t == 1200)
        {
            BMSoundHelper.Play("mission_carrot", false);
            missionIcon.sprite.spriteName = "icon_goal_carrots";
            DataContainer<Root>.Data.userdata.record.BubblePopCarrotCount++;
        }
        else if (bubble.bubbleInfo.t == 1100)
        {
            missionIcon.sprite.spriteName = "icon_goal_wolf";
            DataContainer<Root>.Data.userdata.record.BubblePopWolfCount++;
        }

        // Three-point curve. A bubble at (1, 5, 0) starts at (1, 5, -10), dips to x in [-1, 3], y
        // 3, z -20, then ends at the counter sprite moved 10 units toward the camera.
        Vector3[] path = new Vector3[3];
        Vector3 startPosition = bubble.transform.position + Vector3.back * 10f;
        Vector3 targetPosition = missionSprite.transform.position + Vector3.back * 10f;
        path[0] = startPosition;
        path[1] = new Vector3(UnityEngine.Random.Range(startPosition.x - 2f, startPosition.x + 2f), startPosition.y - 2f, startPosition.z) + Vector3.back * 10f;
        path[2] = targetPosition;

        // The star particles play once, after every inserted tween, including the flight, has
        // finished.
        var tween = new Sequence(new SequenceParms()
            .OnComplete(delegate() { starParticle.Play(); })
        );

        var parms = new TweenParms()
            .Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(path, PathType.Curved))
            .Ease(EaseType.EaseInOutSine)
            .OnComplete(delegate() {
                BMSoundHelper.Play("mission_comp", false);
                count++;
			    Debugger.Assert(missionIcon != null, "SetMission missionIcon == null");
                if (missionIcon != null)
                {
                    Destroy(missionIcon.gameObject);
                }

                if (clearCondition.isGetBaby)
                {
                    missionText.text = string.Format("{0}/{1}", count, clearCondition.getBabyCount);
                }
                else if (clearCondition.isGetCarrot)
                {
                    missionText.text = string.Format("{0}/{1}", count, clearCondition.getCarrotCount);
                }
                else if (clearCondition.isKillWolf)
                {
                    missionText.text = string.Format("{0}/{1}", count, 1);
                }
            });

        // With animDuration 1.0 the icon grows to 3x over 0.5 s and shrinks back to 1x over the
        // next 0.5 s, while the path move runs the full 1.0 s. The random length keeps icons
        // popped together out of step.
        float animDuration = UnityEngine.Random.Range(0.9f, 1.1f);
        tween.Insert(0f, HOTween.To(missionIcon.transform, animDuration / 2f, new TweenParms()
            .Prop("localScale", Vector3.one * 3f)));
        tween.Insert(animDuration / 2f, HOTween.To(missionIcon.transform, animDuration / 2f, new TweenParms()
            .Prop("localScale", Vector3.one)));
        tween.Insert(0f, HOTween.To(missionIcon.transform, animDuration, parms));
        tween.Play();

        // Each baby icon makes every baby already landed play its happy animation.
        if (bubble.bubbleInfo.t == 1000)
        {
            LandingHappy();
        }
    }

    /// <summary>
    /// Waits for the bubble's effect time before spawning, so the baby appears after the pop
    /// effect. It is parented under babyPosition and flies toward it in Play.
    /// </summary>
    IEnumerator CoLandingBaby(BubbleHandler bubble, GameObject babyPosition)
    {
        yield return new WaitForSeconds(bubble.effectTime);

        BMSoundHelper.Play("mission_baby", false);
        Vector3 currentPosition = bubble.transform.position + Vector3.back * 10f;

        var landingBaby = BMPool.GetItem<LandingBabyHandler>("LandingBaby", babyPosition.transform);
        landingBaby.transform.position = currentPosition;
        landingBaby.transform.localScale = Vector3.one * Coordinate.sizeX;

        landingBabys.Add(landingBaby);

        landingBaby.Play(babyPosition);
    }

    public void LandingBaby(BubbleHandler bubble, GameObject babyPosition)
    {
        StartCoroutine(CoLandingBaby(bubble, babyPosition));
    }

    void LandingHappy()
    {
        for (int i = 0; i < landingBabys.Count; i++)
        {
            StartCoroutine(landingBabys[i].CoHappy());
        }
    }

    /// <summary>
    /// Only flags the landed babies. They stay in the list until InitClearLandingBabys runs.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < landingBabys.Count; i++)
        {
            landingBabys[i].IsClear = true;
        }
    }
}
