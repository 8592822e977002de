// Stand-in for the tk2d 2D toolkit's sprite, sprite animator, camera and button; sprites are blank unit squares.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public string spriteName { get; set; }

    public Color color { get; set; } = Color.white;

    private void Awake()
    {
        if (GetComponent<Renderer>() == null)
        {
            gameObject.AddComponent<Renderer>();
        }
    }
}

/// <summary>No clips are loaded, so playing the default clip changes nothing that can be seen.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public void Play()
    {
    }
}

public class tk2dCamera : MonoBehaviour
{
    /// <summary>World units per screen pixel at the native resolution.</summary>
    private const float UnitsPerPixel = 0.01f;

    /// <summary>The screen's extents in world units, around the camera.</summary>
    public Rect ScreenExtents
    {
        get
        {
            float width = Screen.width * UnitsPerPixel;
            float height = Screen.height * UnitsPerPixel;
            Vector3 center = transform.position;
            return new Rect(center.x - width / 2f, center.y - height / 2f, width, height);
        }
    }
}

/// <summary>A button: the host's click sends the button's message with this item to the screen.</summary>
public class tk2dUIItem : MonoBehaviour
{
}
