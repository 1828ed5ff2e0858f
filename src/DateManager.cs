/*
 * Holds the game's current date as static state. HardReset sets it back to DateTime's default.
 */
using System;

public static class DateManager
{
    static DateTime s_date;

    public static DateTime GetDate()
    {
        return s_date;
    }

    public static void SetDate(DateTime date)
    {
        s_date = date;
    }

    public static void HardReset()
    {
        s_date = default(DateTime);
    }
}
