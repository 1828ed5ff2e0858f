public static class WarningPopUpList
{
    // Holds no state yet: nothing to reset.
    public static void HardReset()
    {
    }
}
