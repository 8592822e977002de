/// <summary>
/// Where a tutorial arrow points; None hides it.
/// </summary>
public enum ArrowDirection
{
    None,
    Up,
    Down,
    Left,
    RightUp,
    RightDown
}
