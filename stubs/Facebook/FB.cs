// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init succeeds and calls back, app
// events are logged, and log-in and sharing answer with an error result (the service refuses).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface IShareResult : IResult { }
    public interface ILoginResult : IResult { }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        static FB() { Engine.Resetting += () => IsInitialized = false; }

        /// <summary>
        /// onHideUnity is never called in this stub, while the SDK calls it when its own dialogs
        /// hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB.LogAppEvent: " + logEvent);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            callback?.Invoke(new ErrorResult("Facebook log-in is not available"));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            callback?.Invoke(new ErrorResult("Facebook sharing is not available"));
        }

        class ErrorResult : IShareResult, ILoginResult
        {
            public ErrorResult(string error) { Error = error; }
            public bool Cancelled { get { return false; } }
            public string Error { get; }
        }
    }
}
