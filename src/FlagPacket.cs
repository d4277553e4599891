/// <summary>
/// A ConfigValue carrying one boolean, read through jvh and written through jvp, each after the
/// base fields.
/// </summary>
internal sealed class FlagPacket : ConfigValue
{
    private bool flag;
    public FlagPacket()
    {
        // Runs glh(false) first; the bool overload chains here and only then sets the flag.
        this.glh(false);
    }

    public FlagPacket(bool _wantReply) : this()
    {
        this.SetFlag(_wantReply);
    }

    public override string GetPacketName()
    {
        return StringLookup.cqu(-1873702297);
    }

    public bool GetFlag()
    {
        return this.flag;
    }

    public void SetFlag(bool values)
    {
        this.flag = values;
    }

    /// <summary>
    /// One more than the base hint, to make room for the single flag written in WriteFields.
    /// </summary>
    protected override int GetSizeHint()
    {
        return base.GetSizeHint() + 1;
    }

    protected override void ReadFields()
    {
        base.ReadFields();
        this.SetFlag(this.jvh());
    }

    protected override void WriteFields()
    {
        base.WriteFields();
        this.jvp(this.GetFlag());
    }
}
