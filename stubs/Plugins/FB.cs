// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no Facebook here; sign-in succeeds locally and the last Graph API request is kept.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
    }

    public static class FB
    {
        public static bool IsLoggedIn { get; private set; }
        // The user closes the log-in dialog.
        public static bool cancelLogin;

        public static string lastQuery;
        public static HttpMethod lastMethod;
        public static WWWForm lastForm;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            // Calls back at once and never calls onHideUnity, whereas the SDK calls back only
            // after its initialisation completes.
            onInitComplete();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = !cancelLogin;
            callback(new Result());
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            lastQuery = query;
            lastMethod = method;
            lastForm = formData;
            // The callback runs before API returns, unlike the SDK, whose request completes later.
            callback(new Result { Error = IsLoggedIn ? null : "Not logged in" });
        }
    }
}
