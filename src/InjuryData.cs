public static class InjuryData
{
    public static string GetInjuryName(int index) { throw new System.NotImplementedException("issue 3"); }
}
