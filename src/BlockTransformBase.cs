/// <summary>
/// Declares two abstract transforms over a byte range that differ only in where the int argument
/// sits, plus whole-array shortcuts that pass offset 0 and data.Length, so null data fails in the
/// shortcut before the abstract overload runs.
/// </summary>
internal abstract class BlockTransformBase
{
    public abstract byte[] Transform(int _dialogId, byte[] data, int offset, int length);
    public abstract byte[] Transform(byte[] data, int offset, int length, int _lastReplyMessageId);

    protected BlockTransformBase()
    {
    }
    
    public byte[] Transform(int _dialogId, byte[] data)
    {
        return this.Transform(_dialogId, data, 0, data.Length);
    }

    public byte[] Transform(byte[] data, int _lastReplyMessageId)
    {
        return this.Transform(data, 0, data.Length, _lastReplyMessageId);
    }
}
