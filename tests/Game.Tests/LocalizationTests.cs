/*
 * Checks that texts follow the language Languages.Init picks from the device language and the
 * AppInfo default. Translations come from a tab-separated table whose column order matches
 * XLocalization.langIndex: English 0, Russian 1, Spanish 2, Chinese 3, Japanese 4. Localized
 * builds a Text with an XLocalize key, so a test can read the text the component set. Errors
 * gathers error logs so a test can count or require logged misses. Each test sets the device
 * language before Init or StartMenu, since the base class puts English back afterwards.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : SceneTest
{
    /// <summary>
    /// Returns the Text of a new object whose XLocalize holds the given key; the tests read the
    /// Text for the localized value.
    /// </summary>
    static Text Localized(string name, string key)
    {
        var go = new GameObject(name, typeof(Text), typeof(XLocalize));
        go.GetComponent<XLocalize>().Key = key;
        return go.GetComponent<Text>();
    }

    /// <summary>
    /// Gathers only messages logged after the call, so it must be created before the step that
    /// should log.
    /// </summary>
    List<string> Errors()
    {
        var errors = new List<string>();
        Engine.Logged += (type, text) => { if (type == LogType.Error) errors.Add(text); };
        return errors;
    }

    [Fact]
    public void Localization_MenuTexts_InDeviceLanguage()
    {
        // Spanish is a supported device language and is chosen at index 2.
        Application.systemLanguage = SystemLanguage.Spanish;
        RegisterMenu(extra: root => Localized("Title", "not_connection").transform.SetParent(root.transform));
        StartMenu();
        Assert.Equal("Spanish", XLocalization.language);
        Assert.Equal(2, XLocalization.langIndex);
        Assert.Equal("Sin conexión a Internet", Get<Text>("Title").text);
    }

    [Fact]
    public void Languages_Unsupported_FallsBackToEnglish()
    {
        // German has no column, so English at index 0 is chosen.
        Application.systemLanguage = SystemLanguage.German;
        Languages.Init();
        Assert.Equal("English", XLocalization.language);
        Assert.Equal(0, XLocalization.langIndex);
    }

    [Fact]
    public void Localization_Table_ColumnOfTheLanguage_RefreshedOnChange()
    {
        string folder = Path.Combine(Application.persistentDataPath, "Resources");
        Directory.CreateDirectory(Path.Combine(folder, "Localization"));
        // The table mixes cases: a quoted key, a row split by pipes, a second Hello row whose
        // values are all Hi, a row of empty values and a blank line. The asserts expect the first
        // Hello row to win and an empty value to show its key.
        File.WriteAllText(Path.Combine(folder, "Localization", "loc.txt"),
            "Key\tEnglish\tRussian\tSpanish\tChinese\tJapanese\n" +
            "\"Hello\"\tHello\tПривет\tHola\t你好\tこんにちは\n" +
            "Bye|Bye|Пока|Adiós|再见|さようなら\n" +
            "Hello\tHi\tHi\tHi\tHi\tHi\n" +
            "Empty\t\t\t\t\t\n\n");
        List<string> errors = Errors();
        // The AppInfo default, Spanish, is chosen over the Russian device language.
        AppInfo.Instance.DefaultLanguage = AppInfo.LANGUAGE.Spanish;
        Application.systemLanguage = SystemLanguage.Russian;
        Resources.Folder = folder;

        Languages.Init();
        Text hello = null, blank = null;
        Engine.Build(() => { hello = Localized("Hello", "Hello"); blank = Localized("Blank", "Empty"); });
        Assert.Equal("Spanish", XLocalization.language);
        Assert.Equal("Hola", hello.text);
        Assert.Equal("Adiós", XLocalization.Get("Bye"));
        Assert.Equal("Empty", blank.text);
        Assert.Equal("Missing", XLocalization.Get("Missing"));
        // A single error is logged for the whole table and all the lookups.
        Assert.Single(errors);

        // Setting index and language refreshes texts already built: hello now shows the Russian
        // column.
        XLocalization.langIndex = 1;
        XLocalization.language = "Russian";
        Assert.Equal("Привет", hello.text);
    }

    [Fact]
    public void FontsManager_SwapsFontsForTheLanguage()
    {
        // Fonts are paired with language names; Japanese is given none.
        Font english = new Font(), spanish = new Font();
        var map = ScriptableObject.CreateInstance<FontMap>();
        map.langfontpairs = new List<LangFontPair> { new LangFontPair { lang = "English", font = english }, new LangFontPair { lang = "Spanish", font = spanish } };
        Application.systemLanguage = SystemLanguage.Spanish;
        Languages.Init();
        FontsManager fonts = null;
        Text label = null, hidden = null, ignored = null, logo = null;
        Engine.Build(() =>
        {
            fonts = new GameObject("Fonts", typeof(FontsManager)).GetComponent<FontsManager>();
            fonts.fontMap = map;
            label = Label(null, "Label");
            var panel = new GameObject("Panel");
            // A text under an inactive panel still gets the font, while texts in the ignored list
            // or on objects with an ignored name keep a null font.
            panel.SetActive(false);
            hidden = Label(panel, "Hidden");
            ignored = Label(null, "Ignored");
            fonts.ignoredTexts.Add(ignored);
            logo = Label(null, "Logo");
            fonts.ignoredGameObjectsWithNames.Add("Logo(Clone)");
        });
        Engine.Step();
        Assert.Same(spanish, label.font);
        Assert.Same(spanish, hidden.font);
        Assert.Null(ignored.font);
        Assert.Null(logo.font);

        // No font for the language: texts keep theirs, and the miss is logged.
        List<string> errors = Errors();
        XLocalization.langIndex = 4;
        XLocalization.language = "Japanese";
        fonts.ChangeFont();
        Assert.Same(spanish, label.font);
        Assert.NotEmpty(errors);
    }
}
