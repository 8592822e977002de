// Stand-in for the Facebook SDK for Unity, the sign-in service (not rebuilt): it signs in one local user and answers the Graph "me" request with that user's JSON.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public enum HttpMethod
    {
        GET
    }

    public sealed class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    internal sealed class Result : IGraphResult, ILoginResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        private static AccessToken localUser;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        /// <summary>Signs in the local user, made with its id and token at the first login.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (localUser == null)
            {
                localUser = new AccessToken { UserId = Random.Shared.NextInt64(100000000000000, 999999999999999).ToString(), TokenString = Guid.NewGuid().ToString("N") };
            }
            AccessToken.CurrentAccessToken = localUser;
            callback(new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>Answers "me" (whatever fields are asked) with the signed-in user's id and name.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result result = new Result();
            if (!IsLoggedIn)
            {
                result.Error = "Not logged in";
            }
            else if (query.Split('?')[0] != "me")
            {
                result.Error = "Unknown path: " + query;
            }
            else
            {
                result.RawResult = JsonSerializer.Serialize(new { id = AccessToken.CurrentAccessToken.UserId, name = Environment.UserName });
            }
            callback(result);
        }
    }
}
