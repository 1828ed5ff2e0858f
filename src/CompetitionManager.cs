/*
 * Keeps the league tables and the European entrant lists as static state. BuildLeagues groups
 * DataManager's clubs by country and tier into League objects, and ReportResult passes each
 * fixture to the league whose ID matches its competition. HandlePromotionRelegation moves clubs
 * between tiers using the sorted tables and then rebuilds every league, which also empties the
 * tables. InitialiseEuropeanLeagues therefore has to read the tables before that rebuild, except
 * in the first season, when it uses ratings instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class CompetitionManager
{
    private static List<League> _leagues = new List<League>();
    private static List<Club> _championsLeague = new List<Club>();
    private static List<Club> _europaLeague = new List<Club>();

    /// <summary>
    /// The ID is the country's first letter followed by the tier, so England at tier 1 gives "E1".
    /// </summary>
    public static string GetLeagueID(string country, int tier) { return country.Substring(0, 1) + tier; }
    public static League GetLeague(string leagueID) { return _leagues.Find(l => l._leagueID == leagueID); }
    public static List<League> GetLeagues() { return _leagues; }

    /// <summary>The European entrants picked by InitialiseEuropeanLeagues: Champions League or Europa League.</summary>
    public static List<Club> GetEuropeanEntrants(bool championsLeague) { return championsLeague ? _championsLeague : _europaLeague; }

    public static void ReportResult(Fixture fixture)
    {
        // Friendlies ("F") and other non-league competitions have no table.
        League league = GetLeague(fixture.CompetitionID);
        if (league != null)
            league.ReportResult(fixture);
    }

    public static void InitialiseLoadedGame(bool newGame)
    {
        BuildLeagues();
        // A loaded game's tables are rebuilt from its played fixtures.
        if (!newGame)
            FixtureManager.ReportLoadedFixtures();
    }

    private static void BuildLeagues()
    {
        // Clubs with the same ID form one group. Each League takes its country and tier from the
        // group's first club and starts with an empty table.
        _leagues = DataManager.Instance.Clubs.OrderBy(c => c.Country).ThenBy(c => c.Tier)
            .GroupBy(c => GetLeagueID(c.Country, c.Tier))
            .Select(g => new League(g.First().Country, g.First().Tier, g.ToList())).ToList();
    }

    public static void UpdateClubRanks()
    {
        // The highest rating gets rank 1. OrderByDescending is stable, so clubs with equal ratings
        // keep DataManager's order.
        List<Club> clubs = DataManager.Instance.Clubs.OrderByDescending(c => c.GetClubRating()).ToList();
        for (int i = 0; i < clubs.Count; i++)
            clubs[i]._rank = i + 1;
    }

    public static void HandlePromotionRelegation()
    {
        foreach (League upper in _leagues)
        {
            // The league one tier down, for example "E2" for "E1". A league at the lowest tier has
            // none and is skipped.
            League lower = GetLeague(GetLeagueID(upper._country, upper._tier + 1));
            if (lower == null)
                continue;
            // Three go up and down, fewer when a league is too small for that.
            int swaps = Math.Min(3, Math.Min(upper._clubs.Count, lower._clubs.Count) / 2);
            // Both tables are sorted before any tier changes. New tiers only take effect in the
            // BuildLeagues call below, so a middle league promotes and relegates from its own
            // unchanged table.
            List<League.TableEntry> top = upper.GetSortedTable(), bottom = lower.GetSortedTable();
            // Example: leagues of 20 and 5 clubs give swaps = min(3, 5 / 2) = 2.
            for (int i = 0; i < swaps; i++)
            {
                top[top.Count - 1 - i]._club.Tier++;
                bottom[i]._club.Tier--;
            }
        }
        // Regrouping puts clubs into leagues by their new tiers and resets every table and its set
        // of reported fixtures.
        BuildLeagues();
    }

    public static void InitialiseEuropeanLeagues(bool firstSeason)
    {
        _championsLeague.Clear();
        _europaLeague.Clear();
        // Each tier-1 league sends its top four clubs to the Champions League and the next two to
        // the Europa League. A league with fewer clubs sends fewer.
        foreach (League league in _leagues.Where(l => l._tier == 1))
        {
            // The first season has no final table yet, so the best-rated clubs go.
            List<Club> order = firstSeason ? league._clubs.OrderByDescending(c => c.GetClubRating()).ToList()
                : league.GetSortedTable().Select(e => e._club).ToList();
            _championsLeague.AddRange(order.Take(4));
            _europaLeague.AddRange(order.Skip(4).Take(2));
        }
    }

    public static void HardReset()
    {
        _leagues.Clear();
        _championsLeague.Clear();
        _europaLeague.Clear();
    }
}
