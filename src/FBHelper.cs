using System;
using Facebook.Unity;

public static class FBHelper
{
    /// <summary>
    /// Asks Facebook for the signed-in user's profile; callback(success, the request, the answer or
    /// the error).
    /// </summary>
    public static void RequestProfile(Action<bool, string, string> callback)
    {
        FB.API("me?fields=id,first_name,last_name,picture", HttpMethod.GET, result =>
        {
            bool success = string.IsNullOrEmpty(result.Error);
            callback(success, "me", success ? result.RawResult : result.Error);
        });
    }
}
