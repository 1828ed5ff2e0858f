public static class TransferMarket
{
    public static void Save() { throw new System.NotImplementedException("issue 3"); }
    public static void Load() { throw new System.NotImplementedException("issue 3"); }
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
}
