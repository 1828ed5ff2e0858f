using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 4: fixtures, league tables and mail.
public class CompetitionTests
{
    public CompetitionTests() { Game.Reset(); }

    static List<Fixture> All { get { return FixtureManager.GetAllFixtures(); } }

    // Saves the game with the user at clubID and starts the program again, which loads it.
    static void SaveAndReload(int clubID)
    {
        DataManager.Instance.CurrentUser = new User { club = clubID, gameDate = DateManager.GetDate() };
        DataManager.Instance.SaveGame();
        Game.Quit();
        Game.Start();
    }

    [Fact]
    public void NewGameGetsDoubleRoundRobinsAndFriendliesInDateOrder()
    {
        Game.Start();
        Assert.Equal(Enumerable.Range(0, All.Count), All.Select(f => f.GameID).OrderBy(i => i));
        Assert.Equal(All.Select(f => f._matchDate).OrderBy(d => d), All.Select(f => f._matchDate));
        Assert.Equal(new DateTime(2017, 8, 19), All.First(f => f.CompetitionID != "F")._matchDate);
        Assert.True(CompetitionManager.GetLeagues().Count > 1);
        foreach (League l in CompetitionManager.GetLeagues())
        {
            var pairs = from a in l._clubs from b in l._clubs where a != b select (a.ClubID, b.ClubID);
            Assert.Equal(pairs.OrderBy(p => p), All.Where(f => f.CompetitionID == l._leagueID).Select(f => (f.Team1ID, f.Team2ID)).OrderBy(p => p));
        }
        foreach (Club c in DataManager.Instance.Clubs)
        {
            List<Fixture> own = FixtureManager.GetAllFixturesForClub(c);
            Assert.True(own.Count(f => f.CompetitionID == "F" && f._matchDate.Month == 7) >= 3);
            Assert.Equal(own.Count, own.Select(f => f._matchDate.Date).Distinct().Count());
        }
    }

    [Fact]
    public void LaterSeasonSwapsTiersByTheLoadedTableAndMailsTheUser()
    {
        Game.Start();
        // The club with the higher ID wins every match: each final table runs from the highest ID down.
        foreach (Fixture f in All)
        {
            f._played = true;
            f._homeScore = f.Team1ID > f.Team2ID ? 1 : 0;
            f._awayScore = 1 - f._homeScore;
        }
        List<int> top = CompetitionManager.GetLeague("E1")._clubs.Select(c => c.ClubID).OrderByDescending(i => i).ToList();
        List<int> second = CompetitionManager.GetLeague("E2")._clubs.Select(c => c.ClubID).OrderByDescending(i => i).ToList();
        int myClub = second[0];
        DateManager.SetDate(new DateTime(2018, 6, 1));
        SaveAndReload(myClub);

        FixtureManager.GenerateFixtures(false);
        Assert.Equal(top.Take(4), CompetitionManager.GetEuropeanEntrants(true).Select(c => c.ClubID));
        Assert.Equal(top.Skip(4).Take(2), CompetitionManager.GetEuropeanEntrants(false).Select(c => c.ClubID));
        Assert.Equal(top.Take(top.Count - 3).Concat(second.Take(3)).OrderBy(i => i), CompetitionManager.GetLeague("E1")._clubs.Select(c => c.ClubID).OrderBy(i => i));
        Assert.Equal(2, Club.GetClub(top.Last()).Tier);
        Assert.All(All, f => Assert.False(f._played || f._matchDate.Year < 2018));

        Club club = Club.GetClub(myClub);
        List<Fixture> own = FixtureManager.GetAllFixturesForClub(club);
        List<Mail> mail = MailManager.GetMail(false);
        Assert.Equal(own.Where(f => f.CompetitionID == "F").Take(3).Select(f => f.GameID), new[] { mail[0]._fixtureID, mail[0]._fixtureID2, mail[0]._fixtureID3 });
        Assert.Equal(Mail.MailType.Fixtures, mail[1]._type);
        Assert.Equal(own.First(f => f.CompetitionID == "E1").GameID, mail[1]._fixtureID);
    }

