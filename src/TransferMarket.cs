using System.Collections.Generic;

public static class TransferMarket
{
    // PlayerIDs of the players listed for transfer. Nothing adds entries yet.
    static List<int> s_entries = new List<int>();

    public static void Save()
    {
        Utils.SaveList(s_entries, "TransferMarket");
    }

    public static void Load()
    {
        s_entries = Utils.LoadList<int>("TransferMarket");
    }

    public static void HardReset()
    {
        s_entries.Clear();
    }
}
