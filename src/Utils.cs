public static class Utils
{
    public static string GetFormattedCurrency(long amount) { throw new System.NotImplementedException("issue 3"); }
}
