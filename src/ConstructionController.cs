public static class ConstructionController
{
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
}
