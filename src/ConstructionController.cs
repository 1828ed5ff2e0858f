public static class ConstructionController
{
    // Holds no state yet: nothing to reset.
    public static void HardReset()
    {
    }
}
