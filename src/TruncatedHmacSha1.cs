/*
 * HMAC-SHA1 whose reported size in bits can be chosen; HashFinal passes the full digest and
 * HashSize / 8 bytes to HashUtil.dew, whose result becomes the hash.
 */
using System.Security.Cryptography;

internal sealed class TruncatedHmacSha1 : HMACSHA1
{
    private readonly int hashSize;

    public override int HashSize => hashSize;

    public TruncatedHmacSha1(byte[] key)
        : base(key)
    {
        // Without a size argument, the base size is kept.
        hashSize = base.HashSize;
    }

    public TruncatedHmacSha1(byte[] key, int size)
        : base(key)
    {
        hashSize = size;
    }

    protected override byte[] HashFinal()
    {
        return HashUtil.dew(base.HashFinal(), HashSize / 8);
    }
}
