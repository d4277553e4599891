/// <summary>
/// Asynchronous result carrying a string; the callback and state go straight to its base.
/// </summary>
internal sealed class StringAsyncResult : AsyncResultBase<string>
{
    public StringAsyncResult(global::System.AsyncCallback callback, object state)
        : base(callback, state)
    {
    }
}
