/*
 * A panel that shows the league of the player's club, filled from that club's country and tier,
 * and that can pass on to the press conference panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMLeagueTable_Panel : BasePanel
{
    [SerializeField] private Text _leagueName = null;
    [SerializeField] private LeagueTable_Display _leagueTable = null;
    [SerializeField] private PMPressConference_Panel _pressConference = null;
    [SerializeField] private CompetitionBadge _badge = null;

    public override void BringIn(bool calledByManager)
    {
        base.BringIn(calledByManager);
        // Contents refresh only when the manager shows the panel; other calls keep what was last
        // set.
        if (calledByManager)
        {
            Club c = GameManager.Instance.GetMyClub();
            _leagueName.text = League.GetLeagueName(c.Country, c.Tier);
            _badge.SetCompetition(CompetitionManager.GetLeagueID(c.Country, c.Tier));
            _leagueTable.SetCountry(c.Country);
            _leagueTable.SetTier(c.Tier);
        }
    }

    public void OnGoToPressConference()
    {
        // The press conference is set up and shown before this panel is dismissed.
        _pressConference.SetNextTeam(true);
        _pressConference.BringIn();
        Dismiss();
    }
}
