// Stand-in for the Firebase SDK's app, its dependency check, the editor's database URL setting and its main-thread continuations (not rebuilt).
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        private static readonly FirebaseApp defaultInstance = new FirebaseApp();

        internal string databaseUrl;

        public static FirebaseApp DefaultInstance
        {
            get { return defaultInstance; }
        }

        /// <summary>The stand-in carries all it depends on, so the check answers Available, on a pool thread.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.Run(() => DependencyStatus.Available);
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>The app's database is the one kept under this URL.</summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
            app.databaseUrl = databaseUrl;
        }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>The continuation runs on the engine's main thread, in the frame after the task ends.</summary>
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(done => UnityEngine.Engine.RunOnMainThread(() => continuation(done)));
        }
    }
}
