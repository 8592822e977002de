/// <summary>
/// Where the clear popup leaves the player.
/// </summary>
public enum ClearType
{
    Exit,
    Close,
    Replay
}