    [Fact]
    public void FixturesComeBackFromTheBinaryFileWithOverdueOnesSettled()
    {
        Game.Start();
        // Saved out of order: loading sorts by date.
        All.Reverse();
        Fixture tie = All.Last();
        tie._awayTeam._rating = tie._homeTeam._rating;
        var before = All.Select(f => new { f.GameID, f.CompetitionID, f.Team1ID, f.Team2ID, f._matchDate }).OrderBy(f => f.GameID).ToList();
        string path = DataManager.Instance.GlobalFilePath + "FixturesBinary.csd";
        FixtureManager.SaveFixtureListBinary(path, null);
        DateManager.SetDate(new DateTime(2017, 7, 9));

        FixtureManager.LoadFixtures(path);
        Assert.Equal(before, All.Select(f => new { f.GameID, f.CompetitionID, f.Team1ID, f.Team2ID, f._matchDate }).OrderBy(f => f.GameID));
        Assert.Equal(All.Select(f => f._matchDate).OrderBy(d => d), All.Select(f => f._matchDate));
        // The friendlies of 1 and 8 July are overdue; 1-0 to the higher rating, the away club on a tie.
        foreach (Fixture f in All)
        {
            bool overdue = f._matchDate < new DateTime(2017, 7, 9);
            bool homeWins = f._homeTeam.GetClubRating() > f._awayTeam.GetClubRating();
            Assert.Equal(overdue ? (true, homeWins ? 1 : 0, homeWins ? 0 : 1) : (false, 0, 0), (f._played, f._homeScore, f._awayScore));
        }
        Assert.Equal((0, 1), (All.First(f => f.GameID == tie.GameID)._homeScore, All.First(f => f.GameID == tie.GameID)._awayScore));
        Assert.Contains(All, f => f._homeScore == 1);
    }

    [Fact]
    public void QueriesFindTheClubsFixtures()
    {
        Game.Start();
        Club club = DataManager.Instance.Clubs[0];
        string league = CompetitionManager.GetLeagueID(club.Country, club.Tier);
        List<Fixture> own = All.Where(f => f.Team1ID == club.ClubID || f.Team2ID == club.ClubID).ToList();
        Assert.Equal(new DateTime(2017, 7, 1), FixtureManager.GetNextFixtureForClub(club)._matchDate);
        Assert.Equal(new DateTime(2017, 8, 19), FixtureManager.GetNextFixtureForClubInCompetition(club, league)._matchDate);
        Assert.Equal(DataManager.Instance.Clubs.Count / 2, FixtureManager.GetFixturesForDate(new DateTime(2017, 8, 19, 18, 0, 0)).Count);
        Assert.Equal(3, FixtureManager.GetFixturesForClubForMonth(club, 7).Count);
        Assert.Equal(own.Count - 2, FixtureManager.GetFixturesForClubFromDate(club, new DateTime(2017, 7, 15, 23, 0, 0)).Count);

        for (int i = 0; i < 5; i++) own[i]._played = true;
        Assert.Equal(new[] { own[4], own[3] }, FixtureManager.GetLastXFixturesForClub(club.ClubID, 2));
        DateManager.SetDate(new DateTime(2017, 7, 3));
        Assert.True(FixtureManager.MatchPlayedInLastXDaysForClub(2, club.ClubID));
        Assert.False(FixtureManager.MatchPlayedInLastXDaysForClub(1, club.ClubID));

        // The season is over by May.
        DateManager.SetDate(new DateTime(2018, 5, 1));
        Assert.False(FixtureManager.AnyRemainingSeasonFixtures());
    }

