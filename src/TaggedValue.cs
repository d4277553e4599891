/// <summary>
/// Builds channel requests of different RequestKind values, with an extra integer tag that GetTag
/// returns. The main constructor picks the kind from the primary flag, while the static factories
/// fix the kind for ranged, simple and compact requests.
/// </summary>
internal sealed class TaggedValue : ChannelRequestBase {
    private int tag;



    internal TaggedValue(string name, bool primary, int value, int tagValue, RequestContext context)
        : base(name, primary ? RequestKind.DnsRRecordTypeA : RequestKind.DnsRRecordTypeNs)
    {
        this.dvy(value);
        this.dwa(context);
        this.tag = tagValue;
    }

    internal TaggedValue()
    {
    }



    internal TaggedValue(string name, RequestKind kind)
        : base(name, kind)
    {
    }



    /// <summary>
    /// Ranged requests use the Soa kind and carry the name again plus start and end bounds. The tag
    /// is never set on this path, so it stays zero.
    /// </summary>
    internal static TaggedValue CreateRanged(string name, RequestContext context, long start, long end)
    {
        TaggedValue result = new TaggedValue(name, RequestKind.DnsRRecordTypeSoa);

        result.dwg(name);
        result.dwa(context);
        result.dwi(start);
        result.dwk(end);

        return result;
    }



    internal static TaggedValue CreateSimple(string name)
    {
        return new TaggedValue(name, RequestKind.DnsRRecordTypePointer);
    }



    internal static TaggedValue CreateCompact(string name)
    {
        return new TaggedValue(name, RequestKind.DnsRRecordTypeMerc);
    }



    public int GetTag()
    {
        return this.tag;
    }
}
