/// <summary>Whether the player has synced through Facebook (kept by DataSync.myStatus).</summary>
public enum DATA_SYNC_STATUS
{
    NOT_DATA_SYNCED,
    DATA_SYNCED
}

/// <summary>The answer of a package sync.</summary>
public enum SYNC_MESSAGE
{
    SUCCESS_CHANGED,
    SUCCESS_NOTCHANGED,
    FAIL
}
