public class SquadController
{
    Club _club;

    public SquadController(Club club)
    {
        _club = club;
    }

    public void VerifyWages() { throw new System.NotImplementedException("issue 3"); }
}
