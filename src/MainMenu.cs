/*
 * Drives the main menu as a state machine. ChangeState stores the state and shows only the panel
 * that matches it. BackButton is called by the Escape key and the back buttons and moves each
 * state to its parent. Start brings the canvas to the front of UIManager's stack and runs Loading,
 * which either shows a one-time no-internet notice or steps straight out of Init. Button handlers
 * log analytics events, start logins, and load levels through LevelsManager after switching to the
 * loading panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Init is the first member, so it is the default value of state.
	/// </summary>
	public enum State
	{
		Init,
		Social,
		Email,
		Menu,
		Settings,
		Levels,
		Loading,
		Exit,
		Privacy
	}

	public GameObject initPanel, mainPanel, settingsPanel, levelsPanel, exitPanel, loadingPanel, socialPanel, emailPanel;
	public GameObject facebookButtonH, facebookButtonV, soldedexButton, shopButton, privacyPolicyPanel;
	/// <summary>
	/// These are static, so the flags outlive a menu reload within one run.
	/// </summary>
	private static bool noInternetWindowShowed = false, socialPanelShowed;
	public Button exitButton;


	public bool tutorial;
	public bool requireInternet;
	public bool login;
	public Text notify;
	public GameObject confirmButton;
	public InputField emailInputField;
	public GameObject privacyPolicyAcceptImage;

	public OpenURL followUsButton, moreAppsButton;

	/// <summary>
	/// Stored in PlayerPrefs as 1 or 0 so it survives restarts; it is set after the social panel is
	/// first dismissed.
	/// </summary>
	private static bool ShowDiscardADS
	{
		get
		{
			return PlayerPrefs.GetInt ("ShowDiscardADS", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt ("ShowDiscardADS", value ? 1 : 0);
		}
	}

	private static bool AcceptPrivacyPolicy
	{
		get
		{
			return PlayerPrefs.GetInt ("AcceptPrivacyPolicy", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt ("AcceptPrivacyPolicy", value ? 1 : 0);
		}
	}

	public State state;

	public static MainMenu Instance;

	Canvas canvas;

	void Awake ()
	{
		Instance = this;

		Languages.Init ();

		canvas = GetComponent<Canvas> ();
	}

	void Start ()
	{
		shopButton.SetActive (Shop.Instance.useShop);
		AppInfo.Instance.Pause = false;

		UIManager.SetToFront (GetComponent<Canvas> ());
		Loading ();

		exitButton.gameObject.SetActive (
			Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor
		);

		followUsButton.URL = AppInfo.Instance.FacebookPublicUrl;
		moreAppsButton.URL = AppInfo.Instance.AccountUrl;
	}

	void Update ()
	{
		// Escape and unpausing apply only while this canvas is on top of UIManager's stack, so
		// they are ignored while another window covers the menu.
		if (UIManager.isTopWindow (canvas)) {
			AppInfo.Instance.Pause = false;
			if (Input.GetKeyDown (KeyCode.Escape)) {
				BackButton ();
			}
		}
	}

	void Loading ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		AppInfo.Instance.Pause = false;

		initPanel.SetActive (true);
		mainPanel.SetActive (false);
		settingsPanel.SetActive (false);
		levelsPanel.SetActive (false);
		exitPanel.SetActive (false);
		notify.text = XLocalization.Get ("Loading");
		confirmButton.SetActive (false);
		// When internet is required but absent, Init stays up with the notice and a confirm
		// button; later runs of Loading in the same session skip the notice.
		if (requireInternet && Application.internetReachability == NetworkReachability.NotReachable && !noInternetWindowShowed)
		{
			notify.text = XLocalization.Get ("WifiConnectionRequire");
			confirmButton.SetActive (true);
			noInternetWindowShowed = true;
		}
		else
		{
			// Leaves Init right away through BackButton's Init case.
			BackButton ();
		}
	}

	public void PlayButton ()
	{
		MediatorUnityAnalytics.ClickButton ("play_button");
		// Without a level list, Play goes straight to level 0.
		if (LevelsManager.HasLevels)
		{
			state = State.Levels;
			LevelsButton ();
		}
		else
		{
			LoadLevel (0);
		}
	}

	public void LoadLevel (int id)
	{
		// The loading panel is shown before the scene load starts.
		ChangeState (State.Loading);
		LevelsManager.LoadGameLevel (id);
	}

	public void LevelsButton ()
	{
		ChangeState (State.Levels);
	}

	public void SettingsButton ()
	{
		MediatorUnityAnalytics.ClickButton ("setting_button");
		ChangeState (State.Settings);
	}

	public void AchievementsButton ()
	{
		MediatorUnityAnalytics.ClickButton ("achievements_button");
		if (AchievementsUI.Instance != null)
		{
			AchievementsUI.Instance.ShowProfileWindow ();
		}
	}

	public void ExitButton ()
	{
		MediatorUnityAnalytics.ClickButton ("exit_button");
		Application.Quit ();
	}

	public void BackButton ()
	{
		MediatorUnityAnalytics.ClickButton ("back_button");

		switch (state)
		{
			case State.Init:
				// Social login is offered only when login is on, the user isn't registered and the
				// panel hasn't been shown this run.
				if (!login || AppUsers.IsRegistered || socialPanelShowed)
				{
					ChangeState (State.Menu);
				}
				else
				{
					ChangeState (State.Social);
				}
				break;
			case State.Social:
				ChangeState (State.Menu);
				// The interstitial is skipped the first time this panel is ever dismissed, because
				// ShowDiscardADS is set only after this check.
				if (AdsManager.Instance != null && ShowDiscardADS)
				{
					AdsManager.Instance.ShowInterstitial ();
				}	
				ShowDiscardADS = true;
				break;
			case State.Email:
				ChangeState (State.Social);
				break;
			case State.Menu:
				ChangeState (State.Exit);
				break;
			case State.Levels:
				ChangeState (State.Menu);
				break;
			case State.Settings:
				ChangeState (State.Menu);
				break;
			case State.Exit:
				ChangeState (State.Menu);
				break;
			case State.Privacy:
				// Leaving the privacy panel counts as accepting the policy, and Settings then
				// shows the accepted mark.
				AcceptPrivacyPolicy = true;
				ChangeState (State.Settings);
				break;
		}
	}

	private void ChangeState (State state)
	{
		this.state = state;

		// Each state has its own panel, so exactly one of these stays active.
		initPanel.SetActive (state == State.Init);
		mainPanel.SetActive (state == State.Menu);
		settingsPanel.SetActive (state == State.Settings);
		levelsPanel.SetActive (state == State.Levels);
		exitPanel.SetActive (state == State.Exit);
		loadingPanel.SetActive (state == State.Loading);

		socialPanel.SetActive (state == State.Social);
		emailPanel.SetActive (state == State.Email);

		privacyPolicyPanel.SetActive (state == State.Privacy);

		switch (state)
		{
			case State.Init:
				break;
			case State.Social:
				socialPanelShowed = true;
				break;
			case State.Email:
				break;
			case State.Menu:
				break;
			case State.Levels:
				break;
			case State.Settings:
				privacyPolicyAcceptImage.SetActive (AcceptPrivacyPolicy);
				break;
			case State.Exit:
				break;

		}
	}

	public void FBButton_OnClick ()
	{
		MediatorUnityAnalytics.ClickButton ("FBButton_OnClick");
		if (AppUsers.Instance != null)
		{
			// Only a success callback is passed; the login result reaches this menu through
			// FBHandleSuccess.
			AppUsers.Instance.LoginFBAndRegisterUser (FBHandleSuccess, null);
		}

		if (FB.IsInitialized)
		{
			FB.LogAppEvent ("TryToRegisterFacebook");
		}
	}

	public void EmailButton_OnClick ()
	{
		ChangeState (State.Email);
	}

	public void ConfirmEmailButton_OnClick ()
	{
		string email = emailInputField.text;
		RegexUtilities util = new RegexUtilities ();
		// An invalid address is replaced in the field by an error text, and no login is tried.
		if (util.IsValidEmail (email))
		{
			AppUsers.Instance.LoginEmailAndRegisterUser (email, EmailHandleSuccess, null);
		}
		else
		{
			emailInputField.text = "Invalid e-mail...";
		}

		// The attempt is logged whether or not the address was valid.
		if (FB.IsInitialized)
		{
			FB.LogAppEvent ("TryToRegisterEMail");
		}
	}


	private void FBHandleSuccess ()
	{
		ChangeState (State.Menu);
		// After a Facebook login, the menu also opens a share of the app link.
		Sharing.Instance.FBShare (string.Format ("I play this cool game. {0} #mobilegames ", AppInfo.Instance.AppUrl));
	}

	private void EmailHandleSuccess ()
	{
		ChangeState (State.Menu);
	}



	public void SOLDEDEXButton_OnClick ()
	{
		LevelLoader.Instance.LoadLevel ("SOLDEDEX", false);
	}

	public void ShopButton_OnClick ()
	{
		ShopUI.Show ();
	}

	public void LeaderboardButton_OnClick ()
	{
		MediatorUnityAnalytics.ClickButton ("LeaderboardButton_OnClick");
		MultiplayerPanel.ShowLeaderboard ();
	}

	public void VKButton_OnClick ()
	{
		MediatorUnityAnalytics.ClickButton ("VKButton_OnClick");

	}

	public void CollectionButton_OnClick ()
	{
		CollectionUI.ShowStatic ();
	}

	public void OpenPrivacyPolicyButton_OnClick ()
	{
		ChangeState (State.Privacy);
	}
}
