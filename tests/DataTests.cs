/*
 * Drives the game's data layer through whole start, quit and reset cycles, checking first start,
 * save slot rotation, fallback past damaged files, rollback to JSON saves, restart and free record
 * recycling. Files under Game.DataPath and PlayerPrefs carry over from Game.Quit to the next
 * Game.Start, which is how each test relaunches the game. StartWithUser gives the state user
 * creation would leave. Snapshot turns every saved collection into one JSON string, so a save and
 * a later load compare as two equal strings. Files lists a data folder by sorted name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's data, started, saved and loaded as the host runs it.
public class DataTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test begins from Game.Reset rather than
    /// from what an earlier test left on disk or in PlayerPrefs.
    /// </summary>
    public DataTests() { Game.Reset(); }

    // A first start, then a user at club 1 (as User Creation would leave it).
    static DataManager StartWithUser()
    {
        DataManager dm = Game.Start();
        // A first start has no user, since it asks for User Creation. The 40 coins and reputation
        // 5 set here are what the restart test expects backed up and what the rollback test puts
        // back before comparing.
        dm.CurrentUser = new User { club = 1, gameDate = DateManager.GetDate(), reputation = 5, _coins = 40, _coachingLevel = 2 };
        return dm;
    }

    // Loads again in the same session (after a failed slot or a restart) until a scene is asked for.
    static void LoadAgain(Action load)
    {
        SceneManager.RequestedScene = null;
        load();
        // The loop is capped at 600 steps, so a load that never asks for a scene ends the wait and
        // the caller's assertion fails instead of hanging.
        for (int i = 0; i < 600 && SceneManager.RequestedScene == null; i++) PlayerLoop.Step();
    }

    static string Snapshot(DataManager dm)
    {
        // Fixtures are ordered by GameID so the string does not depend on the order the manager
        // keeps them in. Mail and ticker entries are included so a round trip must keep them too.
        return JsonConvert.SerializeObject(new object[] { dm.CurrentUser, dm.Clubs, dm.Players, dm.Staff,
            FixtureManager.GetAllFixtures().OrderBy(f => f.GameID), MailManager.GetMail(false), TickerTapeList.GetEntries() });
    }

    static string[] Files(string folder)
    {
        return Directory.GetFiles(Game.DataPath + folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
    }

    [Fact]
    public void FirstStartCopiesThePackagedDataMakesFixturesAndAsksForUserCreation()
    {
        DataManager dm = Game.Start();
        Assert.Equal("User Creation", SceneManager.RequestedScene);
        Assert.Equal(new[] { "ClubsBinary.csd", "PlayerBinary.csd", "StaffBinary.csd" }, Files(""));
        // Distinct keeps first-seen order, so this also requires a tier 1 club to come before any
        // tier 2 club.
        Assert.Equal(new[] { 1, 2 }, dm.Clubs.Select(c => c.Tier).Distinct());
        foreach (Club club in dm.Clubs)
        {
            Assert.Equal(18, club._players.Count);
            Assert.All(Enum.GetValues(typeof(StaffType)).Cast<StaffType>(), post => Assert.NotNull(club.GetStaffMember(post)));
            Assert.NotEmpty(FixtureManager.GetAllFixturesForClub(club));
        }
        Assert.True(dm.Clubs.Select(c => c.GetClubRating()).Distinct().Count() > 1);
    }

    [Fact]
    public void ContinueLoadsTheLastSlotAndGoesToTheHubOrToUnemployment()
    {
        DataManager dm = StartWithUser();
        Player player = dm.Players.First(p => p.ClubID == 1);
        // A zero wage is saved so the load can be seen to give the player a positive wage again.
        player.Wage = 0;
        dm.SaveGame();
        Game.Quit();
        dm = Game.Start();
        Assert.Equal("Loading", SceneManager.RequestedScene);
        Assert.Equal("Game Hub", LoadingScene.s_sceneToLoad);
        Assert.Equal(Game.DataPath + "/1/", dm.GlobalFilePath);
        Assert.Same(Club.GetClub(1), GameManager.Instance.GetMyClub());
        Assert.True(dm.Players[player.PlayerID].Wage > 0);
        new GameObject("Loading").AddComponent<LoadingScene>();
        PlayerLoop.Step();
        Assert.Equal("Game Hub", SceneManager.RequestedScene);

        // A club of -1 loads as no club: the next start queues Unemployment and GetMyClub returns
        // null.
        dm.CurrentUser.club = -1;
        dm.SaveGame();
        Game.Quit();
        Game.Start();
        Assert.Equal("Unemployment", LoadingScene.s_sceneToLoad);
        Assert.Null(GameManager.Instance.GetMyClub());
    }

    [Fact]
    public void SaveGameRotatesTheSlotsAndLoadsBackTheSameGame()
    {
        DataManager dm = StartWithUser();
        TickerTapeList.Add(new TickerTapeEntry { _staffName = "A.Hall", _message = "Back", _dataID = 3, _date = DateManager.GetDate() });
        MailManager.AddMail(Mail.MailType.Fixtures, "The Board", 14, 0, -1, null, null, null, 1, null, 0, 0, 0, 0);
        // Four saves land in slots 1, 2, 3 and back in 1, so the slots cycle through three. Each
        // save writes its slot to LastSave and 1 under SaveVersion plus that slot.
        foreach (int slot in new[] { 1, 2, 3, 1 })
        {
            dm.SaveGame();
            Assert.Equal(slot, PlayerPrefs.GetInt("LastSave"));
            Assert.Equal(1, PlayerPrefs.GetInt("SaveVersion" + slot));
        }
        Assert.Equal(new[] { "ClubsBinary.csd", "FixturesBinary.csd", "Mail.txt", "PlayerBinary.csd", "RewardsList.txt", "StaffBinary.csd",
            "StaffTransferMarket.txt", "TickerTapeList.txt", "TransferMarket.txt", "UserBinary.csd" }, Files("/1"));
        Assert.Equal(DateManager.GetDate().ToLongDateString(), dm.CurrentUser.lastSaveDate);
        string saved = Snapshot(dm);
        Game.Quit();
        dm = Game.Start();
        Assert.Equal(saved, Snapshot(dm));
        // A fixture added after the load takes a new GameID.
        FixtureManager.AddFixture(new Fixture());
        // The distinct IDs must equal the count, so the ID counter has to continue past every
        // loaded GameID.
        Assert.Equal(FixtureManager.GetAllFixtures().Count, FixtureManager.GetAllFixtures().Select(f => f.GameID).Distinct().Count());
    }

    [Fact]
    public void ADamagedSaveIsSetAsideAndLoadingFallsBack()
    {
        DataManager dm = StartWithUser();
        // Two saves fill slots 1 and 2 and leave LastSave at 2. Emptying a file in slot 2 then
        // makes that slot fail to load.
        dm.SaveGame();
        dm.SaveGame();
        File.WriteAllText(Game.DataPath + "/2/TickerTapeList.txt", "");
        Game.Quit();
        dm = Game.Start();
        Assert.Equal("Loading", SceneManager.RequestedScene);
        Assert.Contains("TickerTapeList.txt", Files("/CorruptData"));
        Assert.Empty(Files("/2"));
        // The previous slot is loaded.
        Assert.Equal(Game.DataPath + "/1/", dm.GlobalFilePath);

        // A truncated user file is set aside too; with no older slot the root folder is loaded.
        File.WriteAllBytes(Game.DataPath + "/1/UserBinary.csd", new byte[] { 1, 2 });
        // LastSave is pointed back at slot 1 so this start reads the damaged user file. With no
        // slot before 1 the root folder is loaded, and it holds no user, hence User Creation.
        PlayerPrefs.SetInt("LastSave", 1);
        Game.Quit();
        Game.Start();
        Assert.Equal("User Creation", SceneManager.RequestedScene);
        Assert.Contains("UserBinary.csd", Files("/CorruptData"));

        // A damaged root folder is set aside too, and the packaged data is copied and loaded again.
        PlayerPrefs.DeleteKey("LastSave");
        File.WriteAllBytes(Game.DataPath + "/ClubsBinary.csd", new byte[] { 1, 2, 3 });
        Game.Quit();
        Game.Start();
        Assert.Equal("User Creation", SceneManager.RequestedScene);
        Assert.Contains("ClubsBinary.csd", Files("/CorruptData"));
    }

    [Fact]
    public void AnOldJsonSaveIsFoundByRollbackAndLoadedWithTheBackedUpCoinsAndReputation()
    {
        DataManager dm = StartWithUser();
        dm.SaveGame();
        // More players than one chunk of SavePlayerList holds.
        for (int i = 0; i < 900; i++) dm.Players.Add(new Player { PlayerID = (short)dm.Players.Count, PlayerName = "B.Hall", ClubID = -5 });
        dm.SaveClassObjectList(dm.CurrentUser, "User", ok => { });
        dm.SaveClassObjectList(dm.Clubs, "Club", ok => { });
        dm.SavePlayerList(ok => { });
        dm.SaveStaffList(ok => { });
        dm.SaveFixtureList(ok => { });
        string saved = Snapshot(dm);
        // Rollback reports a find and marks slot 1 as version 0. The default of 1 in GetInt shows
        // the key was written as 0, not left missing.
        Assert.True(dm.Rollback());
        Assert.Equal(0, PlayerPrefs.GetInt("SaveVersion1", 1));
        // The backed-up figures replace the loaded user's: 7 coins and reputation 9 instead of 40
        // and 5.
        PlayerPrefs.SetInt("BackedUpCoins", 7);
        PlayerPrefs.SetFloat("BackedUpRep", 9);
        Game.Quit();
        dm = Game.Start();
        Assert.Equal("Game Hub", LoadingScene.s_sceneToLoad);
        Assert.Equal(7, dm.CurrentUser.GetCoinBalance());
        Assert.Equal(9f, dm.CurrentUser.reputation);
        dm.CurrentUser.OverrideCoinBalance(40);
        dm.CurrentUser.reputation = 5;
        Assert.Equal(saved, Snapshot(dm));

        // With no backup the saved coins stay; a missing club file is set aside and the root folder is loaded.
        PlayerPrefs.DeleteKey("BackedUpCoins");
        Game.Quit();
        Assert.Equal(40, Game.Start().CurrentUser.GetCoinBalance());
        // Without Club.txt the slot fails to load. Its User.txt is set aside, and the start falls
        // back to the root, which has no user.
        File.Delete(Game.DataPath + "/1/Club.txt");
        Game.Quit();
        Game.Start();
        Assert.Equal("User Creation", SceneManager.RequestedScene);
        Assert.Contains("User.txt", Files("/CorruptData"));
    }

    [Fact]
    public void RestartWipesTheGameKeepsTheBonusBacksUpTheUserAndStartsANewGame()
    {
        DataManager dm = StartWithUser();
        TickerTapeList.Add(new TickerTapeEntry());
        PlayerPrefs.SetInt("BonusReceived", 1);
        PlayerPrefs.SetInt("LastSave", 2);
        // Restart deletes the whole data folder, backs up the user's 40 coins and reputation 5,
        // sets Badge to 2 and empties every in-memory list.
        DataManager.Restart(true);
        Assert.False(Directory.Exists(Game.DataPath));
        Assert.Equal(0, PlayerPrefs.GetInt("LastSave"));
        Assert.Equal(1, PlayerPrefs.GetInt("BonusReceived"));
        Assert.Equal(40, PlayerPrefs.GetInt("BackedUpCoins"));
        Assert.Equal(5f, PlayerPrefs.GetFloat("BackedUpRep"));
        Assert.Equal(2, PlayerPrefs.GetInt("Badge"));
        Assert.Null(dm.CurrentUser);
        Assert.Empty(dm.Clubs);
        Assert.Null(Club.GetClub(1));
        Assert.Empty(FixtureManager.GetAllFixtures());
        Assert.Empty(TickerTapeList.GetEntries());
        LoadAgain(dm.RestartLoadProcess);
        Assert.Equal("User Creation", SceneManager.RequestedScene);
        Assert.Equal(16, dm.Clubs.Count);

        // A second restart in the same session backs up the new game's user.
        dm.CurrentUser = new User { _coins = 70 };
        // The backup is taken from whichever user is current, so 70 replaces the 40 from the first
        // restart.
        DataManager.Restart(true);
        Assert.Equal(70, PlayerPrefs.GetInt("BackedUpCoins"));
    }

    [Fact]
    public void FreeRecordsAreTakenInOrderAndRecycled()
    {
        DataManager dm = Game.Start();
        Assert.Equal(0, dm.GetEmptyPlayer().ClubID);
        List<Staff> retiredStaff = dm.Staff.FindAll(s => s.ClubID == -4);
        string best = dm.Players.Where(p => p.ClubID == -4).OrderByDescending(p => p.Potential).First().PlayerName;
        List<Player> lastSeason = dm.Players.FindAll(p => p.ClubID == -1);
        dm.StaffAndPlayerRecycling();
        // The first -4 staff record takes the name of the best -4 player. All -4 staff then move
        // to 0, and the -1 players move to -2.
        Assert.Equal(best, retiredStaff[0].Name);
        Assert.All(retiredStaff, s => Assert.Equal(0, s.ClubID));
        Assert.All(lastSeason, p => Assert.Equal(-2, p.ClubID));
        List<Player> fresh = dm.Players.FindAll(p => p.ClubID == -5);
        Assert.Equal(30, fresh.Count);
        // Age is found by adding the elapsed span to year 1 and subtracting one. Someone born 17
        // years and 3 months ago lands in year 18, which gives 17.
        Assert.All(fresh, p => Assert.InRange(new DateTime(1, 1, 1).Add(DateManager.GetDate() - p.DateOfBirth).Year - 1, 16, 18));
        Assert.All(Enum.GetValues(typeof(StaffType)).Cast<StaffType>(), post => Assert.Equal(16, dm.GetStaffList(post).Count));

        foreach (Player p in dm.Players.Where(p => p.ClubID == 0 || p.ClubID == -2)) p.ClubID = -5;
        Assert.Equal(-3, dm.GetEmptyPlayer().ClubID);
        // Once no player sits between -1 and -4, GetEmptyPlayer appends a new record whose
        // PlayerID is the old count.
        foreach (Player p in dm.Players.Where(p => p.ClubID < 0 && p.ClubID > -5)) p.ClubID = -5;
        int count = dm.Players.Count;
        Assert.Equal(count, dm.GetEmptyPlayer().PlayerID);
        Assert.Equal(count + 1, dm.Players.Count);
    }
}
