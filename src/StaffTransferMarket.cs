using System.Collections.Generic;

public static class StaffTransferMarket
{
    // Indexes into DataManager's staff list of the staff on the market. Nothing adds entries yet.
    static List<int> s_entries = new List<int>();

    public static void Save()
    {
        Utils.SaveList(s_entries, "StaffTransferMarket");
    }

    public static void Load()
    {
        s_entries = Utils.LoadList<int>("StaffTransferMarket");
    }

    public static void HardReset()
    {
        s_entries.Clear();
    }
}
