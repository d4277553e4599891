/*
 * Pads byte data PKCS#7-style: one Pad derives the pad count from the block size, and the other
 * copies the input and fills the tail with that count.
 */
using System;

internal sealed class Pkcs7Padding : BlockTransformBase
{
    public Pkcs7Padding()
    {
    }

    public override byte[] Pad(int blockSize, byte[] contents, int length, int totalSize)
    {
        // The count runs from 1 to blockSize and is never 0: blockSize 16 with totalSize 20 gives
        // 12, and with totalSize 32 gives 16.
        int padding = blockSize - ((totalSize % blockSize));
        return Transform(contents, length, totalSize, padding);
    }

    public override byte[] Pad(byte[] src, int srcOff, int length, int totalSize)
    {
        // Here totalSize is the pad count, not a total length.
        byte[] bts = new byte[length + totalSize];

        Buffer.BlockCopy(src, srcOff, bts, 0, length);

        for (int i = 0; i < totalSize; i++)
        {
            bts[length + i] = (byte)totalSize;
        }

        return bts;
    }
}
