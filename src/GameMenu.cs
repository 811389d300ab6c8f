/*
 * Runs the in-game menu as a state machine. ChangeState shows the panels for the current State and
 * pauses the app in every state but Normal. A level ends through OnEnd, which records the result
 * and then either offers a replay at once, or waits endDelay seconds before showing the end panel
 * and an interstitial. A replay is paid for by a rewarded video or a Facebook login. Both success
 * handlers move to ReplayDone, spend one replay and raise OnReplaySuccess. Buttons and Escape move
 * between the other states.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake without a check, so the most recently loaded GameMenu wins.
    /// </summary>
    public static GameMenu Instance;

    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject endPanel;
    public GameObject userPanel;
    public GameObject loadingPanel;
    public GameObject replayRequestPanel;
    public GameObject replayDonePanel;

    public GameObject FacebookLoginButton;
    public GameObject RewardedVideoButton;

    public Text finalLabel;

    private int gold;
    private int xp;
    private int progress;

    private bool won;

    private bool endPending;

    /// <summary>
    /// Replays granted per level. The value is copied into replaysAmount in Start and reduced by
    /// one on each successful replay.
    /// </summary>
    public int addReplaysAmount = 0;
    private int replaysAmount = 0;

    public bool debug = false;

    public float endDelay = 3.0f;

    public enum State
    {
        Normal,
        Pause,
        Complete,
        Loading,
        ReplayRequest,
        ReplayDone,
        Sharing,
    }

    public State state; 
    
    public int Gold
    {
        get
        {
            return gold;
        }
    }

    public int XP
    {
        get
        {
            return xp;
        }
    }

    public int Progress
    {
        get
        {
            return progress;
        }
    }

    public bool Won
    {
        get
        {
            return won;
        }

        private set
        {
            won = value;
        }
    }

    Canvas canvas;

    void Awake()
    {
        Instance = this;

        Languages.Init();

        canvas = GetComponent<Canvas>();
    }

    // Disabling stops WaitForEndGame, so a later OnEnd is let through again.
    void OnDisable()
    {
        endPending = false;
    }

    // Use this for initialization
    void Start ()
    {
        // Creates the achievements, ads and users helpers from Resources only when none exists in
        // the scene, so an existing one is reused instead of duplicated.
        if (FindObjectOfType<AchievementsUI>() == null)
        {
            GameObject achievementsPrefab = Resources.Load<GameObject>("AchievementUI");

            GameObject aUI = (GameObject)Instantiate(achievementsPrefab);
        }

        if (FindObjectOfType<AdsManager>() == null)
        {
            GameObject analyticH = Resources.Load<GameObject>("Analytics");

            GameObject aUI = (GameObject)Instantiate(analyticH);
        }

        if (FindObjectOfType<AppUsers>() == null)
        {
            GameObject analyticH = Resources.Load<GameObject>("AppUsers");

            GameObject aUI = (GameObject)Instantiate(analyticH);
        }

        ChangeState(State.Normal);


        replaysAmount = addReplaysAmount;

        UIManager.SetToFront(canvas);

        MediatorUnityAnalytics.LoadGameScene(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);
    }

    // Update is called once per frame
    void Update ()
    {
	    // Escape is handled only while this canvas is the top window. In ReplayRequest it goes
	    // straight to Complete and skips the interstitial that OnBack would show.
	    if (UIManager.isTopWindow(canvas))
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (state)
            {
                case State.Pause:
                    OnBack();
                    break;

                case State.Normal:
                    OnPause();
                    break;

                case State.ReplayRequest:
                    ChangeState(State.Complete);
                    break;

                case State.Complete:
                    OnMenu();
                    break;
            }
        }

        // With debug on, F1 to F5 end the level: F1 is a plain win, F2 adds 1000 gold, F3 also
        // adds 1000 XP, F4 also sets progress 3, and F5 is a loss.
        if (debug)
        {
            if (Input.GetKeyDown(KeyCode.F1))
                OnEnd(true);

            if (Input.GetKeyDown(KeyCode.F2))
                OnEnd(true, 1000);

            if (Input.GetKeyDown(KeyCode.F3))
                OnEnd(true, 1000, 1000);

            if (Input.GetKeyDown(KeyCode.F4))
                OnEnd(true, 1000, 1000, 3);

            if (Input.GetKeyDown(KeyCode.F5))
                OnEnd(false);
        }
	}

    public bool IsLastLevel
    {
        get
        {
            // Level indices count from 0, so the last level is LevelsCount - 1.
            return LevelsManager.CurrentLevel == LevelsManager.LevelsCount - 1;
        }
    }

    public void OnPause()
    {
        ChangeState(State.Pause);

        MediatorUnityAnalytics.ClickButton("onPause");

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowInterstitial();
        }
    }

    public void OnBack()
    {
        MediatorUnityAnalytics.ClickButton("onBack");

        // Going back from a replay offer declines it: an interstitial shows and the end panel
        // opens instead of play resuming.
        if (state == State.ReplayRequest)
        {
            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.ShowInterstitial();
            }

            ChangeState(State.Complete);
            return;
        }

        ChangeState(State.Normal);
    }

    public void OnRestart()
    {
        MediatorUnityAnalytics.ClickButton("onRestart");

        // The level is reloaded first and the state is left unchanged, so the ad check below still
        // sees ReplayRequest.
        LevelsManager.LoadGameLevel(LevelsManager.CurrentLevel);

        if (state == State.ReplayRequest)
        {
            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.ShowInterstitial();
            }
        }
    }

    public void OnNextLevel()
    {
        if (IsLastLevel)
            return;

        LevelsManager.LoadGameLevel(LevelsManager.CurrentLevel + 1);
    }

    public void OnMenu()
    {
        MediatorUnityAnalytics.ClickButton("onMenu");

        LevelsManager.LoadLevel("Menu");

        // Read before ChangeState overwrites state with Loading; otherwise the ad would never
        // show.
        bool fromReplayRequest = state == State.ReplayRequest;

        ChangeState(State.Loading);

        if (fromReplayRequest)
        {
            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.ShowInterstitial();
            }
        }
    }

    public void FBButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("FBButton_onClick");

        if (AppUsers.Instance != null)
        {
            AppUsers.Instance.LoginFBAndRegisterUser(FBHandleReplaySuccess);
        }

        // The event is logged whether or not AppUsers exists.
        if (Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.LogAppEvent("TryToRegisterFacebook");
        }
    }

    public void RVButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("RVButton_onClick");

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowRewardedVideo(ADHandleReplaySuccess);
        }

        if (Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.LogAppEvent("TryToWatchRewardedVideo");
        }
    }

    public delegate void ReplaySuccessDelegate();

    public event ReplaySuccessDelegate OnReplaySuccess;

    void ADHandleReplaySuccess()
    {
        MediatorUnityAnalytics.ClickButton("RV_replay_success");
        MediatorUnityAnalytics.ShowRewardedVideo();

        ChangeState(State.ReplayDone);

        // Spends one replay. When replaysAmount reaches 0, the next loss skips the offer.
        replaysAmount--;

        if (OnReplaySuccess != null)
            OnReplaySuccess();

        // Once this is set, a later loss gets an offer only while the user is also unregistered.
        UserProfile.RewardedVideoShowed = true;
    }

    void FBHandleReplaySuccess()
    {
        ChangeState(State.ReplayDone);

        replaysAmount--;

        if (OnReplaySuccess != null)
            OnReplaySuccess();

        // Unlike the video path, this path does not set RewardedVideoShowed and posts a share
        // instead.
        Sharing.Instance.FBShare(XLocalization.Get(string.Format("I play this cool game. {0} #mobilegames ", AppInfo.Instance.AppUrl)));
    }

    public void AchievementsButton()
    {
        MediatorUnityAnalytics.ClickButton("AchievementsOpen");

        AchievementsUI achievement = FindObjectOfType<AchievementsUI>();

        if (achievement != null)
        {
            achievement.ShowProfileWindow();
        }
    }

    public void LeaderBoardButton()
    {
        MultiplayerPanel.ShowLeaderboard();
    }

    void ChangeState(State state)
    {
        this.state = state;

        // gamePanel and userPanel are both shown in Normal. Sharing has no panel, so every panel
        // is hidden in that state.
        gamePanel.SetActive(state == State.Normal);

        pausePanel.SetActive(state == State.Pause);
        endPanel.SetActive(state == State.Complete);
        userPanel.SetActive(state == State.Normal);
        loadingPanel.SetActive(state == State.Loading);
        replayRequestPanel.SetActive(state == State.ReplayRequest);
        replayDonePanel.SetActive(state == State.ReplayDone);

        AppInfo.Instance.Pause = state != State.Normal;

        switch (state)
        {
            case State.Normal:
                break;

            case State.Pause:
                break;

            case State.Complete:
                break;

            case State.Loading:
                break;

            case State.ReplayDone:
                break;

            case State.ReplayRequest:
                // Hides the rewarded video choice in the pro version and leaves the Facebook
                // button as it is.
                RewardedVideoButton.SetActive(!AppInfo.Instance.proVersion);
                break;
        }
    }

    public void OnEnd(bool _won, int goldAward = 0, int xpAward = 0, int progress = -1)
    {
        // Ignored once the end panel is showing or while it is about to show.
        if (state == State.Complete || endPending)
            return;

        gold = goldAward;
        xp = xpAward;
        won = _won;
        this.progress = progress;

        if (won)
        {
            // A win unlocks the next level index.
            LevelsManager.SetStatus(LevelsManager.CurrentLevel + 1, true);
        }
        else
        {

        }

        // Gold and XP are credited and a death is counted on every end, win or loss.
        AchievementsManager.AddGold(goldAward);
        AchievementsManager.AddXP(xpAward);

        DeadController.AddDead();
        MediatorUnityAnalytics.PlayerDied(AchievementsManager.CurrentLvl, DeadController.GetCountDead(), PlayerPrefs.GetInt("CurQuest", -1));

        // Example: with addReplaysAmount 1, a loss before any rewarded video shows the offer at
        // once, without the end delay. After a successful replay, the next loss goes to the end
        // panel.
        if (replaysAmount > 0)
        {
            if (!_won)
            {
                if (!UserProfile.RewardedVideoShowed || !AppUsers.IsRegistered)
                {
                    ChangeState(State.ReplayRequest);

                    return;
                }
            }
        }

        endPending = true;
        StartCoroutine(WaitForEndGame(_won));
    }

    IEnumerator WaitForEndGame(bool won)
    {
        // The end panel and interstitial appear endDelay seconds after OnEnd, 3 by default.
        yield return new WaitForSeconds(endDelay);

        ChangeState(State.Complete);
        endPending = false;

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowInterstitial();
        }
    }

    public void ShareButton_OnClick()
    {
        // The message is chosen from the last stored result.
        SharingUI.Instance.Show("Share with friends", string.Empty, string.Empty, won ? "I won in this game, and you can?" : "I could not win this game , you try!");
    }
}
