// Stand-in for the Firebase SDK's app, its dependency check and the editor's database URL setting (not rebuilt).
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
