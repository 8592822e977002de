/*
 * Checks cloud sync against the Facebook login and the Firebase database. Each test resets the
 * engine, logs Facebook out, boots the Director and waits until the platform has finished its
 * Firebase check. NewDevice imitates a second install by resetting and reloading local data under
 * the same id. Cloud reads raw JSON under that id, and SyncPackage0 waits for the first package's
 * sync answer. The tests save under a fresh random id, switch devices, sync and compare the merged
 * local data, and also cover login paths and failures without an id or a network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Facebook.Unity;
using Firebase.Database;
using PriveLio;
using UnityEngine;
using Xunit;

public class SyncTests
{
    public SyncTests()
    {
        Engine.Reset();
        FB.LogOut();
        new GameObject("Director").AddComponent<Director>();
        Engine.RunFrame();
        // Frames run until the Firebase check reports done, before any test body starts.
        Frames.Until(() => Platform.FinishedCheckFirebase);
    }

    private static Package Package0
    {
        get { return DataContainer<Root>.Data.packages[0]; }
    }

    private static void NewDevice(string id)
    {
        Engine.Reset();
        DataContainer<Root>.Load();
        // Keeping the same id is what lets the fresh device reach the earlier upload.
        DataSync.my_id = id;
    }

    private static string Cloud(string path)
    {
        // This gives null when nothing was stored at the path, which the failure test relies on.
        return FirebaseDatabase.DefaultInstance.RootReference.Child(DataSync.my_id).Child(path).GetValueAsync().Result.GetRawJsonValue();
    }

    private static SYNC_MESSAGE SyncPackage0()
    {
        SYNC_MESSAGE? answer = null;
        DataSync.SyncPackageLevelClearInfo(Package0, (sync, package) => answer = sync);
        // The callback may arrive on a later frame, so frames run until it has.
        Frames.Until(() => answer != null);
        return answer.Value;
    }

    [Fact]
    public void LogInStoresTheFacebookIdAndLogOutEmptiesIt()
    {
        bool? answer = null;
        FB.LogInWithReadPermissions(new List<string>(), result => { });
        DataSync.LogIn(ok => answer = ok);
        // With Facebook logged in, LogIn answers true at once and the id becomes the Facebook user
        // id.
        Assert.True(answer);
        Assert.Equal(AccessToken.CurrentAccessToken.UserId, DataSync.my_id);
        Assert.True(DataSync.IsLogin());

        Engine.SetReachability(NetworkReachability.NotReachable);
        DataSync.LogIn(ok => answer = ok);
        // An unreachable network makes LogIn answer false.
        Assert.False(answer);

        DataSync.myStatus = DATA_SYNC_STATUS.DATA_SYNCED;
        // LogOut empties the id and resets the status to not synced.
        DataSync.LogOut();
        Assert.Equal((string.Empty, DATA_SYNC_STATUS.NOT_DATA_SYNCED, false), (DataSync.my_id, DataSync.myStatus, DataSync.IsLogin()));
    }

    [Fact]
    public void ClearedLevelComesBackOnAFreshDeviceMergedWithItsOwn()
    {
        string id = Guid.NewGuid().ToString();
        DataSync.my_id = id;
        LevelRecord record = Package0.levels[1].record;
        (record.locked, record.isClear, record.starCount, record.bestScore) = (false, true, 2, 900);
        // The cloud copy now holds the level cleared with 2 stars and 900.
        DataSync.SavePackageLevelClearInfo(Package0);

        NewDevice(id);
        // The fresh device has a better local score. The merge keeps 1000 together with the
        // cloud's clear state and stars and reports a change, and a second sync finds nothing new.
        Package0.levels[1].record.bestScore = 1000;
        Assert.Equal(SYNC_MESSAGE.SUCCESS_CHANGED, SyncPackage0());

        DataContainer<Root>.Load();
        record = Package0.levels[1].record;
        Assert.Equal((false, true, 2, 1000), (record.locked, record.isClear, record.starCount, record.bestScore));
        Assert.Equal(SYNC_MESSAGE.SUCCESS_NOTCHANGED, SyncPackage0());
    }

    [Fact]
    public void PurchasesAndUserDataComeBackOnAFreshDevice()
    {
        string id = Guid.NewGuid().ToString();
        DataSync.my_id = id;
        Wallet.Gain("bunnycoin", 50);
        Wallet.Gain("fire", 2);
        DataContainer<Root>.Data.userdata.record.BubblePopWolfCount = 4;
        DataContainer<Root>.Data.tutorialdata.record.isFirstPlay = false;
        // Uploads 50 coins, 2 fire and the user and tutorial records.
        DataSync.SavePurchasedInfo();
        DataSync.SaveUserDataInfo();

        NewDevice(id);
        // Locally 5 fire against the cloud's 2: after sync the device has 5 fire and the cloud's
        // 50 coins.
        Wallet.Gain("fire", 5);
        bool? items = null, user = null;
        DataSync.SyncPurchasedInfo(ok => items = ok);
        DataSync.SyncUserDataInfo(ok => user = ok);
        Frames.Until(() => items != null && user != null);

        Assert.True(items.Value && user.Value);
        Assert.Equal((50, 5), (Wallet.GetItemCount("bunnycoin"), Wallet.GetItemCount("fire")));
        DataContainer<Root>.Load();
        Assert.Equal(4, DataContainer<Root>.Data.userdata.record.BubblePopWolfCount);
        Assert.False(DataContainer<Root>.Data.tutorialdata.record.isFirstPlay);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WithoutIdOrNetworkEverySyncFailsOnceAndNothingIsSaved(bool offline)
    {
        if (offline)
        {
            DataSync.my_id = Guid.NewGuid().ToString();
            Engine.SetReachability(NetworkReachability.NotReachable);
        }
        List<object> answers = new List<object>();
        DataSync.SyncAllPackageLevelClearInfo((sync, package) => answers.Add(sync));
        DataSync.SyncPackageLevelClearInfo(Package0, (sync, package) => answers.Add(sync));
        DataSync.SyncPurchasedInfo(ok => answers.Add(ok));
        DataSync.SyncUserDataInfo(ok => answers.Add(ok));
        DataSync.SavePackageLevelClearInfo(Package0);
        DataSync.SavePurchasedInfo();
        DataSync.SaveUserDataInfo();
        Engine.RunFrames(3);

        int packages = DataContainer<Root>.Data.packages.Length;
        // SyncAll answers once per package, plus one answer for the single package, all FAIL. The
        // two bool syncs answer false, and none of the saves wrote anything.
        Assert.Equal(Enumerable.Repeat<object>(SYNC_MESSAGE.FAIL, packages + 1).Concat(new object[] { false, false }), answers);
        Assert.Null(Cloud("packages"));
        Assert.Null(Cloud("items"));
        Assert.Null(Cloud("userData"));
    }

    [Fact]
    public void AnonymousAndFacebookSignInsStoreTheFirebaseUserId()
    {
        bool? ok = null;
        List<int> threads = new List<int>();
        // Each callback records its thread so the test can check that all run on the test thread.
        DataSync.LoginFirebaseAnonymous(result => { ok = result; threads.Add(Environment.CurrentManagedThreadId); });
        Frames.Until(() => ok != null);
        string anonymous = DataSync.my_id;
        Assert.True(ok);
        Assert.NotEqual(string.Empty, anonymous);

        FB.LogInWithReadPermissions(new List<string>(), result => { });
        string[] ids = new string[2];
        for (int i = 0; i < 2; i++)
        {
            ok = null;
            DataSync.LoginFirebase(result => { ok = result; threads.Add(Environment.CurrentManagedThreadId); });
            Frames.Until(() => ok != null);
            ids[i] = DataSync.my_id;
        }
        Assert.All(threads, thread => Assert.Equal(Environment.CurrentManagedThreadId, thread));
        // The Firebase id differs from the anonymous one and from the Facebook user id, and a
        // second sign-in gives the same id.
        Assert.NotEqual(anonymous, ids[0]);
        Assert.NotEqual(AccessToken.CurrentAccessToken.UserId, ids[0]);
        Assert.Equal(ids[0], ids[1]);
    }

    [Fact]
    public void GetReadyToSyncTakesItsThreePaths()
    {
        // Nothing yet: Facebook login, then Firebase.
        bool? ready = null;
        DataSync.GetReadyToSync(ok => ready = ok);
        // Waits for both the answer and the synced status, which can come on different frames.
        Frames.Until(() => ready != null && DataSync.myStatus == DATA_SYNC_STATUS.DATA_SYNCED);
        string id = DataSync.my_id;
        Assert.True(ready);
        Assert.True(DataSync.IsLogin());

        // Logged in with an id: the profile, then Firebase again.
        DataSync.my_id = "stale";
        ready = null;
        DataSync.GetReadyToSync(ok => ready = ok);
        Frames.Until(() => ready != null);
        // The stale id is replaced by the one from the first path.
        Assert.Equal(id, DataSync.my_id);

        // An id without Facebook is the anonymous sync: ready at once.
        FB.LogOut();
        ready = null;
        DataSync.GetReadyToSync(ok => ready = ok);
        // No frames are run, so this path answers synchronously.
        Assert.True(ready);
    }
}
