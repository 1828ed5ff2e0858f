/*
 * Drives whole games through the managers to check fixture generation, next-season promotion and
 * European places, the binary fixture file, fixture queries, rating ranks, league tables and mail.
 * The constructor calls Game.Reset before each test, and most tests then build a new game with
 * Game.Start. SaveAndReload saves, quits and starts again, so whatever is asserted after it is
 * what came back from the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CompetitionTests
{
    public CompetitionTests() { Game.Reset(); }

    static List<Fixture> All { get { return FixtureManager.GetAllFixtures(); } }
    static IEnumerable<int> Ids(IEnumerable<Club> clubs) { return clubs.Select(c => c.ClubID); }
    /// <summary>
    /// The fields a stored fixture must keep, as a value tuple so that two row lists compare
    /// element by element.
    /// </summary>
    static object Row(Fixture f) { return (f.GameID, f.CompetitionID, f.Team1ID, f.Team2ID, f._matchDate); }

    // Saves with the user at clubID; the program starts again and loads it.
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
        // GameIDs must be exactly 0 to Count-1, each once, whatever the list order; the next line
        // then demands the list itself in date order.
        Assert.Equal(Enumerable.Range(0, All.Count), All.Select(f => f.GameID).OrderBy(i => i));
        Assert.Equal(All.Select(f => f._matchDate).OrderBy(d => d), All.Select(f => f._matchDate));
        foreach (League l in CompetitionManager.GetLeagues())
        {
            // Every ordered pair of distinct clubs is one fixture with the first at home, so n
            // clubs give n(n-1) league games, e.g. 4 clubs give 12.
            var pairs = from a in l._clubs from b in l._clubs where a != b select (a.ClubID, b.ClubID);
            Assert.Equal(pairs.OrderBy(p => p), All.Where(f => f.CompetitionID == l._leagueID).Select(f => (f.Team1ID, f.Team2ID)).OrderBy(p => p));
        }
        foreach (Club c in DataManager.Instance.Clubs)
        {
            List<Fixture> own = FixtureManager.GetAllFixturesForClub(c);
            // Each club needs at least three July friendlies (competition "F") and never two
            // fixtures on one calendar day.
            Assert.True(own.Count(f => f.CompetitionID == "F" && f._matchDate.Month == 7) >= 3);
            Assert.Equal(own.Count, own.Select(f => f._matchDate.Date).Distinct().Count());
        }
    }

    [Fact]
    public void LaterSeasonSwapsTiersByTheLoadedTableAndMailsTheUser()
    {
        Game.Start();
        // The higher ID wins every match: each final table runs from the highest ID down.
        All.ForEach(f => { f._played = true; f._homeScore = f.Team1ID > f.Team2ID ? 1 : 0; f._awayScore = 1 - f._homeScore; });
        List<int> top = Ids(CompetitionManager.GetLeague("E1")._clubs).OrderByDescending(i => i).ToList();
        List<int> second = Ids(CompetitionManager.GetLeague("E2")._clubs).OrderByDescending(i => i).ToList();
        DateManager.SetDate(new DateTime(2018, 6, 1));
        SaveAndReload(second[0]);

        // The new season is built from the loaded results: the top four of E1 go in with the true
        // flag, the next two with false, and the three lowest IDs of E1 swap with the three
        // highest of E2.
        FixtureManager.GenerateFixtures(false);
        Assert.Equal(top.Take(4), Ids(CompetitionManager.GetEuropeanEntrants(true)));
        Assert.Equal(top.Skip(4).Take(2), Ids(CompetitionManager.GetEuropeanEntrants(false)));
        Assert.Equal(top.Take(top.Count - 3).Concat(second.Take(3)).OrderBy(i => i), Ids(CompetitionManager.GetLeague("E1")._clubs).OrderBy(i => i));
        Assert.All(All, f => Assert.False(f._played || f._matchDate.Year < 2018));

        List<Fixture> own = FixtureManager.GetAllFixturesForClub(Club.GetClub(second[0]));
        List<Mail> mail = MailManager.GetMail(false);
        // The user's club was promoted, so its first mail lists its first three new friendlies and
        // the next is a Fixtures mail for its first E1 game.
        Assert.Equal(own.Where(f => f.CompetitionID == "F").Take(3).Select(f => f.GameID), new[] { mail[0]._fixtureID, mail[0]._fixtureID2, mail[0]._fixtureID3 });
        Assert.Equal((Mail.MailType.Fixtures, own.First(f => f.CompetitionID == "E1").GameID), (mail[1]._type, mail[1]._fixtureID));
    }

    [Fact]
    public void FixturesComeBackFromTheBinaryFileWithOverdueOnesSettled()
    {
        Game.Start();
        // Saved out of date order, the first match between equal ratings.
        All.Reverse();
        All.Last()._awayTeam._rating = All.Last()._homeTeam._rating;
        var before = All.OrderBy(f => f.GameID).Select(Row).ToList();
        string path = Game.DataPath + "/FixturesBinary.csd";
        FixtureManager.SaveFixtureListBinary(path, null);
        DateTime now = new DateTime(2017, 7, 9);
        DateManager.SetDate(now);

        FixtureManager.LoadFixtures(path);
        Assert.Equal(before, All.OrderBy(f => f.GameID).Select(Row));
        Assert.Equal(All.Select(f => f._matchDate).OrderBy(d => d), All.Select(f => f._matchDate));
        // 1 and 8 July are overdue: 1-0 to the higher rating, to the away club on a tie.
        foreach (Fixture f in All)
        {
            int home = f._homeTeam.GetClubRating() > f._awayTeam.GetClubRating() ? 1 : 0;
            Assert.Equal(f._matchDate < now ? (true, home, 1 - home) : (false, 0, 0), (f._played, f._homeScore, f._awayScore));
        }
        // Without this the loop would also pass if every overdue match had gone to the away side.
        Assert.Contains(All, f => f._homeScore == 1);
    }

    [Fact]
    public void QueriesFindTheClubsFixtures()
    {
        Game.Start();
        Club club = DataManager.Instance.Clubs[0];
        List<Fixture> own = FixtureManager.GetAllFixturesForClub(club.ClubID);
        Assert.Equal(new DateTime(2017, 7, 1), FixtureManager.GetNextFixtureForClub(club)._matchDate);
        Assert.Equal(new DateTime(2017, 8, 19), FixtureManager.GetNextFixtureForClubInCompetition(club, "E1")._matchDate);
        // Every club plays once in that league round, two clubs a fixture, and a query carrying
        // 18:00 still finds them.
        Assert.Equal(DataManager.Instance.Clubs.Count / 2, FixtureManager.GetFixturesForDate(new DateTime(2017, 8, 19, 18, 0, 0)).Count);
        Assert.Equal(3, FixtureManager.GetFixturesForClubForMonth(club, 7).Count);
        Assert.Equal(own.Count - 2, FixtureManager.GetFixturesForClubFromDate(club, new DateTime(2017, 7, 15, 23, 0, 0)).Count);

        own.Take(5).ToList().ForEach(f => f._played = true);
        Assert.Equal(new[] { own[4], own[3] }, FixtureManager.GetLastXFixturesForClub(club.ClubID, 2));
        DateManager.SetDate(new DateTime(2017, 7, 3));
        // On 3 July the 1 July match is two days back: inside a 2-day window, outside a 1-day one.
        Assert.True(FixtureManager.MatchPlayedInLastXDaysForClub(2, club.ClubID));
        Assert.False(FixtureManager.MatchPlayedInLastXDaysForClub(1, club.ClubID));

        DateManager.SetDate(new DateTime(2018, 5, 1));
        Assert.False(FixtureManager.AnyRemainingSeasonFixtures());
    }

    [Fact]
    public void ClubsAreRankedByRatingAndTheBestRatedTopClubsGoToEurope()
    {
        Game.Start();
        List<Club> clubs = DataManager.Instance.Clubs.OrderByDescending(c => c.GetClubRating()).ToList();
        // Ranks run 1 to n in descending rating order, so this check needs ratings without ties.
        Assert.Equal(Enumerable.Range(1, clubs.Count), clubs.Select(c => c._rank));
        List<Club> top = clubs.Where(c => c.Tier == 1).ToList();
        Assert.Equal(top.Take(4), CompetitionManager.GetEuropeanEntrants(true));
        Assert.Equal(top.Skip(4).Take(2), CompetitionManager.GetEuropeanEntrants(false));
    }

    [Fact]
    public void TableCountsEachResultOnceAndBreaksTiesByGoalDifferenceThenGoals()
    {
        // No Game.Start here: a bare DataManager holds seven tier-1 clubs and the fixtures are
        // added by hand.
        DataManager dm = new GameObject().AddComponent<DataManager>();
        dm.Clubs = Enumerable.Range(1, 7).Select(i => new Club { ClubID = i, Country = "England", Tier = 1 }).ToList();
        // Home, away, score; then a friendly, which no table counts.
        int[][] results = { new[] { 1, 2, 1, 0 }, new[] { 3, 4, 5, 4 }, new[] { 6, 7, 3, 0 }, new[] { 7, 2, 1, 0 }, new[] { 5, 4, 3, 3 }, new[] { 1, 2, 5, 0 } };
        foreach (int[] r in results)
            FixtureManager.AddFixture(new Fixture { CompetitionID = r == results.Last() ? "F" : "E1", Team1ID = r[0], Team2ID = r[1], _homeScore = r[2], _awayScore = r[3], _played = true });
        // As a loaded game, then a result reported again.
        CompetitionManager.InitialiseLoadedGame(false);
        // Fixture 0 is the first added, 1 beating 2 1-0; counted twice it would give club 1 two
        // games and 6 points.
        CompetitionManager.ReportResult(FixtureManager.GetFixture(0));

        List<League.TableEntry> table = CompetitionManager.GetLeague("E1").GetSortedTable();
        // Worked: 6 has 3 points at +3; 3 and 1 have 3 points at +1, split by 5 goals against 1; 7
        // has 3 points at -2; 5 (0) and 4 (-1) have 1 point; 2 has none, and the friendly 5-0
        // counts for no one.
        Assert.Equal(new[] { 6, 3, 1, 7, 5, 4, 2 }, Ids(table.Select(e => e._club)));
        League.TableEntry a = table[2], d = table[5];
        Assert.Equal((1, 1, 0, 0, 1, 0, 3), (a._played, a._won, a._drawn, a._lost, a._goalsFor, a._goalsAgainst, a._points));
        Assert.Equal((2, 0, 1, 1, 7, 8, 1), (d._played, d._won, d._drawn, d._lost, d._goalsFor, d._goalsAgainst, d._points));
    }

    [Fact]
    public void MailIsDatedNumberedAndKeptWithTheSave()
    {
        Game.Start();
        DateManager.SetDate(new DateTime(2017, 6, 10));
        Func<Mail.MailType, int, int, int, int, Mail> add = (type, expire, appear, club, id) => MailManager.AddMail(type, "Board", expire, appear, club, null, null, null, id, null, id + 1, id + 2, 0, 0);
        add(Mail.MailType.Friendlies, 14, 2, -1, 7);
        add(Mail.MailType.Fixtures, 5, 0, 3, 4)._read = true;
        SaveAndReload(1);

        List<Mail> mail = MailManager.GetMail(false);
        Assert.Equal(new[] { 0, 1 }, mail.Select(m => m._mailID));
        // Both dates come from 10 June: the mail appears 2 days later on the 12th and expires 14
        // days after that, on the 26th; the second, appearing at once with 5 days, expires on the
        // 15th.
        Assert.Equal((new DateTime(2017, 6, 12), new DateTime(2017, 6, 26), 7, 8, 9), (mail[0]._appearDate, mail[0]._expiryDate, mail[0]._fixtureID, mail[0]._fixtureID2, mail[0]._fixtureID3));
        Assert.Equal((new DateTime(2017, 6, 15), 3), (mail[1]._expiryDate, mail[1]._clubID));
        Assert.Equal(new[] { 0 }, MailManager.GetMail(true).Select(m => m._mailID));
        // Numbering carries on after the reload, so the third mail gets ID 2.
        Assert.Equal(2, add(Mail.MailType.Fixtures, 1, 0, -1, 0)._mailID);
    }
}
