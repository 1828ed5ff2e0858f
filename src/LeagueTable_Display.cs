/*
 * Writes the table for the selected country and tier into _tableText, one line per club, and
 * redraws it whenever either value is set. _tier starts at 1, but the country has no default.
 * SetCountry must therefore be called first, because GetLeagueID reads the country's first letter.
 * A league that does not exist shows an empty text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeagueTable_Display : MonoBehaviour
{
    public Text _tableText;
    public readonly List<string> _rows = new List<string>();

    string _country;
    int _tier = 1;

    public void SetCountry(string country)
    {
        _country = country;
        ShowTable();
    }

    public void SetTier(int tier)
    {
        _tier = tier;
        ShowTable();
    }

    // One row per club: position, name, played, goal difference, points.
    void ShowTable()
    {
        _rows.Clear();
        League league = CompetitionManager.GetLeague(CompetitionManager.GetLeagueID(_country, _tier));
        if (league != null)
        {
            List<League.TableEntry> table = league.GetSortedTable();
            for (int i = 0; i < table.Count; i++)
            {
                League.TableEntry e = table[i];
                // Fixed widths line the columns up in a monospaced font: position 2, name 24
                // (left-aligned), then 3, 4 and 4. A longer name pushes the rest of its row to the
                // right.
                _rows.Add(string.Format("{0,2} {1,-24} {2,3} {3,4} {4,4}", i + 1, e._club.ClubName, e._played, e._goalsFor - e._goalsAgainst, e._points));
            }
        }
        _tableText.text = string.Join("\n", _rows.ToArray());
    }
}
