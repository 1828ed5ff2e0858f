public static class YouthManager
{
    // Holds no state yet: nothing to rebuild after loading, nothing to reset.
    public static void Load()
    {
    }

    public static void HardReset()
    {
    }
}
