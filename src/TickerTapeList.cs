using System.Collections.Generic;

public static class TickerTapeList
{
    public static void Add(TickerTapeEntry entry) { throw new System.NotImplementedException("issue 3"); }
    public static List<TickerTapeEntry> GetEntries() { throw new System.NotImplementedException("issue 3"); }
    public static void Save() { throw new System.NotImplementedException("issue 3"); }
    public static void Load() { throw new System.NotImplementedException("issue 3"); }
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
}
