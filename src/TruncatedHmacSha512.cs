/*
 * Provides an HMAC-SHA512 that reports a chosen hash size in bits and finishes by passing the full
 * digest and that size in bytes to HashUtil.dew.
 */
using System.Security.Cryptography;

internal sealed class TruncatedHmacSha512 : HMACSHA512
{
	private readonly int hashSize;

	public TruncatedHmacSha512(byte[] key)
		: base(key)
	{
		hashSize = base.HashSize;
	}

	public TruncatedHmacSha512(byte[] key, int haSize)
		: base(key)
	{
		hashSize = haSize;
	}

	public override int HashSize
	{
		get
		{
			return hashSize;
		}
	}

	protected override byte[] HashFinal()
	{
		// HashSize is in bits: 256 passes 32, and the one-argument constructor's 512 passes 64.
		return HashUtil.dew(base.HashFinal(), HashSize / 8);
	}
}
