/// <summary>
/// Attaches OnStateChanged to the credentials through iqm whenever SetKey runs; on a state change
/// it marks this codec active and hands the same handler to iqn on whatever GetKey returns.
/// </summary>
internal sealed class SourceWatcher : StreamCodecBase
{
    public SourceWatcher()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string __n8c9e02126f4fc4903f06427c()
    {
        return StringLookup.GetString(-1377215769);
    }

    public override void SetKey(Credentials credentials)
    {
        base.SetKey(credentials);
        credentials.iqm(new global::System.EventHandler<ValueEventArgs<ComponentState>>(OnStateChanged));
    }

    private void OnStateChanged(object sender, ValueEventArgs<ComponentState> e)
    {
        SetActive(true);
        GetKey().iqn(new global::System.EventHandler<ValueEventArgs<ComponentState>>(OnStateChanged));
    }
}
