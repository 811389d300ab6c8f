/*
 * Drives the level flow through the menu and level scenes that SceneTest builds. Each test sets
 * the LevelsManager asset with Levels, registers scenes and prefabs, and starts a scene. It then
 * steps frames and clicks or presses objects by name, asserting the active scene, the shown panels
 * and the saved progress. Presses and asserts find objects by the names given when prefabs and
 * scenes are built, so those names must stay in step. Wins and losses go through
 * GameMenu.Instance.OnEnd, and the end panel is checked only after EndDelayFrames steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Number of frames stepped after GameMenu.OnEnd before the asserts on the end panel, gold and
    /// saved stars; every end in this class is followed by a step of this many frames.
    /// </summary>
    const int EndDelayFrames = 155;

    // The menu's levels panel with a LevelsUI grid of LevelButton prefabs.
    void RegisterGridMenu()
    {
        // Each LevelButton prefab carries a Label text and three star images named Star1 to Star3,
        // with the test's shared fill, empty and lock sprites, so later asserts can compare
        // sprites by reference.
        Engine.RegisterPrefab("LevelButton", () =>
        {
            var go = new GameObject("LevelButton", typeof(Image), typeof(Button), typeof(LevelButton));
            var b = go.GetComponent<LevelButton>();
            Label(go, "Label");
            b.stars = Enumerable.Range(1, 3).Select(i => Add<Image>(go, "Star" + i)).ToArray();
            b.fill = fill;
            b.empty = empty;
            b.lockImage = lockImage;
            return go;
        });
        // The levels panel gets a LevelsUI whose Grid child receives the buttons; the prefab name
        // loaded here matches the one registered above.
        RegisterMenu(levelsPanel: panel =>
        {
            var ui = panel.AddComponent<LevelsUI>();
            ui.container = Child(panel, "Grid");
            ui.buttonPrefab = Resources.Load<LevelButton>("LevelButton");
        });
    }

    /// <summary>
    /// Taps the named level by sending an empty pointer-up event straight to its LevelButton,
    /// without going through the Button component.
    /// </summary>
    static void Press(string level)
    {
        Get<LevelButton>(level).OnPointerUp(new PointerEventData(null));
    }

    /// <summary>
    /// Gives each star's sprite, or null for a star whose image is disabled, so three nulls mean no
    /// stars are shown, as for the locked level3 below.
    /// </summary>
    static Sprite[] StarSprites(string level)
    {
        return Get<LevelButton>(level).stars.Select(s => s.enabled ? s.sprite : null).ToArray();
    }

    [Fact]
    public void Levels_WinUnlocksNextLevelAndSavesStars()
    {
        // Three levels with stars; level2 is not yet open, so pressing it leaves the menu scene
        // active.
        Levels(3, stars: true);
        RegisterGridMenu();
        RegisterLevels();
        StartMenu();
        Click("Play");
        Engine.Step();
        Press("level2");
        Engine.Step();
        Assert.Equal("Menu", Scene);

        // The loading label is fetched before the step, while the menu is still loaded; one step
        // later it reads 90% and Level1 is already active.
        Press("level1");
        Text loading = Get<Text>("LoadingText");
        Engine.Step();
        Assert.Equal("Loading 90%", loading.text);
        Assert.Equal("Level1", Scene);

        Engine.Step();
        // A win with 50 gold and 2 as the last argument; that 2 is what later shows as two filled
        // stars of three on level1's button.
        GameMenu.Instance.OnEnd(true, 50, 0, 2);
        GameMenu.Instance.OnEnd(true, 50, 0, 2);   // a second end during the delay is ignored
        Engine.Step(EndDelayFrames);
        // Only one of the two ends counted: gold is 50, not 100, and the death counter is 1.
        Assert.Equal(50, AchievementsManager.CurrentGold);
        Assert.Equal(1, DeadController.GetCountDead());
        Assert.True(Shown("EndPanel"));
        Assert.Equal("You won!", Get<Text>("Result").text);
        Assert.Equal("50", Get<Text>("Gold").text);
        Assert.False(Shown("XPRow"));
        // Next is shown because level1 is not the last level.
        Assert.True(Shown("Next"));

        // Escape leaves for the menu, and Play opens the grid again so the buttons are rebuilt
        // from what was saved.
        Escape();
        Assert.Equal("Menu", Scene);
        Engine.Step();
        Click("Play");
        Engine.Step();
        // level1 kept two stars, level2 is open with none, and level3 is locked: its stars are
        // disabled and its image shows the lock sprite.
        Assert.Equal(new[] { fill, fill, empty }, StarSprites("level1"));
        Assert.Equal(new[] { empty, empty, empty }, StarSprites("level2"));
        Assert.Equal(new Sprite[3], StarSprites("level3"));
        Assert.Same(lockImage, Get<Image>("level3").sprite);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EndOfLevel_NextLevelUntilTheLast()
    {
        // oneScene makes every level id load the Level1 scene, so the scene name stays Level1
        // while CurrentLevel moves on; without it StartLevel(1) lands on Level2, as in the restart
        // test.
        Levels(3, stars: true, oneScene: true);
        RegisterLevels();
        StartLevel(1);
        Assert.Equal("Level1", Scene);

        GameMenu.Instance.OnEnd(true, 0, 0, 5);
        Engine.Step(EndDelayFrames);
        // Winning id 1 with 5 as the last argument leaves 3 saved as its progress and unlocks id
        // 2.
        Assert.Equal(3, LevelsManager.GetProgress(1));
        Assert.True(LevelsManager.GetStatus(2));
        Click("Next");
        // Next needs two steps for the reload before the id is checked.
        Engine.Step(2);
        Assert.Equal("Level1", Scene);
        Assert.Equal(2, LevelsManager.CurrentLevel);

        // Id 2 is the last of three levels (ids 0 to 2), so the end panel hides Next and a direct
        // OnNextLevel leaves CurrentLevel at 2.
        GameMenu.Instance.OnEnd(true);
        Engine.Step(EndDelayFrames);
        Assert.True(Shown("EndPanel"));
        Assert.False(Shown("Next"));
        GameMenu.Instance.OnNextLevel();
        Engine.Step();
        Assert.Equal(2, LevelsManager.CurrentLevel);
    }

    [Fact]
    public void LevelsInfo_OneBasedLevels()
    {
        // Level prefab for LevelsInfo's grid, built like the LevelButton one, with three stars and
        // the shared sprites.
        Engine.RegisterPrefab("Level", () =>
        {
            var go = new GameObject("Level", typeof(Image), typeof(Button), typeof(Level));
            Label(go, "Label");
            var level = go.GetComponent<Level>();
            level.stars = Enumerable.Range(1, 3).Select(i => Add<Image>(go, "Star" + i)).ToArray();
            level.fill = fill;
            level.empty = empty;
            level.lockImage = lockImage;
            return go;
        });
        RegisterLevels();
        Levels(3);
        RegisterMenu(extra: root =>
        {
            var info = Add<LevelsInfo>(root, "Levels");
            info.levelsCount = 9;
            info.useStars = true;
            info.buttonPrefab = Resources.Load<Level>("Level");
            info.container = Child(info.gameObject, "Grid");
        });
        // Level 1 won with two stars, saved zero-numbered as the end of a level saves them.
        LevelsInfo.SetStatus(1, true);
        LevelsInfo.SetProgress(0, 2);
        StartMenu();

        // Four scenes in the build: the count is lowered to the three level scenes.
        Assert.Equal(3, LevelsInfo.LevelsCount);
        // Status 1 set to true leaves both level1 and level2 open, while level3 shows the lock
        // sprite.
        Assert.True(Get<Level>("level1").unlocked);
        Assert.True(Get<Level>("level2").unlocked);
        Assert.Same(lockImage, Get<Image>("level3").sprite);
        Assert.Equal(new[] { fill, fill, empty }, Get<Level>("level1").stars.Select(s => s.sprite));

        // The first button loads the first level.
        Click("level1");
        Engine.Step();
        Assert.Equal("Level1", Scene);

        // LoadLevel takes one-based numbers: 2 loads Level2 and GetCurrentLevel reports 2, while 0
        // loads the Menu scene at build index 0.
        LevelsInfo.LoadLevel(2);
        Engine.Step();
        Assert.Equal("Level2", Scene);
        Assert.Equal(2, LevelsInfo.GetCurrentLevel());
        LevelsInfo.LoadLevel(0);
        Engine.Step();
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void InLevelMenu_Pause_StopsTimeAndResumes()
    {
        Levels(3);
        RegisterLevels();
        StartLevel(0);
        Text hud = Get<Text>("HudText");

        // Pausing sets timeScale to 0 and the HUD text's alpha to 0; resuming brings back
        // timeScale 1 and the red color the scene was built with.
        Click("Pause");
        Engine.Step();
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("GamePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, hud.color.a);

        Click("Resume");
        Engine.Step();
        Assert.True(Shown("GamePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Color.red, hud.color);

        // Escape moves between the pause and game panels just as the buttons do.
        Escape();
        Assert.True(Shown("PausePanel"));
        Escape();
        Assert.True(Shown("GamePanel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InLevelMenu_Loss_ReplayOfferedOnce()
    {
        Levels(3);
        // One added replay: the first loss offers it, and the second goes to the end panel after
        // the delay.
        RegisterLevels(addReplays: 1);
        StartLevel(0);
        bool replayed = false;
        // The handler only records that the replay was granted.
        GameMenu.Instance.OnReplaySuccess += () => replayed = true;

        GameMenu.Instance.OnEnd(false);
        Assert.True(Shown("ReplayRequest"));
        Assert.True(Shown("WatchVideo"));
        Assert.Equal(1, DeadController.GetCountDead());

        // The Facebook replay click leaves the request open; watching the video grants the replay
        // and shows ReplayDone.
        Click("FacebookReplay");
        Assert.True(Shown("ReplayRequest"));
        Click("WatchVideo");
        Assert.True(replayed);
        Assert.True(Shown("ReplayDone"));

        Click("Continue");
        GameMenu.Instance.OnEnd(false);
        Assert.False(Shown("ReplayRequest"));
        Engine.Step(EndDelayFrames);
        Assert.True(Shown("EndPanel"));
        Assert.Equal("You lose!", Get<Text>("Result").text);
        Assert.False(Shown("Next"));
        Assert.Equal(2, DeadController.GetCountDead());

        // Once the end panel shows, a later end is ignored.
        GameMenu.Instance.OnEnd(true);
        Assert.Equal(2, DeadController.GetCountDead());
        // The ignored win saved nothing, so id 1 stays locked.
        Assert.False(LevelsManager.GetStatus(1));
    }

    [Fact]
    public void InLevelMenu_Restart_And_BackToMenu()
    {
        // The menu is registered because Escape from the end panel loads it.
        Levels(3);
        RegisterMenu();
        RegisterLevels(addReplays: 1);
        StartLevel(1);
        GameMenu first = GameMenu.Instance;

        Click("Pause");
        // Restart reloads the current scene, Level2 for id 1, with a new GameMenu; the reload
        // needs two steps.
        Click("Restart");
        Engine.Step(2);
        Assert.Equal("Level2", Scene);
        Assert.NotSame(first, GameMenu.Instance);
        Assert.True(Shown("GamePanel"));

        // Escape declines the replay offer at once, then leaves the end panel for the menu.
        GameMenu.Instance.OnEnd(false);
        Escape();
        Assert.True(Shown("EndPanel"));
        Escape();
        Assert.Equal("Menu", Scene);
        Engine.Step();
        Assert.True(Shown("MainPanel"));
        // The ads helper came along from the level: the menu makes room for its banner.
        Assert.Equal(new Vector2(0.5f, 1f), Get<RectTransform>("Content").pivot);
        Assert.Empty(Engine.Exceptions);
    }
}
