/*
 * Shows the name of the user's next opponent, taken either from any competition or only from the
 * club's own league.
 */
using UnityEngine.UI;

public class PMPressConference_Panel : BasePanel
{
    public Text _opponentName;
    public Club _nextOpponent;

    public void SetNextTeam(bool leagueOnly)
    {
        Club myClub = GameManager.Instance.GetMyClub();
        // GetMyClub must return a club when leagueOnly is true, because its Country and Tier are
        // read.
        Fixture next = leagueOnly
            ? FixtureManager.GetNextFixtureForClubInCompetition(myClub, CompetitionManager.GetLeagueID(myClub.Country, myClub.Tier))
            : FixtureManager.GetNextFixtureForClub(myClub);
        // No fixture left (e.g. the season is over): no opponent.
        _nextOpponent = next == null ? null : next._homeTeam == myClub ? next._awayTeam : next._homeTeam;
        _opponentName.text = _nextOpponent == null ? string.Empty : _nextOpponent.ClubName;
    }
}
