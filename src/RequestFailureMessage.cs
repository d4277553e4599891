/// <summary>
/// SSH message number 82 with no payload: it reads and writes no fields and dispatches itself to
/// the visitor's gal.
/// </summary>
[SshMessageAttribute("SSH_MSG_REQUEST_FAILURE", (byte) 82)]
internal sealed class RequestFailureMessage : SshMessageBase
{
    public RequestFailureMessage()
    {
    }

    protected override void ReadFields()
    {
    }

    protected override void WriteFields()
    {
    }

    internal override void Accept(IMessageVisitor session)
    {
        session.gal(this);
    }
}
