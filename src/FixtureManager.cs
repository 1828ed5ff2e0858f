/*
 * Keeps every fixture of the game in one shared static list and answers queries about clubs,
 * competitions and dates from it. Fixtures enter through LoadFixtures from a binary file, through
 * SetFixtures from a ready list, or through GenerateFixtures, which clears the list and runs a
 * FixtureGenerator. AddFixture and AddFixtures take GameIDs from the shared FixtureCount counter,
 * so that counter must already be past every existing ID. Loading settles overdue unplayed
 * fixtures with a one-goal result and sorts by date. The "next fixture" queries return the first
 * match in list order, which is the earliest one only while the list stays sorted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class FixtureManager
{
    /// <summary>
    /// GetAllFixtures returns this same instance, and SetFixtures replaces it with the caller's
    /// list, so edits made through either reference are shared.
    /// </summary>
    private static List<Fixture> AllFixtures = new List<Fixture>();
    private static bool Initialised = false;

    /// <summary>
    /// Holds the next GameID to hand out, not the list size: loaded IDs 0, 3 and 7 leave it at 8.
    /// </summary>
    private static int FixtureCount = 0;

    /// <summary>
    /// Empties the existing list in place rather than replacing it, so references handed out
    /// earlier see it empty.
    /// </summary>
    public static void HardReset()
    {
        if (AllFixtures != null)
        {
            AllFixtures.Clear();
        }

        Initialised = false;
        FixtureCount = 0;
    }

    /// <summary>
    /// Writes each fixture's Serialize bytes back to back in list order, with no header or count,
    /// and FileMode.Create overwrites any existing file.
    /// </summary>
    public static void SaveFixtureListBinary(string filePath, System.Action<bool> callback)
    {
        List<byte> fixtureBytes = new List<byte>();
        for (int i = 0; i < AllFixtures.Count; ++i)
        {
            fixtureBytes.AddRange(AllFixtures[i].Serialize());
        }

        using (FileStream writer = new FileStream(filePath, FileMode.Create))
        {
            writer.Write(fixtureBytes.ToArray(), 0, fixtureBytes.Count);
        }
    }

    public static void LoadFixtures(string path)
    {
        byte[] data = File.ReadAllBytes(path);
        int startPos = 0;

        AllFixtures.Clear();
        // Deserialize returns the offset just past the record it read, so the loop walks the byte
        // array until that offset reaches its end.
        while (startPos < data.Length)
        {
            Fixture f = new Fixture();
            startPos = f.Deserialize(data, startPos);
            AllFixtures.Add(f);
        }

        System.DateTime date = DateManager.GetDate();

        for (int i = 0; i < AllFixtures.Count; ++i)
        {
            AllFixtures[i].Initialise();
            if (AllFixtures[i]._played == false)
            {
                // TimeSpan.Days truncates toward zero, so only fixtures at least a full day
                // overdue count: 1.5 days ago gives -1 and is settled, 12 hours ago gives 0 and
                // stays unplayed.
                if (AllFixtures[i]._matchDate.Subtract(date).Days < 0)
                {
                    // The home side scores only if its rating is strictly higher, so equal ratings
                    // give the win to the away side.
                    if (AllFixtures[i]._homeTeam.GetClubRating() > AllFixtures[i]._awayTeam.GetClubRating())
                    {
                        AllFixtures[i]._homeScore = 1;
                    }
                    else
                    {
                        AllFixtures[i]._awayScore = 1;
                    }
                    AllFixtures[i]._played = true;
                }
            }
        }

        // List.Sort is not stable, so fixtures sharing the same date and time may come out in any
        // order.
        AllFixtures.Sort((p1, p2) => p1._matchDate.CompareTo(p2._matchDate));
        // Fixtures added later take GameIDs after the highest loaded one.
        FixtureCount = AllFixtures.Count == 0 ? 0 : AllFixtures.Max(f => f.GameID) + 1;

        Initialised = true;
    }

    public static void SetFixtures(List<Fixture> fixtures)
    {
        // Keeps the caller's list itself rather than a copy of it.
        AllFixtures = fixtures;

        System.DateTime date = DateManager.GetDate();

        for (int i = 0; i < AllFixtures.Count; ++i)
        {
            AllFixtures[i].Initialise();
            if (AllFixtures[i]._played == false)
            {
                if (AllFixtures[i]._matchDate.Subtract(date).Days < 0)
                {
                    // Unlike LoadFixtures, every overdue fixture here is given to the home side,
                    // whatever the ratings.
                    AllFixtures[i]._homeScore = 1;
                    AllFixtures[i]._played = true;
                }
            }
        }

        AllFixtures.Sort((p1, p2) => p1._matchDate.CompareTo(p2._matchDate));
        // Fixtures added later take GameIDs after the highest loaded one.
        FixtureCount = AllFixtures.Count == 0 ? 0 : AllFixtures.Max(f => f.GameID) + 1;

        Initialised = true;
    }

    /// <summary>
    /// Passes every played fixture to CompetitionManager.ReportResult, in list order.
    /// </summary>
    public static void ReportLoadedFixtures()
    {
        for (int i = 0; i < AllFixtures.Count; ++i)
        {
            if (AllFixtures[i]._played)
            {
                CompetitionManager.ReportResult(AllFixtures[i]);
            }
        }
    }

    public static void GenerateFixtures(bool firstSeason)
    {
        // Reset before generation so the new season's GameIDs start again at 0.
        FixtureCount = 0;

        // Leagues are set up first and, after the first season, promotion and relegation run
        // before the old fixtures are cleared.
        CompetitionManager.InitialiseEuropeanLeagues(firstSeason);
        if (!firstSeason)
        {
            CompetitionManager.HandlePromotionRelegation();
        }

        AllFixtures.Clear();
        FixtureGenerator fixtures = new FixtureGenerator();
        fixtures.GenerateFixtures(firstSeason);

        // Send a mail to the player about the upcoming preseason friendlies, and the fixtures they have upcoming
        if (!firstSeason)
        {
            SendFixtureEmails();
        }
    }

    public static void SendFixtureEmails()
    {
        Club myClub = GameManager.Instance.GetMyClub();

        // Send email about preseason Friendlies if the user has some
        if (myClub != null)
        {
            // Friendlies are found by the competition ID "F", and the mail carries exactly three
            // of them, the first three in list order, so a club with fewer than three gets no
            // friendlies mail.
            List<Fixture> preSeasonFriendlies = GetAllFixturesForClub(myClub).FindAll(f => f.CompetitionID.Equals("F"));
            if (preSeasonFriendlies.Count >= 3)
            {
                MailManager.AddMail(Mail.MailType.Friendlies, I2.Loc.ScriptLocalization.The_Board, 14, 0, -1, null, null, null, preSeasonFriendlies[0].GameID, null, preSeasonFriendlies[1].GameID,
                    preSeasonFriendlies[2].GameID, 0, 0);
            }

            // Send email about the first fixture of the season
            Fixture firstFixture = GetNextFixtureForClubInCompetition(myClub, CompetitionManager.GetLeagueID(myClub.Country, myClub.Tier));
            if (firstFixture != null)
            {
                MailManager.AddMail(Mail.MailType.Fixtures, I2.Loc.ScriptLocalization.The_Board, 14, 0, -1, null, null, null, firstFixture.GameID, null, 0, 0, 0, 0);
            }
        }

    }

    public static void AddFixtures(List<Fixture> newFixtures)
    {
        // IDs are given out in sequence, and the fixtures are appended unsorted at the end of the
        // list.
        for (int i = 0; i < newFixtures.Count; ++i)
        {
            newFixtures[i].GameID = FixtureCount;
            FixtureCount++;
        }
        
        AllFixtures.AddRange(newFixtures);
    }

    public static void AddFixture(Fixture newFixture)
    {
        newFixture.GameID = FixtureCount;
        FixtureCount++;
        AllFixtures.Add(newFixture);
    }

    public static Fixture GetNextFixtureForClub(Club club)
    {
        if (club == null)
            return null;

        // Clubs are matched by reference, so only the same Club instance that the fixtures hold
        // will match.
        return AllFixtures.FirstOrDefault(f => (f._homeTeam == club || f._awayTeam == club) && f._played == false);
    }

    public static Fixture GetNextFixtureForClubInCompetition(Club club, string competitionID)
    {
        if (club == null)
            return null;

        return AllFixtures.FirstOrDefault(f => (f._homeTeam == club || f._awayTeam == club) && f._played == false && f.CompetitionID.Equals(competitionID));
    }

    /// <summary>
    /// This overload matches by Team1ID and Team2ID instead of Club references.
    /// </summary>
    public static Fixture GetNextFixtureForClub(int clubID)
    {
        return AllFixtures.FirstOrDefault(f => (f.Team1ID == clubID || f.Team2ID == clubID) && f._played == false);
    }

    public static List<Fixture> GetAllFixturesForClub(Club club)
    {
        if (club == null)
            return null;

        return AllFixtures.FindAll(f => f._homeTeam == club || f._awayTeam == club);
    }

    public static List<Fixture> GetAllFixturesForClub(int clubID)
    {
        return AllFixtures.FindAll(f => f.Team1ID == clubID || f.Team2ID == clubID);
    }

    public static List<Fixture> GetFixturesForClubFromDate(Club club, System.DateTime date)
    {
        if (club == null)
            return null;

        // Only calendar dates are compared, so a fixture earlier on the given day is still
        // included; the int overload below compares full date and time.
        return AllFixtures.FindAll(f => (f._homeTeam == club || f._awayTeam == club) && f._matchDate.Date >= date.Date);
    }

    public static List<Fixture> GetFixturesForClubForMonth(Club club, int month)
    {
        if (club == null)
            return null;

        // Only the month is checked, so fixtures from any year in that month are returned.
        return AllFixtures.FindAll(f => (f._homeTeam == club || f._awayTeam == club) && f._matchDate.Date.Month == month);
    }

    public static List<Fixture> GetFixturesForClubFromDate(int clubID, System.DateTime date)
    {
        return AllFixtures.FindAll(f => (f.Team1ID == clubID || f.Team2ID == clubID) && f._matchDate >= date);
    }

    public static Fixture GetFixture(int fixtureID)
    {
        return AllFixtures.FirstOrDefault(f => f.GameID == fixtureID);
    }

    public static List<Fixture> GetLastXFixturesForClub(int clubID, int count)
    {
        // Sorted newest first, so GetRange keeps the most recent count fixtures; a count at or
        // above the total returns them all, and a negative count makes GetRange throw.
        List<Fixture> playedFixtures = AllFixtures.FindAll(f => (f.Team1ID == clubID || f.Team2ID == clubID) && f._played == true).OrderByDescending(f => f._matchDate).ToList();
        if (playedFixtures.Count > count)
        {
            return playedFixtures.GetRange(0, count);
        }
        return playedFixtures;
    }

    public static List<Fixture> GetLastXFixturesForClubAndCompetition(int clubID, string CompetitionID, int count)
    {
        List<Fixture> playedFixtures = AllFixtures.FindAll(f => (f.Team1ID == clubID || f.Team2ID == clubID) && f._played == true && f.CompetitionID.Equals(CompetitionID)).OrderByDescending(f => f._matchDate).ToList();
        if (playedFixtures.Count > count)
        {
            return playedFixtures.GetRange(0, count);
        }
        return playedFixtures;
    }

    public static List<Fixture> GetFixturesFromDate(System.DateTime date)
    {
        return AllFixtures.FindAll(f => f._matchDate >= date);
    }

    public static bool AnyRemainingSeasonFixtures()
    {
        System.DateTime date = DateManager.GetDate();

        // Only in May or June can this return false; in every other month it returns true without
        // looking at the fixtures.
        if (date.Month == 5 || date.Month == 6)
        {
            List<Fixture> fixtures = GetFixturesFromDate(DateManager.GetDate());
            if(fixtures == null || fixtures.Count == 0)
            {
                return false;
            }
        }

        return true;
    }

    public static bool AnyRemainingSeasonFixturesInCompetition(string compID)
    {
        // Goes by played status rather than date, so any unplayed fixture counts in any month.
        List<Fixture> fixtures = AllFixtures.FindAll(f=> f.CompetitionID == compID && !f._played);
        return fixtures.Count!= 0;
    }

    public static bool AnyRemainingSeasonFixturesForClub(int clubID)
    {
        System.DateTime date = DateManager.GetDate();

        // Same month rule as AnyRemainingSeasonFixtures, limited to fixtures involving the given
        // club ID.
        if (date.Month == 5 || date.Month == 6)
        {
            List<Fixture> fixtures = GetFixturesForClubFromDate(clubID, DateManager.GetDate());
            if(fixtures == null || fixtures.Count == 0)
            {
                return false;
            }
        }

        return true;
    }

    public static bool MatchPlayedInLastXDaysForClub(int days, int clubID)
    {
        // The window runs from days before now up to now, with both ends inclusive; fixtures in it
        // count whether or not they are marked played.
        System.DateTime startDate = DateManager.GetDate().Subtract(new System.TimeSpan(days, 0, 0, 0));
        System.DateTime endDate = DateManager.GetDate();

        List<Fixture> fixtures = AllFixtures.FindAll(f => f._matchDate >= startDate && f._matchDate <= endDate && (f._homeTeam.ClubID == clubID || f._awayTeam.ClubID == clubID));
        if (fixtures != null && fixtures.Count > 0)
        {
            return true;
        }

        return false;
    }

    public static List<Fixture> GetFixturesForDate(System.DateTime date)
    {
        // Matching Year and DayOfYear selects fixtures on the same calendar day, whatever their
        // time.
        return AllFixtures.FindAll(f => f._matchDate.Year == date.Year && f._matchDate.DayOfYear == date.DayOfYear);
    }

    public static List<Fixture> GetAllFixtures()
    {
        // Returns the live list, not a copy, so callers can change the manager's contents.
        return AllFixtures;
    }

    public static List<Fixture> GetAllFixturesForCompetition(string compID)
    {
        return AllFixtures.FindAll(f => f.CompetitionID == compID);
    }

    public static List<Fixture> GetFixturesForCompetitionForDate(string compID, System.DateTime date)
    {
        // Same same-day test as GetFixturesForDate, limited to one competition ID.
        return AllFixtures.FindAll(f => f.CompetitionID == compID && f._matchDate.Year == date.Year && f._matchDate.DayOfYear == date.DayOfYear);
    }
}
