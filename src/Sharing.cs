/*
 * Posts a short message with the game's link and up to two hashtags, either to Facebook through
 * the Facebook SDK feed dialog or to Twitter through a Twitter API helper after a PIN sign-in.
 * Awake sets the static Instance and starts the SDK, and Start loads the app title, the default
 * text, the Twitter settings asset and any saved Twitter tokens. Twitter needs three calls in
 * order: TwitterGetRequestToken, then TwitterGetAccessToken with the PIN from the opened page,
 * then TwitterPostTweet. Tokens are kept in PlayerPrefs, so later sessions can post directly.
 * Listeners added with RegisterCallbacks fire only on a successful share.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Sharing : MonoBehaviour 
{
	const string PLAYER_PREFS_TWITTER_USER_ID = "TwitterUserID";
	const string PLAYER_PREFS_TWITTER_USER_SCREEN_NAME = "TwitterUserScreenName";
	const string PLAYER_PREFS_TWITTER_USER_TOKEN = "TwitterUserToken";
	const string PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET = "TwitterUserTokenSecret";

	const string TWITTER_SETTINGS_ASSET_NAME = "TwitterSettings";
	const string KEYWORDS_TEXT_ASSET_NAME = "keywords";
	
	private string appTitle;

    /// <summary>
    /// Holds the raw text or localization key; the Description getter translates it, but both
    /// posting paths read this field directly.
    /// </summary>
    string description = string.Empty;
    
    public string Description
	{
		get
		{
			return XLocalization.Get(description);
		}
		set
		{
			description = value;
		}
	}

	/// <summary>
	/// Loaded in Start, so the Twitter methods need Start to have run and the TwitterSettings asset
	/// to be present in Resources.
	/// </summary>
	public TwitterSettings TwitterSettings {get; private set;}

	/// <summary>
	/// Carries the result of the first sign-in step, whose token TwitterGetAccessToken sends along
	/// with the PIN.
	/// </summary>
	public Twitter.RequestTokenResponse m_RequestTokenResponse;
	public Twitter.AccessTokenResponse m_AccessTokenResponse;

	/// <summary>
	/// Multicast events; RemoveCallbacks drops every subscriber at once.
	/// </summary>
	public event FacebookDelegate<IShareResult> OnFBComplete;
	public event Twitter.PostTweetCallback OnTwitterComplete; 
	
    //==========
    #region SingletonImplementation
	public static Sharing Instance;

	private void Awake()
	{
		// The most recently woken Sharing becomes Instance; earlier ones are left alive.
		Instance = this;
        // FB.Init completes asynchronously, and InitCallback sends the activation event once it
        // finishes.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
	}

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    #endregion
    //==========

	void Start()
	{
		LoadAppInfo();
		LoadTwitterSettings();
		LoadTwitterUserInfo();
	}

	public void RemoveCallbacks()
	{
		OnFBComplete = null;
		OnTwitterComplete = null;
	}

	public void RegisterCallbacks(FacebookDelegate<IShareResult> FBCallback = null, Twitter.PostTweetCallback TwitterCallback = null)
	{
		// Null arguments are ignored, and registering the same handler twice makes it fire twice.
		if(FBCallback != null) OnFBComplete += FBCallback;
		if(TwitterCallback != null) OnTwitterComplete += TwitterCallback;
	}

	public static string TwitterUserName
	{
		get 
		{
			return PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME, string.Empty);
		}
	}

	public void FBShare(string message)
	{
		// Stored untranslated, because _FBShare reads the field rather than the Description
		// getter.
		Description = message;

		// When the SDK is not ready, the share is started from the init callback, so it runs only
		// after initialization finishes.
		if(!FB.IsInitialized)
		{
			 // Initialize the Facebook SDK
			FB.Init(_FBShare, null);
		}
		else
		{
			_FBShare();
		}
	}

	void _FBShare()
	{
		// Generate URL
		var url = new Uri (AppInfo.Instance.AppUrl);

		var keywords = new List<string>();
		keywords.AddRange(AppInfo.Instance.sharingKeywords);

		// The post text is the stored description, a space and the app link, with hashtags
		// appended after that.
		string postMessage = description;
		postMessage += " " + AppInfo.Instance.AppUrl;
		if(keywords.Count > 0)
		{
			// This makes two draws when there are two or more keywords and one draw with a single
			// keyword. Each draw is random with replacement, so with keywords a, b and c the text
			// may end in " #c #c".
			for(int i = 0; i < Mathf.Clamp(keywords.Count, 0, 2); i++)
			{
				string keyword = keywords[UnityEngine.Random.Range(0, keywords.Count)];
				postMessage += " #" + keyword;
			}
		}
	
		// Show Facebook UI to make a post
		FB.FeedShare(
			string.Empty, // toId
			url,
			appTitle, // link name
			string.Empty, // link caption
			postMessage, // description
			null, // picture
			string.Empty, // mediaSource
			FBDelegate
		);

        // Logged when the dialog is requested, before the user posts or cancels; the event name is
        // the product name joined directly to the phrase.
        FB.LogAppEvent(Application.productName + "Try to FB Share.", null, null);

    }

	void FBDelegate(IShareResult result)
	{
		// A cancelled or failed share ends silently: no listener runs and no event is logged.
		if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
		{
			if(OnFBComplete != null) OnFBComplete(result);
			FB.LogAppEvent(Application.productName+ "FB Shared.", null, null);
		}
	}

	public void TwitterGetRequestToken()
	{
		// The request token arrives later in OnRequestTokenCallback, which opens the sign-in page.
		StartCoroutine(Twitter.API.GetRequestToken(TwitterSettings.CONSUMER_KEY, TwitterSettings.CONSUMER_SECRET, OnRequestTokenCallback));
        FB.LogAppEvent(Application.productName + "Try to Twitter Share.", null, null);
    }

	public void TwitterGetAccessToken(string pin)
	{
		// Requires a successful request-token step first, because it reads the token stored in
		// m_RequestTokenResponse.
		StartCoroutine(Twitter.API.GetAccessToken(TwitterSettings.CONSUMER_KEY, TwitterSettings.CONSUMER_SECRET, m_RequestTokenResponse.Token, pin, OnAccessTokenCallback));
	}

	public void TwitterPostTweet(string message)
	{
		Description = message;
		var keywords = new List<string>();
		keywords.AddRange(AppInfo.Instance.sharingKeywords);

		string postMessage = description;
		postMessage += " " + AppInfo.Instance.AppUrl;
		if(keywords.Count > 0)
		{
			for(int i = 0; i < Mathf.Clamp(keywords.Count, 0, 2); i++)
			{
				string keyword = keywords[UnityEngine.Random.Range(0, keywords.Count)];
				postMessage += " #" + keyword;
			}
		}

		// Remove(139) keeps indexes 0 to 138, so a 150-character message becomes 139 characters,
		// and the cut can fall inside the link or the hashtags.
		if(postMessage.Length > 140)
		{
			postMessage = postMessage.Remove(139);
		}

		// Posts with the access token from this session's sign-in or the one restored in Start.
		StartCoroutine(Twitter.API.PostTweet(postMessage, TwitterSettings.CONSUMER_KEY, TwitterSettings.CONSUMER_SECRET, m_AccessTokenResponse, OnPostTweet));
	}

	void LoadAppInfo()
	{
		// Spaces are removed, so "My Game" becomes "MyGame" as the Facebook link name.
		appTitle = Application.productName.Replace(" ", string.Empty);
        // The default text is passed through the translation table as a key and already contains
        // the app link; any later FBShare or TwitterPostTweet call replaces it.
        description = XLocalization.Get(string.Format("I play this cool game. {0} #mobilegames ", AppInfo.Instance.AppUrl));
	}

	void LoadTwitterSettings()
	{
		TwitterSettings = Resources.Load<TwitterSettings>(TWITTER_SETTINGS_ASSET_NAME);
	}

	void LoadTwitterUserInfo()
	{
		// PlayerPrefs keys that were never set read as empty strings, so a user who never signed
		// in gets an empty token set.
		m_AccessTokenResponse = new Twitter.AccessTokenResponse();
		m_AccessTokenResponse.UserId = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_ID);
		m_AccessTokenResponse.ScreenName = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME);
		m_AccessTokenResponse.Token = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_TOKEN);
		m_AccessTokenResponse.TokenSecret = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET);

		// This check only decides whether to log; posting later uses whatever was loaded, empty or
		// not.
		if (!string.IsNullOrEmpty(m_AccessTokenResponse.Token) && !string.IsNullOrEmpty(m_AccessTokenResponse.ScreenName) && !string.IsNullOrEmpty(m_AccessTokenResponse.Token) && !string.IsNullOrEmpty(m_AccessTokenResponse.TokenSecret))
		{
			string debugString = string.Format("LoadTwitterUserInfo - succeeded");
			debugString += string.Format("\n    UserId : {0}", m_AccessTokenResponse.UserId);
			debugString += string.Format("\n    ScreenName : {0}", m_AccessTokenResponse.ScreenName);
			print(debugString);
		}
	}

	void OnRequestTokenCallback(bool success, Twitter.RequestTokenResponse response)
	{
		if (success)
		{
			string debugString = string.Format("OnRequestTokenCallback - succeeded");
			print(debugString);

			// Kept so TwitterGetAccessToken can send this token together with the PIN.
			m_RequestTokenResponse = response;
			Twitter.API.OpenAuthorizationPage(response.Token);
		}
		else
		{
			print("OnRequestTokenCallback - failed.");
		}
	}

	void OnAccessTokenCallback(bool success, Twitter.AccessTokenResponse response)
	{
		if (success)
		{
			string debugString = string.Format("OnAccessTokenCallback - succeeded");
			debugString += string.Format("\n    UserId : {0}", response.UserId);
			debugString += string.Format("\n    ScreenName : {0}", response.ScreenName);
			print(debugString);

			m_AccessTokenResponse = response;

			// Written without PlayerPrefs.Save, so the values reach disk at Unity's own save
			// points, such as a normal quit.
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_ID, response.UserId);
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME, response.ScreenName);
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_TOKEN, response.Token);
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET, response.TokenSecret);
		}
		else
		{
			print("OnAccessTokenCallback - failed.");
		}
	}

	void OnPostTweet(bool success)
	{
		print("OnPostTweet - " + (success ? "succedded." : "failed."));
		// Failures are only printed; listeners and the event log run on success alone.
		if (success)
		{
			if(OnTwitterComplete != null) OnTwitterComplete(success);
			FB.LogAppEvent(Application.productName+ "Twitter Shared.", null, null);
		}
	}

}