    [Fact]
    public void ClubsAreRankedByRatingAndTheBestRatedTopClubsGoToEurope()
    {
        Game.Start();
        // A new game picks the entrants before the ratings are worked out; generated again, it has them.
        FixtureManager.GenerateFixtures(true);
        List<Club> clubs = DataManager.Instance.Clubs.OrderBy(c => c._rank).ToList();
        Assert.Equal(Enumerable.Range(1, clubs.Count), clubs.Select(c => c._rank));
        Assert.Equal(clubs.Select(c => c.GetClubRating()).OrderByDescending(r => r), clubs.Select(c => c.GetClubRating()));
        List<Club> top = clubs.Where(c => c.Tier == 1).ToList();
        Assert.Equal(top.Take(4), CompetitionManager.GetEuropeanEntrants(true));
        Assert.Equal(top.Skip(4).Take(2), CompetitionManager.GetEuropeanEntrants(false));
    }

    [Fact]
    public void TableCountsEachResultOnceAndBreaksTiesByGoalDifferenceThenGoals()
    {
        DataManager dm = new GameObject().AddComponent<DataManager>();
        dm.Clubs = Enumerable.Range(1, 7).Select(i => new Club { ClubID = i, Country = "England", Tier = 1 }).ToList();
        // A=1 B=2 C=3 D=4 E=5 G=6 H=7
        int[,] results = { { 1, 2, 1, 0 }, { 3, 4, 5, 4 }, { 6, 7, 3, 0 }, { 7, 2, 1, 0 }, { 5, 4, 3, 3 } };
        for (int i = 0; i < results.GetLength(0); i++)
        {
            FixtureManager.AddFixture(new Fixture { CompetitionID = "E1", Team1ID = results[i, 0], Team2ID = results[i, 1], _homeScore = results[i, 2], _awayScore = results[i, 3], _played = true });
        }
        FixtureManager.AddFixture(new Fixture { CompetitionID = "F", Team1ID = 1, Team2ID = 2, _homeScore = 5, _played = true });
        CompetitionManager.InitialiseLoadedGame(false);
        CompetitionManager.ReportResult(FixtureManager.GetFixture(0));

        List<League.TableEntry> table = CompetitionManager.GetLeague("E1").GetSortedTable();
        Assert.Equal(new[] { 6, 3, 1, 7, 5, 4, 2 }, table.Select(e => e._club.ClubID));
        League.TableEntry a = table[2], d = table[5];
        Assert.Equal((1, 1, 0, 0, 1, 0, 3), (a._played, a._won, a._drawn, a._lost, a._goalsFor, a._goalsAgainst, a._points));
        Assert.Equal((2, 0, 1, 1, 7, 8, 1), (d._played, d._won, d._drawn, d._lost, d._goalsFor, d._goalsAgainst, d._points));
    }

    [Fact]
    public void MailIsDatedNumberedAndKeptWithTheSave()
    {
        Game.Start();
        DateManager.SetDate(new DateTime(2017, 6, 10));
        MailManager.AddMail(Mail.MailType.Friendlies, "The Board", 14, 2, -1, null, null, null, 7, null, 8, 9, 0, 0);
        Mail second = MailManager.AddMail(Mail.MailType.Fixtures, "The Board", 5, 0, 3, null, null, null, 4, null, 0, 0, 0, 0);
        second._read = true;
        SaveAndReload(DataManager.Instance.Clubs[0].ClubID);

        List<Mail> mail = MailManager.GetMail(false);
        Assert.Equal(new[] { 0, 1 }, mail.Select(m => m._mailID));
        Assert.Equal((new DateTime(2017, 6, 12), new DateTime(2017, 6, 26), 7, 8, 9), (mail[0]._appearDate, mail[0]._expiryDate, mail[0]._fixtureID, mail[0]._fixtureID2, mail[0]._fixtureID3));
        Assert.Equal((Mail.MailType.Fixtures, new DateTime(2017, 6, 15), 3, 4), (mail[1]._type, mail[1]._expiryDate, mail[1]._clubID, mail[1]._fixtureID));
        Assert.Equal(new[] { 0 }, MailManager.GetMail(true).Select(m => m._mailID));
        Assert.Equal(2, MailManager.AddMail(Mail.MailType.Fixtures, "The Board", 1, 0, -1, null, null, null, 0, null, 0, 0, 0, 0)._mailID);
    }
}
