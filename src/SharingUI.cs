/*
 * Drives the sharing popup. Show resets the shared flags, opens the main panel, pauses the app and
 * registers several callback pairs on the Sharing component. Through those callbacks a finished
 * share sets its flag and greys out its button, and a Twitter result also closes the popup. The
 * buttons pass work to Sharing: the Facebook share, and the Twitter token request, PIN and tweet
 * steps, each using the post text given to Show. Escape and Close step back from the Twitter panel
 * to the main one, and from the main panel they hide the whole popup.
 */
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[RequireComponent(typeof(Sharing))]
public class SharingUI : MonoBehaviour
{
    /// <summary>
    /// NONE means the popup is hidden; MAIN and TWITTER each match one inner panel.
    /// </summary>
    public enum SHARING_STATE { NONE, MAIN, TWITTER };

    public RectTransform sharingPanel;

    public RectTransform mainPanel;

    public RectTransform twitterPanel;

    public Text messageText;
    public Text fbText;
    public Text twitterText;

    public InputField twitterPinField;
    public Button loginButton;

    public Button FBButton;

    public Button TwitterButton;

    public Image FBCompleteImage;
    public Image TwitterCompleteImage;

    private Canvas canvas;
    private Sharing sharing;
    private const string PREFAB_NAME = "SharingUI";
    private const string LOGIN_BUTTON_TEXT = "Touch to login";
    private string loginButtonText
    {
        get { return XLocalization.Get(LOGIN_BUTTON_TEXT); }
    }
    private bool FBShared;
    private bool TwitterShared;
    private float tScale;
    private static SharingUI instance;
    private string message;

    public SHARING_STATE STATE = SHARING_STATE.NONE;

