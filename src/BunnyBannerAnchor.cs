using PriveLio;
using UnityEngine;

/// <summary>
/// The screen as the main tk2dCamera sees it, and the ad banner at its bottom, shown until the
/// player buys "adfree".
/// </summary>
public static class BunnyBannerAnchor
{
    /// <summary>The banner's height in world units.</summary>
    private const float BannerHeight = 1f;

    /// <summary>The screen's size in world units, less the banner while it shows.</summary>
    public static Vector2 GetScreenSize()
    {
        Vector2 size = GetFullScreenSize();
        return new Vector2(size.x, size.y - Banner());
    }

    /// <summary>The whole screen's size in world units.</summary>
    public static Vector2 GetFullScreenSize()
    {
        Rect extents = Camera.main.GetComponent<tk2dCamera>().ScreenExtents;
        return new Vector2(extents.width, extents.height);
    }

    /// <summary>Puts the object's y at the bottom of the screen, above the banner while it shows.</summary>
    public static void SetBottomPosition(GameObject go)
    {
        Rect extents = Camera.main.GetComponent<tk2dCamera>().ScreenExtents;
        Vector3 position = go.transform.position;
        go.transform.position = new Vector3(position.x, extents.y + Banner(), position.z);
    }

    private static float Banner()
    {
        return Wallet.GetItemCount("adfree") == 0 ? BannerHeight : 0f;
    }
}
