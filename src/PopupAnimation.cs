using System;
using Holoville.HOTween;
using UnityEngine;

public enum DIRECTION
{
    NONE,
    UP
}

/// <summary>
/// How a popup leaves the screen when it closes: slid off in CloseDirection over CloseDuration
/// seconds, or at once with NONE.
/// </summary>
public class PopupAnimation : MonoBehaviour
{
    /// <summary>How far a popup slides to leave the screen, in world units.</summary>
    private const float CloseDistance = 20f;

    public DIRECTION CloseDirection = DIRECTION.NONE;
    public float CloseDuration = 0.3f;

    /// <summary>Plays the close on the popup's root, then calls closed.</summary>
    public void Close(GameObject root, Action closed)
    {
        if (CloseDirection == DIRECTION.NONE)
        {
            closed();
            return;
        }
        HOTween.To(root.transform, CloseDuration, new TweenParms()
            .Prop("localPosition", root.transform.localPosition + Vector3.up * CloseDistance)
            .OnComplete(closed));
    }
}