    /// <summary>
    /// Reuses a SharingUI already in the scene, or else instantiates the prefab from Resources with
    /// its panel hidden, so the popup stays invisible until Show is called.
    /// </summary>
    public static SharingUI Instance
    {
        get
        {
            if (instance == null)
            {
                SharingUI go = FindObjectOfType<SharingUI>();
                if (go != null)
                    instance = go;
                else
                {
                    go = Resources.Load<SharingUI>(PREFAB_NAME);
                    instance = Instantiate<SharingUI>(go); ;
                    instance.sharingPanel.transform.gameObject.SetActive(false);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Only the panel for the new state stays active, so NONE hides both inner panels. Entering
    /// MAIN redraws both buttons from the current flags.
    /// </summary>
    private void ChangeState(SHARING_STATE STATE)
    {
        this.STATE = STATE;

        mainPanel.transform.gameObject.SetActive(STATE == SHARING_STATE.MAIN);
        twitterPanel.transform.gameObject.SetActive(STATE == SHARING_STATE.TWITTER);

        switch (STATE)
        {
            case SHARING_STATE.NONE:
                {
                    break;
                }
            case SHARING_STATE.MAIN:
                {
                    UpdateFBButton(null);
                    UpdateTwitterButton(false);
                    break;
                }
            case SHARING_STATE.TWITTER:
                {
                    break;
                }
        }
    }

    // Use this for initialization
    void Awake()
    {
        sharing = GetComponent<Sharing>();
        canvas = GetComponent<Canvas>();
    }
    
    void Start()
    {
        UpdateFBButton(null);
        UpdateTwitterButton(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While hidden, Escape is ignored and the login label is not refreshed.
        if (STATE == SHARING_STATE.NONE)
            return;
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
            return;
        }
        // Refreshed every frame so the label picks up a Twitter login that finishes later. An
        // empty user name shows the localized prompt.
        loginButton.GetComponentInChildren<Text>().text = Sharing.TwitterUserName.Length > 0 ? Sharing.TwitterUserName : loginButtonText;
    }

    /// <summary>
    /// Takes a result so it fits the Facebook callback signature, but reads only FBShared: grey
    /// with the complete image once shared, white without it otherwise.
    /// </summary>
    private void UpdateFBButton(IShareResult result)
    {
        if (FBShared)
        {
            FBButton.GetComponent<Image>().color = Color.grey;
            FBCompleteImage.enabled = true;
        }
        else
        {
            FBButton.GetComponent<Image>().color = Color.white;
            FBCompleteImage.enabled = false;
        }
    }

    /// <summary>
    /// Likewise ignores its argument and draws the Twitter button only from TwitterShared.
    /// </summary>
    private void UpdateTwitterButton(bool success)
    {
        if (TwitterShared)
        {
            TwitterButton.GetComponent<Image>().color = Color.grey;
            TwitterCompleteImage.enabled = true;
        }
        else
        {
            TwitterButton.GetComponent<Image>().color = Color.white;
            TwitterCompleteImage.enabled = false;
        }
    }

    public void Show(string message = "",
                     string FBMessage = "",
                     string twitterMessage = "",
                     string postMessage = "",
                    FacebookDelegate<IShareResult> FBDelegate = null,
                    Twitter.PostTweetCallback TwitterCallback = null)
    {
        UIManager.SetToFront(canvas);
        // The flags reset on every Show, so each opening allows one share per network again.
        this.FBShared = false;
        this.TwitterShared = false;
        this.message = postMessage;

        sharingPanel.transform.gameObject.SetActive(true);
        ChangeState(SHARING_STATE.MAIN);
        // Old callbacks are dropped first. The new ones are registered in this order: the caller's
        // delegates, the flag setters, the button refreshers, then a Twitter-only close. The
        // refreshers read the flags, so they need the setters to have run before them.
        sharing.RemoveCallbacks();
        sharing.RegisterCallbacks(FBDelegate, TwitterCallback);
        sharing.RegisterCallbacks(delegate (IShareResult result)
        {
            // A Facebook share counts only when it was not cancelled and its error is null or
            // empty.
            this.FBShared = !result.Cancelled && string.IsNullOrEmpty(result.Error);
        }, delegate (bool success)
        {
            this.TwitterShared = success;
        });
        sharing.RegisterCallbacks(UpdateFBButton, UpdateTwitterButton);
        sharing.RegisterCallbacks(null, delegate (bool success)
        {
            Close();
        });
        messageText.text = XLocalization.Get(message);
        fbText.text = XLocalization.Get(FBMessage);
        twitterText.text = XLocalization.Get(twitterMessage);

        AppInfo.Instance.Pause = true;
    }

    /// <summary>
    /// Does nothing once Twitter has been shared in this showing.
    /// </summary>
    public void ShowTwitterPanel()
    {
        if (!TwitterShared)
            ChangeState(SHARING_STATE.TWITTER);
    }

    /// <summary>
    /// Steps back one level. TWITTER returns to MAIN, MAIN hides the popup and removes its canvas
    /// from UIManager, and NONE only removes the canvas.
    /// </summary>
    public void Close()
    {
        switch (STATE)
        {
            case SHARING_STATE.NONE:
                {
                    UIManager.Remove(canvas);
                    break;
                }
            case SHARING_STATE.MAIN:
                {
                    ChangeState(SHARING_STATE.NONE);
                    UIManager.Remove(canvas);
                    sharingPanel.transform.gameObject.SetActive(false);
                    break;
                }
            case SHARING_STATE.TWITTER:
                {
                    ChangeState(SHARING_STATE.MAIN);
                    break;
                }
        }
    }

    #region FB
    public void FBButton_OnClick()
    {
        // Ignored after a successful Facebook share, so one showing posts to Facebook at most
        // once.
        if (!FBShared)
            sharing.FBShare(message);
    }
    #endregion
    #region Twitter
    /// <summary>
    /// Twitter login runs in three steps: request a token here, send the typed PIN, then post the
    /// message passed to Show.
    /// </summary>
    public void TwitterLoginButton_OnClick()
    {
        sharing.TwitterGetRequestToken();
    }

    public void TwitterPinButton()
    {
        sharing.TwitterGetAccessToken(twitterPinField.text);
    }

    public void TwitterPostButton()
    {
        sharing.TwitterPostTweet(message);
    }    
    #endregion
}
