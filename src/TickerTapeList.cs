/*
 * Keeps ticker-tape entries in one static list, in the order they were added. GetEntries returns
 * the live list, not a copy. Save stores the list and Load replaces it, both under the name
 * TickerTapeList.
 */
using System.Collections.Generic;

public static class TickerTapeList
{
    static List<TickerTapeEntry> s_entries = new List<TickerTapeEntry>();

    public static void Add(TickerTapeEntry entry)
    {
        s_entries.Add(entry);
    }

    public static List<TickerTapeEntry> GetEntries()
    {
        return s_entries;
    }

    public static void Save()
    {
        Utils.SaveList(s_entries, "TickerTapeList");
    }

    public static void Load()
    {
        s_entries = Utils.LoadList<TickerTapeEntry>("TickerTapeList");
    }

    public static void HardReset()
    {
        s_entries.Clear();
    }
}
