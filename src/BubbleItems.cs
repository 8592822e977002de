/// <summary>
/// The play items a level's item slots name (Data.BoardCondition.item).
/// </summary>
public enum BubbleItems
{
    None = 0,
    Lightning,
    Firecracker,
    Fire,
    Superguide,
    Rainbow
}
