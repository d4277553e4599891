/// <summary>
/// Event data carrying a label plus an offset and a length as longs; all three are set once in the
/// constructor because their setters are private.
/// </summary>
internal sealed class RangeEventArgs : global::System.EventArgs
{
    private string label;

    private long offset;

    private long length;

    /// <summary>
    /// No range checks are made, so negative values are stored as given.
    /// </summary>
    public RangeEventArgs(string label, long offset, long length)
    {
        SetLabel(label);
        SetOffset(offset);
        SetLength(length);
    }

    public string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    public long GetOffset()
    {
        return offset;
    }

    private void SetOffset(long value)
    {
        offset = value;
    }

    public long GetLength()
    {
        return length;
    }

    private void SetLength(long value)
    {
        length = value;
    }
}
