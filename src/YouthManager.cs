public static class YouthManager
{
    public static void Load() { throw new System.NotImplementedException("issue 3"); }
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
}
