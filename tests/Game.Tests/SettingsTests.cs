/*
 * Checks the settings panel: sound and music sliders that save to PlayerPrefs and apply their
 * values, the mute toggles, the quality dropdown and its auto mode driven by SystemInfo, and the
 * car input switch that picks the in-car HUD panel. BuildSettings builds the panel into fields
 * shared by the tests. For that reason each test sets PlayerPrefs and
 * GTAQualitySettingsParams.SavedQualitySetting before calling it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{

    /// <summary>
    /// These are filled by BuildSettings and read by the tests afterwards.
    /// </summary>
    SoundSettings settings;
    Slider sound, music;
    Dropdown quality;
    AudioSource musicSource;

    // The settings panel as the menu holds it: sliders wired to SoundSettings, the quality
    // dropdown, the quality system and a music player.
    void BuildSettings()
    {
        // The static music list is cleared so that nothing set by an earlier test is reused.
        MMusic.musics = null;
        Engine.Build(() =>
        {
            musicSource = new GameObject("MMusic").AddComponent<AudioSource>();
            musicSource.gameObject.AddComponent<MMusic>();
            settings = new GameObject("Settings").AddComponent<SoundSettings>();
            settings.soundVolume = sound = new GameObject("SoundSlider").AddComponent<Slider>();
            settings.musicVolume = music = new GameObject("MusicSlider").AddComponent<Slider>();
            settings.soundOn = new GameObject("SoundOn"); settings.soundOff = new GameObject("SoundOff");
            settings.musicOn = new GameObject("MusicOn"); settings.musicOff = new GameObject("MusicOff");
            settings.onChangeSoundVolume = new SoundSettings.EventChangeSound();
            settings.onChangeMusicVolume = new SoundSettings.EventChangeSound();
            // The sliders are wired by hand, so setting value in a test runs SoundSettings' update
            // methods.
            sound.onValueChanged.AddListener(v => settings.SoundSlider_OnUpdate());
            music.onValueChanged.AddListener(v => settings.MusicSlider_OnUpdate());
            quality = new GameObject("Quality").AddComponent<Dropdown>();
            quality.gameObject.AddComponent<QualitySettingsDropDownUI>();
            new GameObject("QualitySystem").AddComponent<AutoQualitySettingSystem>();
        });
        // One step lets the components start and read the saved values.
        Engine.Step();
    }

    [Fact]
    public void Settings_VolumesAndQuality_SavedAndApplied()
    {
        PlayerPrefs.SetFloat("AppSoundVolume", 0.5f);
        GTAQualitySettingsParams.SavedQualitySetting = 2;
        BuildSettings();
        Assert.Equal(0.5f, sound.value);
        Assert.Equal(4, quality.options.Count);
        Assert.Equal(2, quality.value);
        // Saved quality 2 selects dropdown entry 2 of 4 while the engine level is 1: the entries
        // run one ahead of the levels, and entry 0 is auto.
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        float heardMusic = -1;
        settings.onChangeMusicVolume.AddListener(v => heardMusic = v);

        // Each change goes through the slider listeners: sound 0 is saved and shows the off icon,
        // and music 0.3 reaches the music source and onChangeMusicVolume.
        sound.value = 0;
        music.value = 0.3f;
        quality.value = 3;
        Assert.Equal(0f, PlayerPrefs.GetFloat("AppSoundVolume"));
        Assert.True(settings.soundOff.activeSelf);
        Assert.Equal(0.3f, musicSource.volume);
        Assert.Equal(0.3f, heardMusic);
        // Dropdown entry 3 gives engine level 2, in line with the one-step offset.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Settings_MuteButtons_AutoQuality_CarInput()
    {
        PlayerPrefs.SetFloat("AppMusicVolume", 0.3f);
        GTAQualitySettingsParams.SavedQualitySetting = 1;
        BuildSettings();
        // Any volume above 0 mutes; a muted one goes back to full.
        settings.Music();
        Assert.Equal(0f, musicSource.volume);
        settings.Music();
        Assert.Equal(1f, PlayerPrefs.GetFloat("AppMusicVolume"));

        // Auto picks the level from the device: little memory gives the lowest, a strong one the highest.
        int memory = SystemInfo.systemMemorySize, cores = SystemInfo.processorCount;
        SystemInfo.systemMemorySize = 1000;
        // Entry 0 is auto, and with 1000 MB of memory it picks level 0.
        quality.value = 0;
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        SystemInfo.systemMemorySize = 4000; SystemInfo.processorCount = 8;
        // A saved setting of 0 is auto as well; with 4000 MB and 8 cores it gives level 2.
        GTAQualitySettingsParams.SavedQualitySetting = 0;
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // The real SystemInfo values are put back so later tests see the device unchanged.
        SystemInfo.systemMemorySize = memory; SystemInfo.processorCount = cores;

        // The car input type is read back at start, saved when switched, and picks the in-car panel (buttons, then wheel).
        PlayerPrefs.SetInt("CarInputType", 1);
        GTACarInputTypesMeneger input = null;
        var panels = new GameObject[] { new GameObject("Buttons"), new GameObject("Wheel") };
        Engine.Build(() =>
        {
            var hud = new GameObject("HUD").AddComponent<GTAUIManager>();
            // Both panels are inCar panels under the HUD, and their order decides which input type
            // shows which panel.
            foreach (var panel in panels) { panel.AddComponent<UIManageblePanel>().panelState = UIPanelState.inCar; panel.transform.SetParent(hud.transform); }
            input = new GameObject("CarInput").AddComponent<GTACarInputTypesMeneger>();
        });
        Engine.Step();
        input.SwitchInputType();
        // Switching from the saved type 1 saves type 2 and shows the Buttons panel; switching
        // again shows Wheel.
        Assert.Equal(2, PlayerPrefs.GetInt("CarInputType"));
        Assert.Equal(UIPanelState.inCar, GTAUIManager.Instance.UIType);
        Assert.True(panels[0].activeSelf && !panels[1].activeSelf);
        input.SwitchInputType();
        Assert.True(panels[1].activeSelf && !panels[0].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
