public static class JobManager
{
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
}
