/// <summary>
/// An afy packet whose base is built from the bytes of a looked-up name, followed by a text encoded
/// with MessageBase.jux and a uint code.
/// </summary>
internal sealed class NamedDataPacket : afy
{
    private byte[] textBytes;
    private uint code;

    public NamedDataPacket(string _subsystemName, uint _code)
        : base(MessageBase.juw.GetBytes(StringLookup.cqu(-1873699350)), true)
    {
        this.SetText(_subsystemName);
        this.SetCode(_code);
    }

    public string GetText()
    {
        return MessageBase.jux.GetString(this.textBytes, 0, this.textBytes.Length);
    }

    private void SetText(string value)
    {
        this.textBytes = MessageBase.jux.GetBytes(value);
    }

    public uint GetCode()
    {
        return this.code;
    }

    private void SetCode(uint value)
    {
        this.code = value;
    }

    protected override int GetSizeHint()
    {
        // Four bytes ahead of the text bytes, then four more for the code; a three-byte text adds
        // 11 to the base hint.
        return base.GetSizeHint() + 4 + this.textBytes.Length + 4;
    }

    protected override void WriteFields()
    {
        base.WriteFields();
        this.jvq(this.textBytes);
        this.jvp(this.GetCode());
    }
}
