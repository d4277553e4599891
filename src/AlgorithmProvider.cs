/// <summary>
/// Keeps three shared rg instances, one yr, one yx and one vj, each built once when the type
/// initializes; every getter hands back that same instance on each call, so all callers share it.
/// </summary>
internal static class AlgorithmProvider
{
    private static readonly rg PrimaryProvider = new yr();
    private static readonly rg SecondaryProvider = new yx();
    private static readonly rg TertiaryProvider = new vj();

    public static rg GetPrimaryProvider()
    {
        return AlgorithmProvider.PrimaryProvider;
    }

    public static rg GetSecondaryProvider()
    {
        return AlgorithmProvider.SecondaryProvider;
    }

    public static rg GetTertiaryProvider()
    {
        return AlgorithmProvider.TertiaryProvider;
    }
}
