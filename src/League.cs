/*
 * League keeps one division's clubs and a running table built from reported results. ReportResult
 * counts each fixture only once, by GameID, and credits both clubs: three points for a win, one
 * for a draw. GetSortedTable builds a new sorted list on every call, so callers may index it
 * without changing the table. CompetitionManager creates a new League each time it regroups, and
 * each one starts with an empty table and no reported fixtures.
 */
using System.Collections.Generic;
using System.Linq;

public class League
{
    public class TableEntry
    {
        public Club _club;
        public int _played;
        public int _won;
        public int _drawn;
        public int _lost;
        public int _goalsFor;
        public int _goalsAgainst;
        public int _points;
    }

    public string _leagueID;
    public string _country;
    public int _tier;
    public List<Club> _clubs = new List<Club>();
    /// <summary>
    /// One entry per club, in _clubs order, kept unsorted.
    /// </summary>
    private List<TableEntry> _table;
    // GameIDs already counted: a fixture is reported once per season.
    private HashSet<int> _reported = new HashSet<int>();

    public League(string country, int tier, List<Club> clubs)
    {
        _leagueID = CompetitionManager.GetLeagueID(country, tier);
        _country = country;
        _tier = tier;
        _clubs = clubs;
        _table = clubs.Select(c => new TableEntry { _club = c }).ToList();
    }

    public static string GetLeagueName(string country, int tier)
    {
        return country + " Division " + tier;
    }

    public List<TableEntry> GetSortedTable()
    {
        // Ranked by points, then goal difference, then goals scored. Two clubs on 40 points with
        // differences of +5 and +3 rank in that order, and full ties keep _clubs order.
        return _table.OrderByDescending(e => e._points).ThenByDescending(e => e._goalsFor - e._goalsAgainst)
            .ThenByDescending(e => e._goalsFor).ToList();
    }

    public void ReportResult(Fixture fixture)
    {
        if (!_reported.Add(fixture.GameID))
            return;
        AddResult(fixture.Team1ID, fixture._homeScore, fixture._awayScore);
        AddResult(fixture.Team2ID, fixture._awayScore, fixture._homeScore);
    }

    private void AddResult(int clubID, int scored, int conceded)
    {
        TableEntry e = _table.Find(t => t._club.ClubID == clubID);
        // A club ID that has no entry in this table is skipped.
        if (e == null)
            return;
        e._played++;
        e._goalsFor += scored;
        e._goalsAgainst += conceded;
        // Example: a 2-1 home win adds a win and 3 points for Team1ID, and a loss with no points
        // for Team2ID.
        if (scored > conceded) { e._won++; e._points += 3; }
        else if (scored == conceded) { e._drawn++; e._points++; }
        else { e._lost++; }
    }
}
