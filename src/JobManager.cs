public static class JobManager
{
    // Holds no state yet: nothing to reset.
    public static void HardReset()
    {
    }
}
