public class SquadController
{
    Club _club;

    public SquadController(Club club)
    {
        _club = club;
    }

    /// <summary>
    /// Gives every squad player without a wage one from his potential.
    /// </summary>
    public void VerifyWages()
    {
        foreach (Player player in _club._players)
        {
            if (player.Wage <= 0)
            {
                player.Wage = player.Potential * 1000;
            }
        }
    }
}
