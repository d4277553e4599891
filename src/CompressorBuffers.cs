/// <summary>
/// Holds an input array, a larger output array and a Deflater wired to both, with offsets and a
/// level for one compression pass.
/// </summary>
internal sealed class CompressorBuffers
{
    // Fields
    public byte[] InputBuffer;
    public byte[] OutputBuffer;
    public int InputOffset;
    public int Level;
    public int OutputOffset;
    public int BitCount;
    public int Flags;
    public Deflater Deflater;

    // Methods
    public CompressorBuffers(int size, BitSource source, CompressionOptions options, int level)
    {
        this.InputBuffer = new byte[size];
        // The output gets ten extra bytes for each started 32768-byte block, so a size of 65536
        // gives 65536 + 3*5*2 = 65566.
        int num = size + (((size / 0x8000) + 1) * 5) * 2;
        this.OutputBuffer = new byte[num];
        this.Deflater = new Deflater();
        this.Deflater.klf(source, false);
        this.Deflater.kkp = this.OutputBuffer;
        this.Deflater.kkl = this.InputBuffer;
        this.Level = level;
    }
}
