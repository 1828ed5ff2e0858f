public class FixtureGenerator
{
    public void GenerateFixtures(bool firstSeason) { throw new System.NotImplementedException("issue 4"); }
}
