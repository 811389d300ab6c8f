// Jobs 32, 33, 35-37: comics and cutscenes, energy, music, screenshot, the older 2D interface.
using System;
using System.Collections.Generic;
using CinemaDirector;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene5;

public class MediaTests : GameTest
{
    /// <summary>
    /// Gathers every logged message, of any type, from construction on; the screenshot test
    /// searches it for capture messages.
    /// </summary>
    readonly List<string> log = new List<string>();

    public MediaTests() { Engine.Logged += (type, text) => log.Add(text); }

    /// <summary>
    /// A sprite with no texture, the given size and a centered pivot; at Unity's default 100 pixels
    /// per unit, 100 pixels make one world unit.
    /// </summary>
    static Sprite SpriteOf(float w, float h) { return Sprite.Create(null, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f)); }

    [Fact]
    public void Comix_ShownOncePausedTapByTap_ThenGameResumes()
    {
        Sprite[] pictures = { SpriteOf(10, 10), SpriteOf(10, 10) };
        // Builds a hidden comic owned by a ComixShower, steps two frames and returns it; Unity's
        // == null is true once the object is destroyed, which is how the test sees that the comic
        // ended or was never kept.
        Func<ComixScript> launch = () =>
        {
            ComixScript comix = null;
            Engine.Build(() =>
            {
                comix = Ui<ComixScript>("Comix");
                comix.comixImage = Ui<Image>("Picture", comix);
                comix.comixText = Ui<Text>("Caption", comix);
                comix.comixSprites = pictures;
                comix.comixTexts = new[] { "Once upon a time", "The end" };
                comix.gameObject.SetActive(false);
                new GameObject("Shower").AddComponent<ComixShower>().comix = comix.gameObject;
            });
            Engine.Step(2);
            return comix;
        };
        Engine.Build(() => new GameObject("MMusic").AddComponent<AudioSource>());
        ComixScript shown = launch();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Once upon a time", shown.comixText.text);
        // Each tap, two frames apart, moves to the next picture; the tap after the last one
        // destroys the comic and sets timeScale back to 1.
        Input.Press(KeyCode.Mouse0);
        Engine.Step(2);
        Assert.Same(pictures[1], shown.comixImage.sprite);
        Input.Press(KeyCode.Mouse0);
        Engine.Step(2);
        Assert.True(shown == null);
        Assert.Equal(1f, Time.timeScale);

        // A second launch returns a destroyed comic and leaves time running, so the comic is shown
        // only once.
        Assert.True(launch() == null);
        Assert.Equal(1f, Time.timeScale);
    }

    // A camera shot as Cinema Director's own are: it notes when it starts and ends.
    public class LoggedShot : CinemaGlobalAction
    {
        public static readonly List<string> Log = new List<string>();
        public override void Trigger() { Log.Add(name + " on"); }
        public override void End() { Log.Add(name + " off"); }
    }

    [Fact]
    public void Cutscene_QuestEnding_PlaysItsShotsAfterTheQuestIsGone()
    {
        LoggedShot.Log.Clear();
        BaseQuest quest = null; CutsceneController controller = null;
        Engine.Build(() =>
        {
            controller = new GameObject("Cutscenes").AddComponent<CutsceneController>();
            quest = new GameObject("Quest").AddComponent<BaseQuest>();
            quest.endingCutscene = Child("Ending", quest, typeof(Cutscene)).GetComponent<Cutscene>();
            quest.endingCutscene.Duration = 2;
            Transform track = Child("Shots", quest.endingCutscene, typeof(ShotTrack));
            for (int i = 0; i < 2; i++)
            {
                var shot = Child(i == 0 ? "wide" : "close", track, typeof(LoggedShot)).GetComponent<LoggedShot>();
                shot.Firetime = i; shot.Duration = 1;
            }
        });
        // One frame after building, the quest completes; a frame later the quest object is gone
        // while the controller holds the ending cutscene.
        Engine.Step(1);
        quest.Completed(true);
        Engine.Step(1);
        Assert.True(quest == null);
        Cutscene playing = controller.GetComponentInChildren<Cutscene>();
        // Gives the last logged event of each shot, for example "wide on, close off" while only
        // the first shot runs.
        Func<string> shots = () => LoggedShot.Log.FindLast(e => e.StartsWith("wide")) + ", " + LoggedShot.Log.FindLast(e => e.StartsWith("close"));
        // One-second shots fire at 0 and 1 in a two-second cutscene: at 25 frames the wide shot is
        // on, at 75 the close one, and at 125 both are off and playback has stopped.
        Engine.Step(25);
        Assert.Equal("wide on, close off", shots());
        Engine.Step(50);
        Assert.Equal("wide off, close on", shots());
        Engine.Step(50);
        Assert.Equal("wide off, close off", shots());
        Assert.False(playing.IsPlaying);
    }

    /// <summary>
    /// Saves an energy value and a last launch that many minutes back, builds an Energy with its
    /// label, and returns the label's text after one frame.
    /// </summary>
    static string EnergyAfter(int saved, double minutesAway)
    {
        PlayerPrefs.SetInt("energy", saved);
        PlayerPrefs.SetString("lastTimeLaunch", DateTime.Now.AddMinutes(-minutesAway).Ticks.ToString());
        Text label = null;
        Engine.Build(() => { label = new GameObject("Energy").AddComponent<Text>(); label.gameObject.AddComponent<Energy>().label = label; });
        Engine.Step(1);
        return label.text;
    }

    [Fact]
    public void Energy_RefillsOnePointPerPeriodSinceLastLaunch()
    {
        // 5 saved and 75 minutes away show 7 of 30, two points added, which fits one point per 30
        // minutes; the 15 minutes left over are saved in timeStock as ticks.
        Assert.Equal("7 / 30", EnergyAfter(5, 75));
        Assert.Equal(7, PlayerPrefs.GetInt("energy"));
        Assert.Equal(15, new TimeSpan(long.Parse(PlayerPrefs.GetString("timeStock"))).TotalMinutes, 0); // kept for the next point
    }

    [Fact]
    public void Energy_RefillStopsAtMax() { Assert.Equal("30 / 30", EnergyAfter(29, 180)); }

    [Fact]
    public void Music_CrossFade_SwitchesClipAndComesBackToTheSharedVolume()
    {
        // The static musics is cleared first so a value from an earlier test is not carried in.
        MMusic.musics = null;
        AudioClip menu = new AudioClip(), city = new AudioClip();
        MMusic music = null;
        Engine.Build(() => music = new GameObject("Music", typeof(AudioSource)).AddComponent<MMusic>()
            .Set("playlist", new List<SerializedKeyValuePair> { new SerializedKeyValuePair("menu", menu), new SerializedKeyValuePair("city", city) }));
        AudioSource source = music.GetComponent<AudioSource>();
        // The static volume is the level a fade returns to; it is set back to 1 at the end because
        // it outlasts the test.
        MMusic.volume = 0.6f;
        Engine.Step(1);
        music.Play("menu");
        music.CrossFade("city");
        // Ten frames in, the old clip still plays below 0.6; seventy frames in, the city clip
        // plays at 0.6.
        Engine.Step(10);
        Assert.True(source.clip == menu && source.volume < 0.6f);
        Engine.Step(60);
        Assert.Same(city, source.clip);
        Assert.Equal(0.6f, source.volume);
        // A fade started while another one comes back up takes over.
        music.CrossFade("menu");
        Engine.Step(40);
        music.CrossFade("city");
        Engine.Step(120);
        Assert.Same(city, source.clip);
        Assert.Equal(0.6f, source.volume);
        MMusic.volume = 1f;
    }

    [Fact]
    public void Screenshot_BackslashSavesNumberedFiles()
    {
        Engine.Build(() => new GameObject("Screenshot").AddComponent<TakeScreenshot>());
        Engine.Step(1);
        // Each Backslash press, one frame apart, logs a capture with the next number, starting at
        // 0.
        for (int i = 0; i < 2; i++) { Input.Press(KeyCode.Backslash); Engine.Step(1); }
        Assert.Contains("CaptureScreenshot: Screenshot_0.png", log);
        Assert.Contains("CaptureScreenshot: Screenshot_1.png", log);
    }

    [Fact]
    public void Legacy2D_BackgroundCoversTheView_AndWidgetsPinToCorners()
    {
        SpriteRenderer background = null, widget = null;
        Text balance = null;
        Engine.Build(() =>
        {
            balance = Ui<Text>("Balance");
            balance.gameObject.AddComponent<Balance>();
            var cam = new GameObject("Camera").AddComponent<Camera>();
            cam.tag = "MainCamera";
            cam.orthographic = true;
            new GameObject("Application").AddComponent<MApplication>();
            background = new GameObject("Back", typeof(MSprite), typeof(BackScript)).AddComponent<SpriteRenderer>();
            background.sprite = SpriteOf(400, 200);
            widget = new GameObject("Pause", typeof(MUIComponent)).AddComponent<SpriteRenderer>();
            widget.sprite = SpriteOf(100, 100);
            widget.GetComponent<MUIComponent>().aligment = MUIComponent.AligmentType.TOP_LEFT;
        });
        Engine.Step(1);
        // The camera's visible world rectangle; the asserts place both sprites against it.
        Rect view = MApplication.instance.worldViewArea;
        Assert.Equal(5f, background.transform.localScale.x, 3); // 2 units high in a 10-unit view
        Assert.Equal(view.x + view.width / 2, background.transform.position.x, 3);
        // TOP_LEFT pins the one-unit widget with its center half a unit in from the left and top
        // edges.
        Assert.Equal(view.x + 0.5f, widget.transform.position.x, 3);
        Assert.Equal(view.yMax - 0.5f, widget.transform.position.y, 3);
        // A first launch, with no saved balance, starts from 1000.
        Assert.Equal("1000", balance.text);
        Assert.Equal(1000, PlayerPrefs.GetInt("balance"));
        Assert.Empty(Engine.Exceptions); // BackScript sets the alpha of the renderer's default material
    }
}
