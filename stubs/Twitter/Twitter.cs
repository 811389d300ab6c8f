// Stand-in for the Twitter API plug-in (namespace Twitter): token requests and tweets answer
// failure (the service refuses); OpenAuthorizationPage opens the sign-in page's URL.
using System.Collections;
using UnityEngine;

namespace Twitter
{
    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);
    public delegate void PostTweetCallback(bool success);

    public class RequestTokenResponse
    {
        public string Token { get; set; }
    }

    public class AccessTokenResponse
    {
        public string UserId { get; set; }
        public string ScreenName { get; set; }
        public string Token { get; set; }
        public string TokenSecret { get; set; }
    }

    public static class API
    {
        public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, RequestTokenCallback callback)
        {
            // The failure comes one frame after the coroutine starts, with no web request made.
            yield return null;
            callback(false, null);
        }

        public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, AccessTokenCallback callback)
        {
            yield return null;
            callback(false, null);
        }

        public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse token, PostTweetCallback callback)
        {
            yield return null;
            callback(false);
        }

        public static void OpenAuthorizationPage(string requestToken)
        {
            Application.OpenURL("https://api.twitter.com/oauth/authorize?oauth_token=" + requestToken);
        }
    }
}
