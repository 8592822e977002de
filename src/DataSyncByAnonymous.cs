using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The player id the cloud copy is kept under, stored on the device: the Facebook id, or the
/// Firebase user's id after a sign-in.
/// </summary>
public static class DataSyncByAnonymous
{
    public static string GetKey()
    {
        return PlayerPrefs.GetString("DATA_SYNC_KEY", string.Empty);
    }

    public static void SetKey(string key)
    {
        PlayerPrefs.SetString("DATA_SYNC_KEY", key);
        PlayerPrefs.Save();
    }

    /// <summary>An id is stored while Facebook is logged out: the anonymous sync is set up.</summary>
    public static bool WillBeSynced
    {
        get { return GetKey() != string.Empty && !FB.IsLoggedIn; }
    }
}
