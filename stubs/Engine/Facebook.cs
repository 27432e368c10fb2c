// Stand-in for the Facebook SDK (Facebook.Unity): sign-in that always succeeds on this machine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>The game reads the session from FB and AccessToken, not from the results.</summary>
    public interface IResult { }
    public interface ILoginResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }

    class LoginResult : ILoginResult, IAccessTokenRefreshResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        /// <summary>
        /// The token is base64url of "userId|permissions (comma separated)"; the user id is stable for the
        /// device (digits of SystemInfo.deviceUniqueIdentifier's hash), so the server's account for it is too.
        /// </summary>
        internal AccessToken(IEnumerable<string> permissions)
        {
            string device = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            long userId = 10000000000L + (long)(BitConverter.ToUInt64(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(device)), 0) % 89999999999UL);
            string raw = userId + "|" + string.Join(",", permissions ?? Enumerable.Empty<string>());
            TokenString = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(raw)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken(permissions);
            callback?.Invoke(new LoginResult());
        }

        public static class Mobile
        {
            /// <summary>Keeps the session: the current token stays.</summary>
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                callback?.Invoke(new LoginResult());
            }
        }

        internal static void Clear() { IsInitialized = false; AccessToken.CurrentAccessToken = null; }
    }
}
