public static class WarningPopUpList
{
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
}
