using Data;
using UnityEngine;

/// <summary>
/// A bubble on the board: its level data, what it does when it pops, and how long its pop or drop
/// effect lasts.
/// </summary>
public class BubbleHandler : BMRecycler
{
    public tk2dSprite sprite;
    public Bubble bubbleInfo;
    public BubbleType type;
    public float effectTime;

    public void SetData(Bubble info, BubbleType bubbleType)
    {
        bubbleInfo = info;
        type = bubbleType;
        sprite.spriteName = type == BubbleType.Normal
            ? string.Format("bbl_{0}_{1}", bubbleInfo.t, bubbleInfo.c)
            : "bbl_" + type.ToString().ToLower();
        transform.localPosition = Coordinate.GetPosition(bubbleInfo.x, bubbleInfo.y);
    }
}
