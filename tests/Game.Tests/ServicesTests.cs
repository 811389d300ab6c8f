// Jobs 28-31 and 34: sharing, leaderboard, ads, analytics and cross-promotion, notifications.
using System;
using System.Collections.Generic;
using System.Linq;
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene5;

public class ServicesTests : GameTest
{
    /// <summary>
    /// Collects every text that Engine logs; the tests look in it for OpenURL, Advertisement,
    /// analytics and LocalNotification lines.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit creates a new instance for each test, so each test's handler starts with an empty log.
    /// </summary>
    public ServicesTests() { Engine.Logged += (type, text) => log.Add(text); }

    [Fact]
    public void Sharing_FacebookAndTwitterRefuse_SoNothingIsGranted()
    {
        // The SharingUI prefab shares objects between fields: the main panel is also the sharing
        // panel, one text serves all three messages, one button serves both Facebook and Twitter,
        // and one image marks both as done.
        Engine.RegisterPrefab("SharingUI", () =>
        {
            var ui = Ui("SharingUI", null, typeof(Canvas), typeof(Sharing), typeof(SharingUI)).GetComponent<SharingUI>();
            ui.sharingPanel = ui.mainPanel = Ui<RectTransform>("Main", ui);
            ui.twitterPanel = Ui<RectTransform>("Twitter", ui);
            ui.messageText = ui.fbText = ui.twitterText = Ui<Text>("Message", ui.mainPanel);
            ui.FBButton = ui.TwitterButton = Ui("FB", ui.mainPanel, typeof(Image), typeof(Button)).GetComponent<Button>();
            ui.FBCompleteImage = ui.TwitterCompleteImage = Ui<Image>("Done", ui.mainPanel);
            // The Login button sits on the Twitter panel and gets a Label text child.
            Ui<Text>("Label", ui.loginButton = Ui<Button>("Login", ui.twitterPanel));
            return ui.gameObject;
        });
        UIManagerInScene();
        SharingUI sharing = SharingUI.Instance;
        // One step lets the UI start before Show is called.
        Engine.Step(1);
        int granted = 0;
        // Both callbacks raise granted, so any result or success reported by either service would
        // make the count nonzero.
        sharing.Show("Share to get this goods!", "", "", "I won", result => granted++, success => granted++);
        sharing.FBButton_OnClick();
        sharing.ShowTwitterPanel();
        sharing.TwitterLoginButton_OnClick();
        sharing.TwitterPostButton();
        Engine.Step(2);
        // Nothing is granted and no OpenURL is logged, so both share attempts are refused.
        Assert.Equal(0, granted);
        Assert.Equal(SharingUI.SHARING_STATE.TWITTER, sharing.STATE); // a posted tweet would close the panel
        Assert.DoesNotContain(log, l => l.StartsWith("OpenURL"));
        for (int i = 0; i < 2; i++) { Input.Press(KeyCode.Escape); Engine.Step(); } // Twitter panel, then the window
        Assert.Equal(SharingUI.SHARING_STATE.NONE, sharing.STATE);
        AppInfo.Instance.Pause = false;
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Leaderboard_ShowsTopThreeAndThePlayerAmongNeighbours()
    {
        // Each leaderboard line carries a Nick and a Score text, which cell reads back.
        Engine.RegisterPrefab("LineLeaderBoard", () => { var line = Ui("Line"); Ui<Text>("Nick", line.transform); Ui<Text>("Score", line.transform); return line; });
        Engine.RegisterPrefab("MultiplayerPanel", () =>
        {
            var panel = Ui("MultiplayerPanel", null, typeof(Canvas), typeof(MultiplayerPanel));
            Ui<MultiplayerLeaderboard>("Board", panel.transform).textTable = Ui("Table", panel.transform);
            return panel;
        });
        PlayerPrefs.SetInt("PlayerXP", 1234);
        AppInfo.Instance.PlayerName = "Neo";
        UIManagerInScene();
        MultiplayerPanel.ShowLeaderboard();
        Engine.Step(1);
        Transform table = MultiplayerPanel.Instance.transform.Find("Table");
        // cell returns the text of the named column in a table row.
        Func<int, string, string> cell = (row, column) => table.GetChild(row).Find(column).GetComponent<Text>().text;
        // currentUsers runs from lowest to highest, with users[99] ranked first, so rank is 100
        // minus the player's position; a position of 60 gives rank 40, and the row below shows 41
        // and users[59].
        int rank = 100 - Users.Instance.GetCurrentPositionRealPlayer();
        List<User> users = Users.Instance.currentUsers;
        // There are nine rows: the top three, then the player's row at index 6 among their
        // neighbours.
        Assert.Equal(9, table.childCount);
        Assert.Contains("1." + users[99].name, cell(0, "Nick"));
        // The < after the name and the > and < around the score show that the texts wrap their
        // values in markup tags.
        Assert.Contains(rank + ".Neo<", cell(6, "Nick"));
        Assert.Contains(">1234<", cell(6, "Score"));
        Assert.Contains((rank + 1) + "." + users[100 - rank - 1].name, cell(7, "Nick"));
        Assert.True(users[99].score > 1234 && users[0].score <= 1234);

        Input.Press(KeyCode.Escape);
        Engine.Step(1);
        // Escape destroys the panel and unpauses the app.
        Assert.True(MultiplayerPanel.Instance == null);
        Assert.False(AppInfo.Instance.Pause);

        // The others come from the day alone, so a score above all of theirs climbs (to 3rd at most); a cleared name is a new player's.
        // With that score and with none, the scores shown still fall from first place to last.
        foreach (int xp in new[] { 0, 50000 })
        {
            PlayerPrefs.SetInt("PlayerXP", xp);
            AppInfo.Instance.PlayerName = "";
            MultiplayerPanel.ShowLeaderboard();
            Engine.Step(1);
            table = MultiplayerPanel.Instance.transform.Find("Table");
            // A cleared name shows as New Player, ranked 3rd with 50000 XP and 98th with 0 XP.
            Assert.Contains(xp > 0 ? ">3.New Player<" : ">98.New Player<", cell(6, "Nick"));
            // Splitting on > and < leaves the number between the tags as the third piece; row 3 is
            // skipped.
            var scores = Enumerable.Range(0, 9).Where(row => row != 3).Select(row => int.Parse(cell(row, "Score").Split('>', '<')[2])).ToList();
            Assert.Equal(scores.OrderByDescending(score => score), scores);
            Input.Press(KeyCode.Escape);
            Engine.Step(1);
        }
    }

    // The ads' scene: AdsManager comes from the menu already started; a rewarded-video offer, the no-ads button, back key.
    GameObject AdsScene(out Button watch, out RectTransform banner)
    {
        // AdsManager is built and stepped once before the rest, standing in for one already
        // started by the menu.
        Engine.Build(() => new GameObject("Analytics").AddComponent<AdsManager>());
        Engine.Step(1);
        Button button = null; UIManager ui = null;
        Engine.Build(() =>
        {
            new GameObject("Player").AddComponent<CharParameters_Kostil>();
            ui = Ui<UIManager>("Canvas");
            ui.mainPanel = Ui<RectTransform>("Main", ui);
            ui.bannerPanel = Ui<RectTransform>("Banner", ui);
            // The Watch button sits under an Offer panel, which AdsScene returns so the tests can
            // see whether it was hidden.
            button = Ui("Watch", Ui<RectTransform>("Offer", ui), typeof(Button), typeof(ShowAdsByBtn)).GetComponent<Button>();
            new GameObject("NoAds").AddComponent<DirtyHackDisableNoAds>();
            new GameObject("Back").AddComponent<StartAppBackPlugin>();
        });
        Engine.Step(1);
        // button and ui are assigned inside the build lambda, so the out values can only be set
        // after it runs.
        watch = button; banner = ui.bannerPanel;
        return button.transform.parent.gameObject;
    }

    [Fact]
    public void Ads_BannerInterstitialAndRewardedVideoGiveGold()
    {
        Button watch; RectTransform banner;
        GameObject offer = AdsScene(out watch, out banner);
        Assert.Contains(log, l => l.StartsWith("Advertisement.Banner.Show"));
        Assert.Equal(new Vector2(0.5f, 0f), banner.pivot); // the strip is made
        AdsManager.Instance.ShowInterstitial();
        Assert.Contains("Advertisement.Show video", log);
        // Clicking Watch plays the rewarded video, pays 1000 gold and hides the offer.
        Click(watch);
        Assert.Equal(1000, AchievementsManager.CurrentGold);
        Assert.False(offer.activeSelf);
        // Escape with no window open makes the back plugin ask to quit, and two steps later
        // Engine.QuitRequested is set.
        Input.Press(KeyCode.Escape);
        Engine.Step(2);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Ads_Offline_NoBannerNoVideoNoReward()
    {
        // The app is offline from the start, and finally restores reachability for the tests that
        // follow.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            Button watch; RectTransform banner;
            GameObject offer = AdsScene(out watch, out banner);
            Click(watch);
            AdsManager.Instance.ShowInterstitial();
            Assert.DoesNotContain(log, l => l.StartsWith("Advertisement.Banner.Show") || l.StartsWith("Advertisement.Show"));
            // The banner's pivot stays at the centre, so no strip was made.
            Assert.Equal(new Vector2(0.5f, 0.5f), banner.pivot);
            Assert.Equal(0, AchievementsManager.CurrentGold);
            Assert.True(offer.activeSelf && GameObject.Find("NoAds") == null);
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    [Fact]
    public void Ads_InterstitialsBoughtOffForAWeek_StayOffNextLaunch()
    {
        Action launch = () =>
        {
            Engine.Build(() => new GameObject("Analytics").AddComponent<AdsManager>());
            Engine.Step(1);
            AdsManager.Instance.ShowInterstitial();
        };
        launch();
        AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Week);
        log.Clear();
        // The saved disable period is all that survives Engine.Reset; the log handler is attached
        // again before the second launch.
        Engine.Reset();
        Engine.Logged += (type, text) => log.Add(text);
        launch();
        Assert.Contains(log, l => l.StartsWith("Advertisement.Banner.Show"));
        // The banner still shows on the second launch but no interstitial does, so the week's
        // disable was kept.
        Assert.DoesNotContain(log, l => l.StartsWith("Advertisement.Show"));
    }

    [Fact]
    public void Analytics_CrossPromoClick_SendsEventAndOpensTheStore()
    {
        CrossPromoItemButton promo = null;
        Engine.Build(() =>
        {
            promo = Ui<CrossPromoItemButton>("Promo");
            promo.icon = Ui<Image>("Icon", promo);
            promo.appName = Ui<Text>("Name", promo);
        });
        Engine.Step(1);
        promo.UpData(null, "https://apps.example/racer", "Racer", "studio", "racer");
        // The click logs a custom analytics event carrying the app name and opens the address
        // given to UpData.
        promo.ClickIcon();
        Assert.Contains("Analytics.CustomEvent: cross_promo_click_icon app=Racer", log);
        Assert.Contains("OpenURL: https://apps.example/racer", log);
    }

    [Fact]
    public void Notifications_OnAndroid_ScheduleThree_ThenWaitForTheDelay()
    {
        RuntimePlatform platform = Application.platform;
        // The platform is set to Android for this test, and finally restores the old value.
        Application.platform = RuntimePlatform.Android;
        try
        {
            // Two launches log only three LocalNotification lines in all, along with the timeout
            // message.
            for (int launch = 0; launch < 2; launch++)
            {
                Engine.Build(() => { var n = new GameObject("Notifications").AddComponent<Notifications>(); n.delay = 3600; n.title = "City"; });
                Engine.Step(1);
            }
            string[] sent = log.Where(l => l.StartsWith("LocalNotification")).ToArray();
            Assert.Equal(3, sent.Length);
            // With a delay of 3600 s, the third notification is due at three times the delay,
            // 03:00:00.
            Assert.StartsWith("LocalNotification 3 in 03:00:00: City - ", sent[2]);
            Assert.Contains("timeout system notification", log);
        }
        finally { Application.platform = platform; }
    }
}
