/*
 * Stores the competition ID that this badge component was set to.
 */
using UnityEngine;

public class CompetitionBadge : MonoBehaviour
{
    public string _competitionID;

    public void SetCompetition(string competitionID)
    {
        _competitionID = competitionID;
    }
}
