// Stand-in for the Facebook SDK (Facebook.Unity): sign-in that always succeeds on this machine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAccessTokenRefreshResult : IResult { AccessToken AccessToken { get; } }

    class LoginResult : ILoginResult, IAccessTokenRefreshResult
    {
        public AccessToken AccessToken { get; set; }
        public string Error { get { return null; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get { return "{\"access_token\":\"" + AccessToken.TokenString + "\",\"user_id\":\"" + AccessToken.UserId + "\"}"; } }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public DateTime? LastRefresh { get; internal set; }

        /// <summary>
        /// The token is base64url of "userId|permissions (comma separated)|unix time"; the user id is
        /// stable for the device (digits of SystemInfo.deviceUniqueIdentifier's hash).
        /// </summary>
        internal AccessToken(IEnumerable<string> permissions)
        {
            Permissions = permissions?.ToList() ?? new List<string>();
            string device = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            UserId = (10000000000L + (long)(BitConverter.ToUInt64(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(device)), 0) % 89999999999UL)).ToString();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string raw = UserId + "|" + string.Join(",", Permissions) + "|" + now;
            TokenString = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(raw)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            LastRefresh = DateTime.UtcNow;
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken(permissions);
            callback?.Invoke(new LoginResult { AccessToken = AccessToken.CurrentAccessToken });
        }

        public static class Mobile
        {
            /// <summary>Keeps the session: the current token stays, with a new refresh time.</summary>
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                if (AccessToken.CurrentAccessToken != null) AccessToken.CurrentAccessToken.LastRefresh = DateTime.UtcNow;
                callback?.Invoke(new LoginResult { AccessToken = AccessToken.CurrentAccessToken });
            }
        }

        internal static void Clear() { IsInitialized = false; AccessToken.CurrentAccessToken = null; }
    }
}
