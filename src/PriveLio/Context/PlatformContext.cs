/*
 * Names the app stores the game can run on, with Google as the default.
 */
namespace PriveLio.Context
{
    /// <summary>What the game runs on.</summary>
    public class PlatformContext
    {
        public enum StoreType
        {
            AppleStore,
            GoogleStore
        }

        public StoreType storeType = StoreType.GoogleStore;
    }
}
