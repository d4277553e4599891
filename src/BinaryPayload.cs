/// <summary>
/// Named blob whose byte array is stored by reference; it stays null until SetData is called.
/// </summary>
internal sealed class BinaryPayload : BinaryBlob
{
    private byte[] data;

    public BinaryPayload(string name)
        : base(name)
    {
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }
}
