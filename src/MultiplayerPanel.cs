/*
 * Shows and hides a single leaderboard panel instantiated from the Resources prefab
 * "MultiplayerPanel", and hosts its share and achievements buttons. ShowLeaderboard creates the
 * panel when none exists, recolours the listed title texts with TitleColor, pauses the app and
 * brings the static canvas to the front. Close undoes the pause, removes the canvas from UIManager
 * and destroys the object. The static canvas is always read from Instance, so it belongs to
 * whichever panel registered first.
 */
using System.Collections.Generic;

using Facebook.Unity;

using Twitter;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// By using this class we can call any static method witch will show our multiplayer window.
/// We can use it like this:
/// MultiplayerPanel.ShowLeaderboard();
/// </summary>
public class MultiplayerPanel : MonoBehaviour {
    public static MultiplayerPanel Instance;
    static Canvas canvas;
    [SerializeField]
    List<Text> _replaceColoredToText = new List<Text>();
    const string PREFAB_NAME = "MultiplayerPanel";



    /// <summary>
    /// Destroy is deferred to the end of the frame, so a duplicate still runs the lines below,
    /// which take the canvas from the surviving instance and bring it to the front.
    /// </summary>
    void Awake() {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        canvas = Instance.GetComponent<Canvas>();
        UIManager.SetToFront(canvas);
    }

    void Update() {
        // Escape, which Unity reports for the Android back button, closes the panel only while its
        // canvas is the top window.
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
            Close();
    }
        #region Panel methods
    /// <summary>
    /// Shows the multiplayer panel
    /// </summary>
        public static void ShowLeaderboard() {

            if (Instance == null) {
                MultiplayerPanel _instance = Resources.Load<MultiplayerPanel>(PREFAB_NAME);

                if (_instance != null) {
                    MultiplayerPanel prefab = Instantiate<MultiplayerPanel>(_instance);
                    Instance = prefab;
                }
                else
                    Debug.LogError("[MultiplayerPanel] Missing prefab");
            }

            foreach (var obj in Instance._replaceColoredToText)
                obj.color = MultiplayerSettings.Instance.TitleColor;

            AppInfo.Instance.Pause = true;            
            UIManager.SetToFront(canvas);
        }
        public static void CloseLeaderBoard(){
            if(Instance !=null){
            Instance.Close();
            UIManager.Remove(canvas);
            }
        }

        public void Sharing()
        {

            // Both texts include the real user's current score; the two callbacks only log.
            SharingUI.Instance.Show(
                XLocalization.Get("Your score") + " " + Multiplayer.Users.ScoreRealUser.ToString(),
                string.Empty,
                string.Empty,
                XLocalization.Get("My score in this game") + " " + Multiplayer.Users.ScoreRealUser.ToString(),
                result => {
                    print("Facebook sharing complete");
                },
                success => {
                    print("Twitter sharing complete");
                });
        }

        public void AchievementsButton()
        {
            if (AchievementsUI.Instance != null)
                AchievementsUI.Instance.ShowProfileWindow();
        }

        /// <summary>
        /// Closes the panel
        /// </summary>
        public void Close(){
            AppInfo.Instance.Pause = false;
            UIManager.Remove(canvas);
            Destroy(gameObject);
        }

        #endregion

    }
