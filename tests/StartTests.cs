/*
 * Checks work that runs on the engine's steps or on background threads: the delayed and capped
 * achievement sign-in, language chosen from the culture and then stored, font chosen on enable,
 * the texture list, and the user uploaded to cloud storage and read back. Asynchronous results are
 * waited for with sleeps or polling loops of up to five seconds.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The jobs that run on the engine and outside-service stand-ins.
public class StartTests
{
    public StartTests() { Game.Reset(); }

    [Fact]
    public void AchievementSignInIsDelayedAndCountedUntilTheMaximum()
    {
        const string key = "SGLIB_ANDROID_LOGIN_REQUEST_NUMBER";
        new GameObject("AchievementManager").AddComponent<AchievementManager>();
        PlayerLoop.Step(29);
        Assert.Equal(0, PlayerPrefs.GetInt(key));
        PlayerLoop.Step(2);
        // The sign-in attempt comes between the 30th and 31st step and is counted in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt(key));

        string log = "";
        for (int start = 2; start <= 4; start++)
        {
            Game.Quit();
            log = Game.Logged(() => { new GameObject().AddComponent<AchievementManager>(); PlayerLoop.Step(31); });
        }
        // Starts 2 and 3 raise the count to 3. The fourth start is refused and logs the attempts
        // made. Only the last start's log is kept.
        Assert.Equal(3, PlayerPrefs.GetInt(key));
        Assert.Contains("max login requests exceeded. Requests attempted: 3", log);

        // No achievement has an ID yet, so nothing is reported.
        Assert.Equal("", Game.Logged(() => AchievementManager.Instance.UnlockAchievement(AchievementManager.Achievement.GoldenBoot)));
    }

    [Theory]
    [InlineData("en-GB", "en-GB")]
    [InlineData("en-US", "en-US")]
    public void LanguageIsPickedOnTheFirstRunAndStoredAfter(string culture, string code)
    {
        CultureInfo old = CultureInfo.CurrentCulture, oldUI = CultureInfo.CurrentUICulture;
        try
        {
            // The culture is saved and restored around the test, so later tests see the original.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
            DataManager.SetupLanguage();
            Assert.Equal(code, LocalizationManager.CurrentLanguageCode);
            Assert.Equal(code, PlayerPrefs.GetString("prefLanguage"));

            PlayerPrefs.SetString("prefLanguage", "de-DE");
            DataManager.SetupLanguage();
            // Once a language is stored, it wins over the culture.
            Assert.Equal("de-DE", LocalizationManager.CurrentLanguageCode);
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
            CultureInfo.CurrentUICulture = oldUI;
        }
    }

    [Fact]
    public void FontFollowsTheLanguageOnEnable()
    {
        Font standard = new Font(), cyrillic = new Font(), own = new Font();
        GameObject label = new GameObject("Label");
        // The label is inactive while the font utility is added, so its enable first runs after
        // the language is set.
        label.SetActive(false);
        Text text = label.AddComponent<Text>();
        FontUtility utility = label.AddComponent<FontUtility>();
        utility.standardFont = standard;
        utility.cyrillicFont = cyrillic;

        LocalizationManager.CurrentLanguageCode = "ru";
        label.SetActive(true);
        Assert.Same(cyrillic, text.font);

        LocalizationManager.CurrentLanguageCode = "en-GB";
        utility.SetupFont();
        Assert.Same(standard, text.font);

        text.font = own;
        utility.standardFont = null;
        utility.SetupFont();
        // With no standard font, SetupFont leaves the text's own font in place.
        Assert.Same(own, text.font);
    }

    [Fact]
    public void LoadedTexturesAreListedWithTheirIndex()
    {
        new Texture { name = "pitch" };
        new Texture { name = "" };
        new Texture { name = "badge" };
        // The untitled texture is skipped but still uses index 1. The list ends with \n, followed
        // by the log line's own newline.
        Assert.Equal("0. pitch\n2. badge\n" + Environment.NewLine, Game.Logged(Debugger.ListLoadedTextures));
    }

    [Fact]
    public void UserIsUploadedToTheCloudAndReadBack()
    {
        DataManager dataManager = new GameObject().AddComponent<DataManager>();
        User before = dataManager.CurrentUser = new User { reputation = 3f };

        // Nothing stored yet: the download faults and the user stays.
        dataManager.FireBaseDownLoadFromCloud();
        // The download runs asynchronously and fails quietly, so the test sleeps and checks that
        // the user object is unchanged.
        Thread.Sleep(500);
        Assert.Same(before, dataManager.CurrentUser);

        User saved = new User { reputation = 42f, club = 7 };
        saved.OverrideCoinBalance(120);
        dataManager.FireBaseUploadToCloud(saved.Serialize());
        string stored = Path.Combine(Game.Root, "cloud", "YOUR_STORAGE_BUCKET", "UserBinary.csd");
        for (int i = 0; i < 50 && !File.Exists(stored); i++) Thread.Sleep(100);

        dataManager.FireBaseDownLoadFromCloud();
        // A successful download replaces CurrentUser with a new object, so the loop polls for a
        // change of reference.
        for (int i = 0; i < 50 && dataManager.CurrentUser == before; i++) Thread.Sleep(100);
        Assert.Equal(42f, dataManager.CurrentUser.reputation);
        Assert.Equal(7, dataManager.CurrentUser.club);
        Assert.Equal(120, dataManager.CurrentUser.GetCoinBalance());

        // Over 5 MiB: the download faults and the user stays.
        User loaded = dataManager.CurrentUser;
        // 5,242,881 bytes is 5 × 1024 × 1024 plus one, one byte past the limit.
        File.WriteAllBytes(stored, new byte[5242881]);
        dataManager.FireBaseDownLoadFromCloud();
        Thread.Sleep(500);
        Assert.Same(loaded, dataManager.CurrentUser);
    }
}
