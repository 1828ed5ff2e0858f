/*
 * Builds panels the way a scene would and checks what they show and do: the background's show
 * count, saving from options with a timed notification, rollback and restart from options,
 * rollback finding a save, the mailbox list and the league table leading to the press conference.
 * Make creates a named GameObject with one component and sets it active or not. Set writes private
 * fields by reflection. MakePanelManager wires up the popups hidden, so a test can assert that one
 * appears.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The panels, built as a scene would build them: objects made here, their fields set by hand.
public class ScreenTests
{
    static T Make<T>(string name, bool active = true) where T : Component, new()
    {
        T c = new GameObject(name).AddComponent<T>();
        c.gameObject.SetActive(active);
        return c;
    }

    static Text NewText() { return Make<Text>("Text"); }

    static void Set(object panel, string field, object value)
    {
        // These flags find private fields declared on the panel's own type. A wrong name makes
        // GetField return null and the SetValue call throw.
        panel.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(panel, value);
    }

    static DataManager StartGame()
    {
        Game.Reset();
        DataManager dm = Game.Start();
        // A first start leaves no user, so an empty one is supplied for the options and save code
        // to read.
        if (dm.CurrentUser == null) dm.CurrentUser = new User();
        return dm;
    }

    // The scene's PanelManager with its popups, hidden until shown.
    static PanelManager MakePanelManager()
    {
        PanelManager pm = Make<PanelManager>("PanelManager");
        pm._notificationPopUp = Make<NotificationPopUp>("Notification", false);
        pm._notificationPopUp.titleText = NewText();
        pm._notificationPopUp.messageText = NewText();
        pm._warningPopUp = Make<WarningPopUp>("Warning", false);
        pm._warningPopUp._titleText = NewText();
        pm._warningPopUp._messageText = NewText();
        pm._simpleQuestionPopUp = Make<SimpleQuestionPopUp>("Question", false);
        pm._simpleQuestionPopUp._titleText = NewText();
        pm._simpleQuestionPopUp._messageText = NewText();
        return pm;
    }

    static OptionsPanel MakeOptions()
    {
        OptionsPanel options = Make<OptionsPanel>("Options", false);
        options.saveButtonText = NewText();
        options.RollbackButton = new GameObject("Rollback");
        return options;
    }

    [Fact]
    public void BackgroundGoesOutWhenEveryShowHasItsHide()
    {
        Game.Reset();
        PanelBackground background = Make<PanelBackground>("Background", false);
        background.Show();
        background.Show();
        background.Hide();
        // Show and Hide are counted: two shows need two hides before the background goes out.
        Assert.True(background.gameObject.activeSelf);
        background.Hide();
        Assert.False(background.gameObject.activeSelf);
    }

    [Fact]
    public void SaveFromOptionsNotifiesSavesThenGoes()
    {
        DataManager dm = StartGame();
        PanelManager pm = MakePanelManager();
        OptionsPanel options = MakeOptions();
        options.BringIn();
        options.OnSaveGame();
        NotificationPopUp note = pm._notificationPopUp;
        Assert.True(note.gameObject.activeSelf);
        Assert.Equal(I2.Loc.ScriptLocalization.SavingGame, note.titleText.text);
        PlayerLoop.Step(29);
        // The save runs between the 30th and 31st step after the press and lands in slot 1.
        Assert.Equal(0, PlayerPrefs.GetInt("LastSave", 0));
        PlayerLoop.Step(2);
        Assert.Equal(1, PlayerPrefs.GetInt("LastSave", 0));
        Assert.Equal(I2.Loc.ScriptLocalization.GameSaved, note.titleText.text);
        PlayerLoop.Step(88);
        Assert.True(note.gameObject.activeSelf);
        PlayerLoop.Step(3);
        // The notification stays up for at least 119 steps after the press and is gone by step
        // 122.
        Assert.False(note.gameObject.activeSelf);
        Assert.NotNull(dm.CurrentUser.lastSaveDate);
        Assert.Equal(dm.CurrentUser.lastSaveDate, options.saveButtonText.text);
    }

    [Fact]
    public void OptionsShowDateRollBackAndRestartTheGame()
    {
        DataManager dm = StartGame();
        dm.CurrentUser.lastSaveDate = "Saturday, June 10, 2017";
        PanelManager pm = MakePanelManager();
        UIManager ui = Make<UIManager>("UI");
        BasePanel hub = Make<BasePanel>("Hub", false);
        OptionsPanel options = MakeOptions();
        hub.BringIn();
        options.BringIn();
        Assert.Equal("Saturday, June 10, 2017", options.saveButtonText.text);
        // The rollback button starts hidden and only shows on a later BringIn, once a rollback has
        // been tried.
        Assert.False(options.RollbackButton.activeSelf);

        options.RollbackGame();
        Assert.Equal("No Data Found", pm._warningPopUp._titleText.text);
        Assert.True(pm._warningPopUp.gameObject.activeSelf);
        // With nothing found, a warning appears and input stays unlocked.
        Assert.False(ui.InputLocked);
        pm._warningPopUp.Dismiss();
        options.BringIn();
        Assert.True(options.RollbackButton.activeSelf);

        // Game.Logged returns what the action writes to the log, so the rating and mail requests
        // are checked by their log lines.
        Assert.Contains("Rating dialog requested", Game.Logged(options.OnRateGame));
        Assert.Contains("OpenURL: mailto:info@studio.example?subject=", Game.Logged(options.OnSendEmail));

        options.RestartGame();
        Assert.False(options.gameObject.activeSelf);
        // Restart closes the options and brings back the hub that was open beneath them before
        // asking the question.
        Assert.True(hub.gameObject.activeSelf);
        Assert.True(pm._simpleQuestionPopUp.gameObject.activeSelf);
        SceneManager.RequestedScene = null;
        pm._simpleQuestionPopUp.OnYes();
        // As in the data tests, the wait is capped at 600 steps and ends when the restarted load
        // asks for a scene.
        for (int i = 0; i < 600 && SceneManager.RequestedScene == null; i++) PlayerLoop.Step();
        Assert.Equal("User Creation", SceneManager.RequestedScene);
        Assert.Null(dm.CurrentUser);
        Assert.NotEmpty(dm.Clubs);
        Assert.False(pm._simpleQuestionPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void RollbackFindingAnOldSaveLocksInput()
    {
        Game.Reset();
        // Only a DataManager is made, with no Game.Start. A User.txt in slot 2 is enough for
        // rollback to find a save.
        new GameObject("DataManager").AddComponent<DataManager>();
        Directory.CreateDirectory(Game.DataPath + "/2");
        File.WriteAllText(Game.DataPath + "/2/User.txt", "{}");
        PanelManager pm = MakePanelManager();
        UIManager ui = Make<UIManager>("UI");
        MakeOptions().RollbackGame();
        // A find points LastSave at that slot, announces it and locks input.
        Assert.True(ui.InputLocked);
        Assert.Equal("Save Data Located!", pm._warningPopUp._titleText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("LastSave", 0));
    }

    [Fact]
    public void MailBoxListsArrivedMailNewestFirst()
    {
        Game.Reset();
        DateManager.SetDate(new DateTime(2017, 8, 1));
        Mail[] mails = new[] { -3, -2, -1, 0, 2 }.Select(days => MailManager.AddMail(Mail.MailType.Fixtures, "Board", 30, days,
            0, "Subject", "Body", null, -1, null, -1, -1, 0, 0)).ToArray();
        MailBox_Panel box = Make<MailBox_Panel>("MailBox", false);
        box._mailList = Make<ScrollList>("List");
        box._mailEntry = Make<EmailEntry>("Entry");
        box.MaxMailDisplay = 3;
        box.BringIn(true);
        // BringIn runs twice to show that a second call does not add entries again.
        box.BringIn(true);
        // The last three by date are -1, 0 and +2; +2 has not arrived yet.
        Assert.Equal(new[] { mails[3], mails[2] }, box._mailList._items.Select(i => i.GetComponent<EmailEntry>()._mail));
        GameObject shown = box._mailList._items[0];
        box.Dismiss();
        Assert.Empty(box._mailList._items);
        // The entry object is destroyed, and a destroyed Unity object tests as false.
        Assert.False(shown);
    }

    [Fact]
    public void LeagueTableShowsMyLeagueThenGoesToPressConference()
    {
        DataManager dm = StartGame();
        Club mine = dm.Clubs[0];
        dm.CurrentUser.club = mine.ClubID;
        GameManager.Create();
        PMLeagueTable_Panel table = Make<PMLeagueTable_Panel>("Table", false);
        LeagueTable_Display display = Make<LeagueTable_Display>("Display");
        display._tableText = NewText();
        CompetitionBadge badge = Make<CompetitionBadge>("Badge");
        PMPressConference_Panel press = Make<PMPressConference_Panel>("Press", false);
        press._opponentName = NewText();
        Text name = NewText();
        // These fields are private, so they are set through Set.
        Set(table, "_leagueName", name);
        Set(table, "_leagueTable", display);
        Set(table, "_badge", badge);
        Set(table, "_pressConference", press);

        table.BringIn(true);
        string id = CompetitionManager.GetLeagueID(mine.Country, mine.Tier);
        Assert.Equal(League.GetLeagueName(mine.Country, mine.Tier), name.text);
        Assert.Equal(id, badge._competitionID);
        var sorted = CompetitionManager.GetLeague(id).GetSortedTable();
        Assert.Equal(sorted.Count, display._rows.Count);
        Assert.Contains(sorted[0]._club.ClubName, display._rows[0]);

        table.OnGoToPressConference();
        // The first league fixture, not a pre-season friendly.
        Fixture next = FixtureManager.GetAllFixtures().First(f => !f._played && f.CompetitionID == id && (f.Team1ID == mine.ClubID || f.Team2ID == mine.ClubID));
        // The opponent is whichever side of that fixture is not the user's club.
        Assert.Equal(next.Team1ID == mine.ClubID ? next.Team2ID : next.Team1ID, press._nextOpponent.ClubID);
        Assert.Equal(press._nextOpponent.ClubName, press._opponentName.text);
        Assert.True(press.gameObject.activeSelf);
        Assert.False(table.gameObject.activeSelf);
    }
}
