/// <summary>
/// What a bubble does when it pops: a plain colour, one of the item effects, or a move counter.
/// </summary>
public enum BubbleType
{
    Normal,
    Lightning,
    Firecracker,
    Fire,
    Rainbow,
    Plus,
    Minus
}
