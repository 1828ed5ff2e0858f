using System;
using System.Collections.Generic;
using System.Linq;

public class FixtureGenerator
{
    public void GenerateFixtures(bool firstSeason)
    {
        // Fixtures are made before the season starts, so the season begins in the game date's year.
        int year = DateManager.GetDate().Year;
        List<Fixture> fixtures = new List<Fixture>();
        List<Club> allClubs = new List<Club>();
        foreach (League league in CompetitionManager.GetLeagues())
        {
            allClubs.AddRange(league._clubs);
            int rounds = PaddedCount(league._clubs) - 1;
            DateTime first = FirstSaturday(new DateTime(year, 8, 15));
            for (int r = 0; r < rounds * 2; r++)
            {
                // The second half repeats the first with home and away swapped.
                AddRound(fixtures, league._clubs, r % rounds, r >= rounds, league._leagueID, first.AddDays(7 * r));
            }
        }
        // Pre-season friendlies on the July Saturdays: with an odd number of clubs one sits out each
        // round, so a fourth round gives every club at least three.
        int friendlyRounds = allClubs.Count % 2 == 0 ? 3 : 4;
        for (int r = 0; r < friendlyRounds; r++)
        {
            AddRound(fixtures, allClubs, r, false, "F", FirstSaturday(new DateTime(year, 7, 1)).AddDays(7 * r));
        }
        FixtureManager.AddFixtures(fixtures);

        List<Fixture> all = FixtureManager.GetAllFixtures();
        List<Fixture> sorted = all.OrderBy(f => f._matchDate).ToList();
        all.Clear();
        all.AddRange(sorted);
    }

    private static int PaddedCount(List<Club> clubs)
    {
        return clubs.Count + clubs.Count % 2;
    }

    private static DateTime FirstSaturday(DateTime from)
    {
        return from.AddDays(((int)DayOfWeek.Saturday - (int)from.DayOfWeek + 7) % 7);
    }

    // One round of the circle method: the first club stays put, the others rotate by the round
    // number; a null slot (odd count) is a bye.
    private static void AddRound(List<Fixture> fixtures, List<Club> clubs, int round, bool swap, string competitionID, DateTime date)
    {
        int n = PaddedCount(clubs);
        if (n < 2)
            return;
        Club[] slots = new Club[n];
        slots[0] = clubs[0];
        for (int i = 1; i < n; i++)
        {
            int index = (i - 1 + round) % (n - 1) + 1;
            slots[i] = index < clubs.Count ? clubs[index] : null;
        }
        for (int i = 0; i < n / 2; i++)
        {
            Club home = slots[i], away = slots[n - 1 - i];
            if (home == null || away == null)
                continue;
            // The fixed club alternates between home and away.
            if (swap != (i == 0 && round % 2 == 1))
            {
                Club c = home; home = away; away = c;
            }
            fixtures.Add(new Fixture { CompetitionID = competitionID, Team1ID = home.ClubID, Team2ID = away.ClubID, _homeTeam = home, _awayTeam = away, _matchDate = date });
        }
    }
}
