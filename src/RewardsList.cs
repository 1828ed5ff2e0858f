using System.Collections.Generic;

public static class RewardsList
{
    // Coin rewards waiting to be claimed. Nothing adds entries yet.
    static List<int> s_entries = new List<int>();

    public static void Save()
    {
        Utils.SaveList(s_entries, "RewardsList");
    }

    public static void Load()
    {
        s_entries = Utils.LoadList<int>("RewardsList");
    }

    public static void HardReset()
    {
        s_entries.Clear();
    }
}
