using System.IO;
using Data;
using UnityEngine;

/// <summary>
/// Holds the level data of the current variant, read from Resources/Data{postfix} through
/// DataBuilder on first use.
/// </summary>
public static class DataContainer<T> where T : class
{
    private static T data;

    public static T Data
    {
        get
        {
            if (data == null)
            {
                Load();
            }
            return data;
        }
    }

    /// <summary>The level-data variant: "B" unless PlayerPrefs holds another.</summary>
    public static string GetPostfix()
    {
        return PlayerPrefs.GetString("DataPostfix", "B");
    }

    public static void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>("Data" + GetPostfix());
        using (MemoryStream stream = new MemoryStream(asset.bytes))
        {
            data = (T)new DataBuilder().Deserialize(stream, null, typeof(T));
        }
        Root root = data as Root;
        if (root != null)
        {
            root.OnLoaded();
        }
    }
}
