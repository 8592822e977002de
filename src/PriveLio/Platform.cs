using Firebase;
using PriveLio.Context;
using UnityEngine;

namespace PriveLio
{
    public static class Platform
    {
        public static PlatformContext Info = new PlatformContext();

        /// <summary>Set by CheckFirebase when the dependency check answers (on a pool thread).</summary>
        public static bool FinishedCheckFirebase;
        public static bool CheckAndFixedFirebase;

        /// <summary>Runs at the start, before DataSync.Init; syncing waits until it has answered.</summary>
        public static void CheckFirebase()
        {
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                CheckAndFixedFirebase = task.Result == DependencyStatus.Available;
                FinishedCheckFirebase = true;
            });
        }

        public static void SetRecoverPoint(string name)
        {
            PlayerPrefs.SetString("RecoverPoint", name);
        }
    }
}
