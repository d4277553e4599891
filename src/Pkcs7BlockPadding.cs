/// <summary>
/// Copies the input range into a new array and appends padLength bytes, each holding padLength.
/// </summary>
internal sealed class Pkcs7Padding : BlockPadding
{
    public Pkcs7Padding()
    {
    }

    public override byte[] Pad(int blockSize, byte[] data, int offset, int count)
    {
        // Whole-block input still gets a full block of padding: with blockSize 8, count 16 gives 8
        // and count 5 gives 3.
        int padLength = blockSize - count % blockSize;
        return fws(data, offset, count, padLength);
    }

    public override byte[] Pad(byte[] data, int offset, int count, int padLength)
    {
        byte[] result = new byte[count + padLength];
        System.Buffer.BlockCopy(data, offset, result, 0, count);
        for (int i = 0; i < padLength; i++)
        {
            result[count + i] = (byte)padLength;
        }

        return result;
    }
}
