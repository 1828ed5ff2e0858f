using System;

public static class DateManager
{
    public static DateTime GetDate() { throw new System.NotImplementedException("issue 3"); }
    public static void SetDate(DateTime date) { throw new System.NotImplementedException("issue 3"); }
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
}
