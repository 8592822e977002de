using System;
using System.Collections;
using System.Reflection;
using System.Threading.Tasks;
using Data;
using Firebase.Database;
using JsonFx.Json;
using PriveLio;

/// <summary>
/// Keeps the FBdata parts in the cloud database under the player's id: each package's PackageInfo,
/// the Wallet's ItemRecord, the user and the tutorial data. A Sync reads the cloud copy, merges it
/// into the local records on the main thread, keeping what either side has, and saves what changed.
/// </summary>
public class FirebaseDataSync : SingletonMonoBehaviour<FirebaseDataSync>
{
    public void SavePackageLevelClearInfo(Package package)
    {
        FBdata.PackageInfo info = new FBdata.PackageInfo();
        info.CastDataType(package);
        Child("packages/" + package.index).SetRawJsonValueAsync(JsonWriter.Serialize(info));
    }

    public void SavePurchasedInfo()
    {
        FBdata data = new FBdata();
        data.SetLocalData();
        Child("items").SetRawJsonValueAsync(JsonWriter.Serialize(data.items));
    }

    public void SaveUserDataInfo()
    {
        FBdata data = new FBdata();
        data.SetLocalData();
        Child("userData").SetRawJsonValueAsync(JsonWriter.Serialize(data.userData));
        Child("tutorialdata").SetRawJsonValueAsync(JsonWriter.Serialize(data.tutorialdata));
    }

    public void SyncPackageLevelClearInfo(Package package, Action<SYNC_MESSAGE, Package> callback)
    {
        StartCoroutine(CoRead(snapshots =>
        {
            if (snapshots == null)
            {
                callback(SYNC_MESSAGE.FAIL, package);
                return;
            }
            FBdata.PackageInfo cloud = Read<FBdata.PackageInfo>(snapshots[0]);
            bool changed = Merge(package, cloud);
            for (int i = 0; cloud != null && i < Math.Min(cloud.levels.Length, package.levels.Length); i++)
            {
                changed |= Merge(package.levels[i], cloud.levels[i]);
            }
            callback(changed ? SYNC_MESSAGE.SUCCESS_CHANGED : SYNC_MESSAGE.SUCCESS_NOTCHANGED, package);
        }, "packages/" + package.index));
    }

    public void SyncAllPackageLevelClearInfo(Action<SYNC_MESSAGE, Package> callback)
    {
        foreach (Package package in DataContainer<Root>.Data.packages)
        {
            SyncPackageLevelClearInfo(package, callback);
        }
    }

    /// <summary>Each item ends at the higher of the two counts.</summary>
    public void SyncPurchasedInfo(Action<bool> callback)
    {
        StartCoroutine(CoRead(snapshots =>
        {
            FBdata.ItemRecord cloud = snapshots == null ? null : Read<FBdata.ItemRecord>(snapshots[0]);
            if (cloud != null)
            {
                foreach (FieldInfo field in typeof(FBdata.ItemRecord).GetFields())
                {
                    int more = (int)field.GetValue(cloud) - Wallet.GetItemCount(field.Name);
                    if (more > 0)
                    {
                        Wallet.Gain(field.Name, more);
                    }
                }
                Wallet.Save();
            }
            callback(snapshots != null);
        }, "items"));
    }

    public void SyncUserDataInfo(Action<bool> callback)
    {
        StartCoroutine(CoRead(snapshots =>
        {
            if (snapshots != null)
            {
                Merge(DataContainer<Root>.Data.userdata, Read<FBdata.UserData>(snapshots[0]));
                Merge(DataContainer<Root>.Data.tutorialdata, Read<FBdata.TutorialData>(snapshots[1]));
            }
            callback(snapshots != null);
        }, "userData", "tutorialdata"));
    }

    private static DatabaseReference Child(string path)
    {
        return DataSync.reference.Child(DataSync.my_id).Child(path);
    }

    /// <summary>Reads the player's paths; done gets their snapshots on the main thread, or null when a read failed.</summary>
    private IEnumerator CoRead(Action<DataSnapshot[]> done, params string[] paths)
    {
        Task<DataSnapshot[]> reads = Task.WhenAll(Array.ConvertAll(paths, path => Child(path).GetValueAsync()));
        while (!reads.IsCompleted)
        {
            yield return null;
        }
        done(reads.IsFaulted ? null : reads.Result);
    }

    private static T Read<T>(DataSnapshot snapshot) where T : class
    {
        string json = snapshot.GetRawJsonValue();
        return json == null ? null : JsonReader.Deserialize<T>(json);
    }

    /// <summary>
    /// Takes into the local record what the cloud copy has of the fields they share: the higher
    /// count, a flag set, an unlock, a first play done. Saves the record when it changed.
    /// </summary>
    private static bool Merge<T>(RecordContext<T> local, object cloud) where T : new()
    {
        bool changed = false;
        foreach (FieldInfo field in cloud == null ? new FieldInfo[0] : cloud.GetType().GetFields())
        {
            FieldInfo own = typeof(T).GetField(field.Name);
            if (own == null)
            {
                continue;
            }
            object mine = own.GetValue(local.record);
            object theirs = field.GetValue(cloud);
            object merged = mine is int ? Math.Max((int)mine, (int)theirs)
                : field.Name == "locked" || field.Name == "isFirstPlay" ? (bool)mine && (bool)theirs : (bool)mine || (bool)theirs;
            if (!merged.Equals(mine))
            {
                own.SetValue(local.record, merged);
                changed = true;
            }
        }
        if (changed)
        {
            local.SaveContext();
        }
        return changed;
    }
}
