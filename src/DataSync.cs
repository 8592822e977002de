/*
 * Connects the game's local save data to a Firebase Realtime Database. It signs the player into
 * Firebase Authentication, either anonymously or by exchanging a Facebook access token, and then
 * passes save and sync requests to the FirebaseDataSync singleton. The Facebook path runs a
 * read-permission login, then a Graph "me" request, then the Firebase credential sign-in; both
 * sign-in paths end by storing the Firebase user id and display name. Init must run first so that
 * reference is set, because IsPossibleToSync checks it before every sync and save, together with
 * network reachability, a stored id and two platform flags. FBdata is the snapshot built from
 * local records for upload.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using JsonFx.Json;
using System;


public static class DataSync
{

    private static FacebookDelegate<IGraphResult> g_FBGraphResultEvent;
    private static FacebookDelegate<ILoginResult> g_FBLoginResultEvent;

    /// <summary>
    /// Last user returned by either sign-in path; it is assigned only when a sign-in succeeds.
    /// </summary>
    public static FirebaseUser newUser;
    /// <summary>
    /// Pending result handler for the Facebook login chain. LoginFirebase and
    /// LoginFaceBookAndFireBase overwrite it, and the Graph response handler reads it only when the
    /// response arrives, so a second login started before then receives the first one's result.
    /// </summary>
    public static Action<bool> firebaseloginCallback = null;
    /// <summary>
    /// Root of the database, assigned by Init; while it is null IsPossibleToSync returns false and
    /// every wrapper below falls back to its no-sync branch.
    /// </summary>
    public static DatabaseReference reference;


    /// <summary>
    /// Returns true only when all five checks pass, in this order: network, stored id, the two
    /// platform flags, then the cached database root.
    /// </summary>
    public static bool IsPossibleToSync()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        // my_id reads the key held by DataSyncByAnonymous, so an id written by anonymous sign-in,
        // Facebook sign-in or SaveMyInfo all satisfy this check.
        if (my_id == string.Empty)
        {
            return false;
        }

        if (!PriveLio.Platform.FinishedCheckFirebase)
        {
            return false;
        }

        if (!PriveLio.Platform.CheckAndFixedFirebase)
        {
            return false;
        }

        if (reference == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Created on first use of the class; the anonymous and Facebook sign-in methods both use this
    /// one instance.
    /// </summary>
    public static Firebase.Auth.FirebaseAuth auth = Firebase.Auth.FirebaseAuth.DefaultInstance;

    /// <summary>
    /// Persisted in PlayerPrefs under "DATA_SYNC_STATUS"; with nothing saved the getter casts 0 to
    /// the enum. The setter calls Save so the value is written to disk at once rather than when the
    /// app quits.
    /// </summary>
    public static DATA_SYNC_STATUS myStatus
    {
        get
        {
            return (DATA_SYNC_STATUS)PlayerPrefs.GetInt("DATA_SYNC_STATUS", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DATA_SYNC_STATUS", (int)value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Display name kept in PlayerPrefs under "FB_NAME", empty when never set; both sign-in paths
    /// write it and LogOut clears it.
    /// </summary>
    public static string my_Name
    {
        get
        {
            return PlayerPrefs.GetString("FB_NAME", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("FB_NAME", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Has no storage of its own: reads and writes go through DataSyncByAnonymous, so the anonymous
    /// and Facebook flows share one id.
    /// </summary>
    public static string my_id
    {
        get
        {
            return DataSyncByAnonymous.GetKey();
        }
        set
        {
            DataSyncByAnonymous.SetKey(value);
        }
    }

    /// <summary>
    /// Sets the database URL for editor runs and caches the root reference; until this runs,
    /// reference stays null and no sync or save goes through.
    /// </summary>
    public static void Init()
    {

        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR_FIREBASE_PROJECT.firebaseio.com/");
        reference = FirebaseDatabase.DefaultInstance.RootReference;
    }



    /// <summary>
    /// Ensures a signed-in state before syncing and reports the outcome through callBack. If
    /// DataSyncByAnonymous.WillBeSynced is set it succeeds at once; if a Facebook session and a
    /// stored id exist it refreshes the profile and then signs into Firebase with the token;
    /// otherwise it runs the full Facebook and Firebase login.
    /// </summary>
    public static void GetReadyToSync(Action<bool> callBack = null)
    {
        if(DataSyncByAnonymous.WillBeSynced)
        {
            if (callBack != null) callBack(true);
            return;
        }

        if (FB.IsLoggedIn && my_id != string.Empty)
        {
            // A failed profile request ends here with false; the Firebase token sign-in is tried
            // only after the profile request succeeds.
            FBHelper.RequestProfile((pSuccess, pType, pMsg) => {
                if (pSuccess)
                    FirebaseLoginWithFBToken(callBack);
                else if (callBack != null)
                    callBack(pSuccess);
            });

        }
        else
        {

            LoginFaceBookAndFireBase(result =>
            {
                // On success the callback waits for the profile request, while the login event and
                // the DATA_SYNCED status are recorded right away, without waiting for that
                // request.
                if (result)
                {
                    FBHelper.RequestProfile((pSuccess, pType, pMsg) => {
                        if (callBack != null) callBack(pSuccess);
                    });

                    DWATTHelper.logEvent("FB.Login", new object[] { AccessToken.CurrentAccessToken.UserId, string.Empty });
                    DataSync.myStatus = DATA_SYNC_STATUS.DATA_SYNCED;
                }
                else
                {
                    if (callBack != null) callBack(result);
                }
                
            });
        }
    }

    /// <summary>
    /// Stores callback, then skips the Facebook dialog when a Facebook session already exists and
    /// goes straight to the token sign-in.
    /// </summary>
    public static void LoginFirebase(Action<bool> callback = null)
    {
        TestLog.Print("LoginFirebase");
        firebaseloginCallback = callback;
        if (FB.IsLoggedIn)
        {
            FirebaseLoginWithFBToken(callback);
        }
        else
        {
            LoginFaceBookAndFireBase(callback);
        }
    }

    public static void LoginFirebaseAnonymous(Action<bool> callback = null)
    {
        TestLog.Print("LoginAnonymous");

        // With no network it fails synchronously, before the scene is locked or any sign-in
        // starts.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (callback != null) callback(false);
            return;
        }
        // Locks the scene with a progress message only if nothing else holds the lock.
        if(!Scene.IsLocked) Scene.Lock("Data Sync..");
        FirebaseLoginAnonymous(callback);
    }

    /// <summary>
    /// Any break in the login chain (no network, login not completed, Graph error) reports false
    /// through firebaseloginCallback rather than through the callback argument directly.
    /// </summary>
    public static void LoginFaceBookAndFireBase(Action<bool> callback = null)
    {
        firebaseloginCallback = callback;

        List<string> permissions = new List<string>() { "public_profile", "email" };
        if (!Scene.IsLocked) Scene.Lock("Data Sync..");
        FB.LogInWithReadPermissions(permissions, (ILoginResult result) =>
        {

            // Connectivity is checked again once the login dialog returns, before any Graph
            // request is sent.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (FB.IsLoggedIn)
                {
                    // Only the error field of this reply is used; the requested fields are not
                    // read here, the request acts as a check that the new session works.
                    FB.API("me?fields=id,first_name,last_name,picture", HttpMethod.GET, (IGraphResult meResponse) =>
                    {
                        if (!Scene.IsLocked) Scene.Lock("Data Sync..");
                        if (string.IsNullOrEmpty(meResponse.Error))
                        {
                            FirebaseLoginWithFBToken(firebaseloginCallback);
                        }
                        else
                        {
                            if (firebaseloginCallback != null) firebaseloginCallback(false);
                        }
                    });
                }
                else
                {
                    if (firebaseloginCallback != null) firebaseloginCallback(false);
                }
            }
            else
            {
                if (firebaseloginCallback != null) firebaseloginCallback(false);
            }
        });
    }

    public static void FirebaseLoginAnonymous(Action<bool> callback = null)
    {
        AnonymousAuth(callback);
    }

    public static void FirebaseLoginWithFBToken(Action<bool> callback = null)
    {
        FirebaseAuth(false, callback);
    }

    /// <summary>
    /// Signs in anonymously; ContinueWithOnMainThread runs the continuation on Unity's main thread,
    /// where PlayerPrefs may be written through my_id and my_Name.
    /// </summary>
    static void AnonymousAuth(Action<bool> callback)
    {

        auth.SignInAnonymouslyAsync().ContinueWithOnMainThread(task =>
        {
            // A canceled task and a faulted task both log and report false, and neither touches
            // newUser or the stored id and name.
            if (task.IsCanceled)
            {
                Debug.LogError("--- 데이터 SignInWithCredentialAsync was canceled.");

                if (callback != null) callback(false);

                return;
            }
            if (task.IsFaulted)
            {
                if (task.Exception.ToString().Contains("Aggregate"))
                {
                    Debug.LogError("--- 데이터 SignInWithCredentialAsync encountered an Aggregate Exception: " + task.Exception);
                    // Flatten unwraps nested AggregateExceptions so each inner message is logged
                    // as its own entry.
                    foreach (Exception exception in task.Exception.Flatten().InnerExceptions)
                    {
                        Debug.LogError("--- 데이터 SignInWithCredentialAsync encountered an inner Exception: " + exception.Message);
                    }
                }
                else
                {
                    Debug.LogError("--- 데이터 SignInWithCredentialAsync encountered an error: " + task.Exception);
                }
                if (callback != null) callback(false);

                return;
            }

            // Firebase user has been created.
            newUser = task.Result;

            // Storing the Firebase user id here is what lets IsPossibleToSync pass its id check.
            my_id = newUser.UserId;
            my_Name = newUser.DisplayName;

            if (callback != null) callback(true);

        });

    }

    /// <summary>
    /// Exchanges the current Facebook access token for a Firebase credential, so
    /// AccessToken.CurrentAccessToken must be set; every caller reaches this only after
    /// FB.IsLoggedIn is true or a Facebook login has completed. Cancel, fault and success are
    /// handled the same way as in AnonymousAuth.
    /// </summary>
    static void FirebaseAuth(bool isRefresh, Action<bool> callback)
    {
        Debug.Log("FirebaseAuth");

        Firebase.Auth.Credential credential = Firebase.Auth.FacebookAuthProvider.GetCredential(AccessToken.CurrentAccessToken.TokenString);
        auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                Debug.LogError("--- 데이터 SignInWithCredentialAsync was canceled.");

                if (callback != null) callback(false);

                return;
            }
            if (task.IsFaulted)
            {
                if (task.Exception.ToString().Contains("Aggregate"))
                {
                    Debug.LogError("--- 데이터 SignInWithCredentialAsync encountered an Aggregate Exception: " + task.Exception);
                    foreach (Exception exception in task.Exception.Flatten().InnerExceptions)
                    {
                        Debug.LogError("--- 데이터 SignInWithCredentialAsync encountered an inner Exception: " + exception.Message);
                    }
                }
                else
                {
                    Debug.LogError("--- 데이터 SignInWithCredentialAsync encountered an error: " + task.Exception);
                }
                if (callback != null) callback(false);

                return;
            }

            // Firebase user has been created.
            newUser = task.Result;

            // On success the Firebase id, not the Facebook id, replaces my_id.
            my_id = newUser.UserId;
            my_Name = newUser.DisplayName;

            if (callback != null) callback(true);

        });
    }

    /// <summary>
    /// Clears status, id and name locally and ends the Facebook session if one exists; the callback
    /// runs synchronously afterwards.
    /// </summary>
    public static void LogOut(Action _callback = null)
    {
        DataSync.myStatus = DATA_SYNC_STATUS.NOT_DATA_SYNCED;
        DataSync.my_id = string.Empty;
        DataSync.my_Name = string.Empty;

        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }

        if (_callback != null) _callback();
    }

    /// <summary>
    /// True only with both a Facebook session and a stored id, so an anonymous sign-in alone
    /// reports false.
    /// </summary>
    public static bool IsLogin()
    {
        return FB.IsLoggedIn && my_id != string.Empty;
    }

    /// <summary>
    /// When syncing is possible the singleton does the work and calls back; otherwise callback
    /// receives FAIL with the same package immediately. callback is invoked without a null check,
    /// so it must be supplied.
    /// </summary>
    public static void SyncPackageLevelClearInfo(Data.Package package, Action<SYNC_MESSAGE, Data.Package> callback)
    {
        if (IsPossibleToSync())
        {
            SingletonMonoBehaviour<FirebaseDataSync>.Instance.SyncPackageLevelClearInfo(package, callback);
        }
        else
        {
            callback(SYNC_MESSAGE.FAIL, package);
        }
    }

    /// <summary>
    /// Without sync it reports FAIL once per local package in array order, so the caller gets one
    /// callback per package either way.
    /// </summary>
    public static void SyncAllPackageLevelClearInfo(Action<SYNC_MESSAGE, Data.Package> callback)
    {
        if (IsPossibleToSync())
        {
            SingletonMonoBehaviour<FirebaseDataSync>.Instance.SyncAllPackageLevelClearInfo(callback);
        }
        else
        {
            foreach (Data.Package package in DataContainer<Data.Root>.Data.packages)
            {
                callback(SYNC_MESSAGE.FAIL, package);
            }
        }
    }

    /// <summary>
    /// Like the other sync wrappers, reports false synchronously when sync is not possible;
    /// callback must be non-null.
    /// </summary>
    public static void SyncPurchasedInfo(Action<bool> callback)
    {
        if (IsPossibleToSync())
        {
            SingletonMonoBehaviour<FirebaseDataSync>.Instance.SyncPurchasedInfo(callback);
        }
        else
        {
            callback(false);
        }
    }

    /// <summary>
    /// Same pattern for user data: the singleton handles it, or callback gets false at once.
    /// </summary>
    public static void SyncUserDataInfo(Action<bool> callback)
    {
        if (IsPossibleToSync())
        {
            SingletonMonoBehaviour<FirebaseDataSync>.Instance.SyncUserDataInfo(callback);
        }
        else
        {
            callback(false);
        }
    }

    /// <summary>
    /// The Save wrappers give no result: when sync is not possible they do nothing and report
    /// nothing.
    /// </summary>
    public static void SavePackageLevelClearInfo(Data.Package package)
    {
        if (IsPossibleToSync())
        {
            SingletonMonoBehaviour<FirebaseDataSync>.Instance.SavePackageLevelClearInfo(package);
        }
    }

    public static void SavePurchasedInfo()
    {
        if (IsPossibleToSync())
        {
            SingletonMonoBehaviour<FirebaseDataSync>.Instance.SavePurchasedInfo();
        }
    }

    public static void SaveUserDataInfo()
    {

        if (IsPossibleToSync())
        {
            SingletonMonoBehaviour<FirebaseDataSync>.Instance.SaveUserDataInfo();
        }
    }

    /// <summary>
    /// The "facebooklogin" recover point is set before the network check, so it is set even when
    /// the call then fails offline.
    /// </summary>
    public static void LogIn(Action<bool> callback = null)
    {
        PriveLio.Platform.SetRecoverPoint("facebooklogin");

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SaveMyInfo(callback);
        }
        else
        {
            if (callback != null) callback(false);
        }


    }

    /// <summary>
    /// Parses the raw Graph "me" JSON into MyInfo with JsonFx and stores its id as my_id; an empty
    /// id reports false. Without a Facebook session it reports false without any request.
    /// </summary>
    static void SaveMyInfo(Action<bool> callback = null)
    {

        if (FB.IsLoggedIn)
        {
            FB.API("me?fields=id,first_name,last_name,picture", HttpMethod.GET, (IGraphResult meResponse) =>
            {

                MyInfo myinfo = JsonReader.Deserialize<MyInfo>(meResponse.RawResult);
                my_id = myinfo.id;

                if (my_id == string.Empty)
                {
                    if (callback != null) callback(false);

                }
                else
                {
                    if (callback != null) callback(true);

                }
            });
        }
        else
        {
            if (callback != null) callback(false);
        }
    }



}


/// <summary>
/// Shape of one upload: progress counters, tutorial flags, package and level records and wallet
/// counts, filled from local data by SetLocalData.
/// </summary>
public class FBdata
{
    public string userName = string.Empty;
    public string updateTime = string.Empty;
    public UserData userData = new UserData();
    public TutorialData tutorialdata = new TutorialData();
    public PackageInfo[] packages;
    public ItemRecord items = new ItemRecord();

    /// <summary>
    /// Rebuilds every part from scratch, so earlier contents are replaced, not merged. updateTime
    /// is local time in the current culture's format. The package and level arrays mirror the local
    /// ones in length and order: three local packages of 20 levels give three PackageInfo entries
    /// of 20 LevelInfo each.
    /// </summary>
    public void SetLocalData()
    {
        userName = DataSync.my_Name;
        updateTime = System.DateTime.Now.ToString();
        userData = new UserData();
        userData.useItemRainbowCount = DataContainer<Data.Root>.Data.userdata.record.useItemRainbowCount;
        userData.useComboRainbowCount = DataContainer<Data.Root>.Data.userdata.record.useComboRainbowCount;
        userData.useItemLightningCount = DataContainer<Data.Root>.Data.userdata.record.useItemLightningCount;
        userData.useComboLightningCount = DataContainer<Data.Root>.Data.userdata.record.useComboLightningCount;
        userData.useItemFireCount = DataContainer<Data.Root>.Data.userdata.record.useItemFireCount;
        userData.useComboFireCount = DataContainer<Data.Root>.Data.userdata.record.useComboFireCount;
        userData.useItemFirecrackerCount = DataContainer<Data.Root>.Data.userdata.record.useItemFirecrackerCount;
        userData.useComboFirecrackerCount = DataContainer<Data.Root>.Data.userdata.record.useComboFirecrackerCount;
        userData.useItemSuperguideCount = DataContainer<Data.Root>.Data.userdata.record.useItemSuperguideCount;
        userData.BubblePopWolfCount = DataContainer<Data.Root>.Data.userdata.record.BubblePopWolfCount;
        userData.BubblePopBabyCount = DataContainer<Data.Root>.Data.userdata.record.BubblePopBabyCount;
        userData.BubblePopCarrotCount = DataContainer<Data.Root>.Data.userdata.record.BubblePopCarrotCount;
        userData.isFirstPlay = DataContainer<Data.Root>.Data.userdata.record.isFirstPlay;

        tutorialdata = new TutorialData();
        tutorialdata.isFirstPlay = DataContainer<Data.Root>.Data.tutorialdata.record.isFirstPlay;
        tutorialdata.isOpendReview = DataContainer<Data.Root>.Data.tutorialdata.record.isOpendReview;
        tutorialdata.isOpendReviewMail = DataContainer<Data.Root>.Data.tutorialdata.record.isOpendReviewMail;
        tutorialdata.isOpendFacebookLike = DataContainer<Data.Root>.Data.tutorialdata.record.isOpendFacebookLike;
        tutorialdata.isClosedFacebookLike = DataContainer<Data.Root>.Data.tutorialdata.record.isClosedFacebookLike;

        packages = new PackageInfo[DataContainer<Data.Root>.Data.packages.Length];
        for (int i = 0; i < packages.Length; i++)
        {
            packages[i] = new PackageInfo();

            packages[i].name = DataContainer<Data.Root>.Data.packages[i].name;
            packages[i].index = DataContainer<Data.Root>.Data.packages[i].index;
            packages[i].locked = DataContainer<Data.Root>.Data.packages[i].record.locked;
            packages[i].isClear = DataContainer<Data.Root>.Data.packages[i].record.isClear;

            packages[i].levels = new LevelInfo[DataContainer<Data.Root>.Data.packages[i].levels.Length];

            for (int j = 0; j < DataContainer<Data.Root>.Data.packages[i].levels.Length; j++)
            {
                packages[i].levels[j] = new LevelInfo();
                packages[i].levels[j].num = DataContainer<Data.Root>.Data.packages[i].levels[j].num;
                packages[i].levels[j].locked = DataContainer<Data.Root>.Data.packages[i].levels[j].record.locked;
                packages[i].levels[j].isClear = DataContainer<Data.Root>.Data.packages[i].levels[j].record.isClear;
                packages[i].levels[j].starCount = DataContainer<Data.Root>.Data.packages[i].levels[j].record.starCount;
                packages[i].levels[j].bestScore = DataContainer<Data.Root>.Data.packages[i].levels[j].record.bestScore;
                packages[i].levels[j].isGainReward = DataContainer<Data.Root>.Data.packages[i].levels[j].record.isGainReward;
            }
        }

        // Wallet counts are looked up by string key; each field takes the count stored under the
        // key of the same name.
        items = new ItemRecord();
        items.adfree = PriveLio.Wallet.GetItemCount("adfree");
        items.bunnycoin = PriveLio.Wallet.GetItemCount("bunnycoin");
        items.rainbow = PriveLio.Wallet.GetItemCount("rainbow");
        items.fire = PriveLio.Wallet.GetItemCount("fire");
        items.lightning = PriveLio.Wallet.GetItemCount("lightning");
        items.firecracker = PriveLio.Wallet.GetItemCount("firecracker");
        items.superguide = PriveLio.Wallet.GetItemCount("superguide");
        items.begginer = PriveLio.Wallet.GetItemCount("begginer");
    }

    /// <summary>
    /// Counters copied one-to-one from the local user record by SetLocalData.
    /// </summary>
    public class UserData
    {
        public int useItemRainbowCount = 0;        // 레인보우 아이템 사용횟수
        public int useComboRainbowCount = 0;                  // 콤보보상받은 레인보우 사용횟수
        public int useItemLightningCount = 0;      // 라이트닝 아이템 사용횟수
        public int useComboLightningCount = 0;                // 콤보보상받은 라이트닝 사용횟수
        public int useItemFireCount = 0;           // 화염 아이템 사용횟수
        public int useComboFireCount = 0;          // 콤보보상받은 화염 사용횟수 
        public int useItemFirecrackerCount = 0;       // 폭죽 아이템 사용횟수
        public int useComboFirecrackerCount = 0;      // 콤보보상받은 폭죽 사용횟수 
        public int useItemSuperguideCount = 0;     // 슈퍼가이드 아이템 사용횟수

        public int BubblePopWolfCount = 0;         // 늑대말풍선 터트린 횟수
        public int BubblePopBabyCount = 0;         // 아기말풍선 터트린 횟수
        public int BubblePopCarrotCount = 0;      // 당근말풍선 터트린 횟수        

        public bool isFirstPlay = false;               // 게임 첫 실행 여부   
    }

    /// <summary>
    /// Defaults differ from UserData: isFirstPlay starts true here and false there, though
    /// SetLocalData overwrites both from local records.
    /// </summary>
    public class TutorialData
    {
        public bool isFirstPlay = true;            // 게임 첫 실행 여부    
        public bool isOpendReview = false;            // 스토어 리뷰 팝업 오픈 여부 
        public bool isOpendReviewMail = false; 
        public bool isOpendFacebookLike = false;      // 페이스북 팝업 오픈 여부 
        public bool isClosedFacebookLike = false;   // 페이스북 팝업 닫음 여부 
    }

    /// <summary>
    /// Upload form of one package; defaults are locked and not cleared until filled.
    /// </summary>
    public class PackageInfo
    {
        public string name = string.Empty;
        public int index = 0;
        public bool locked = true;
        public bool isClear = false;

        public LevelInfo[] levels;

        /// <summary>
        /// Same per-package copy as the loop in SetLocalData, for a single package; the levels
        /// array is replaced with one sized to data.levels.
        /// </summary>
        public void CastDataType(Data.Package data)
        {
            name = data.name;
            index = data.index;
            locked = data.record.locked;
            isClear = data.record.isClear;

            levels = new LevelInfo[data.levels.Length];

            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = new LevelInfo();

                levels[i].num = data.levels[i].num;
                levels[i].locked = data.levels[i].record.locked;
                levels[i].isClear = data.levels[i].record.isClear;
                levels[i].starCount = data.levels[i].record.starCount;
                levels[i].bestScore = data.levels[i].record.bestScore;
                levels[i].isGainReward = data.levels[i].record.isGainReward;
            }
        }
    }

    /// <summary>
    /// Upload form of one level record: locked, not cleared, zero stars and score until copied from
    /// local data.
    /// </summary>
    public class LevelInfo
    {
        public int num = 0;
        public bool locked = true;
        public bool isClear = false;
        public int starCount = 0;
        public int bestScore = 0;
        public bool isGainReward = false;
    }



    /// <summary>
    /// Wallet item counts for upload; each field is 0 until SetLocalData fills it.
    /// </summary>
    public class ItemRecord
    {
        public int adfree;
        public int bunnycoin;
        public int rainbow;
        public int fire;
        public int lightning;
        public int firecracker;

        public int superguide;
        public int begginer;    
    }

}
