// Stand-in for Firebase Authentication (not rebuilt): anonymous sign-in makes a new user, a Facebook credential signs in the one user kept for that token.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public sealed class FirebaseUser
    {
        public string UserId { get; } = Guid.NewGuid().ToString("N");
        public string DisplayName { get; } = string.Empty;
    }

    public sealed class Credential
    {
        internal string accessToken;
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential { accessToken = accessToken };
        }
    }

    public sealed class FirebaseAuth
    {
        private readonly Dictionary<string, FirebaseUser> facebookUsers = new Dictionary<string, FirebaseUser>();

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        /// <summary>Answers on a pool thread.</summary>
        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            return Task.Run(() => new FirebaseUser());
        }

        /// <summary>Answers on a pool thread.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            return Task.Run(() =>
            {
                lock (facebookUsers)
                {
                    FirebaseUser user;
                    if (!facebookUsers.TryGetValue(credential.accessToken, out user))
                    {
                        user = new FirebaseUser();
                        facebookUsers[credential.accessToken] = user;
                    }
                    return user;
                }
            });
        }
    }
}
