/// <summary>
/// Caption control that calls lmg with false when it is constructed and reports a fixed looked-up
/// string from its override.
/// </summary>
internal sealed class DefaultCaptionView : CaptionedControl
{
    public DefaultCaptionView()
    {
        lmg(false);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string __na6c705a984fe6ad77a9d91ee()
    {
        return StringLookup.GetString(-1377214660);
    }
}
