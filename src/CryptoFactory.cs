/*
 * Supplies random bytes and new hash and HMAC objects through static methods. Each Create method
 * returns a new instance owned by the caller.
 */
using System.Security.Cryptography;

internal static class CryptoFactory
{
	/// <summary>
	/// One generator is created when the class is first used and is shared by every random-byte
	/// call.
	/// </summary>
	private static readonly RandomNumberGenerator rng = CreateRandomNumberGenerator();

	public static byte[] GenerateRandomBytes(int size)
	{
		// A size of 0 gives an empty array; a negative size throws when the array is allocated.
		byte[] array = new byte[size];
		FillRandomBytes(array);
		return array;
	}

	public static void FillRandomBytes(byte[] data)
	{
		rng.GetBytes(data);
	}

	public static RandomNumberGenerator CreateRandomNumberGenerator()
	{
		return RandomNumberGenerator.Create();
	}

	public static MD5 CreateMd5()
	{
		return MD5.Create();
	}

	public static SHA1 CreateSha1()
	{
		return SHA1.Create();
	}

	public static SHA256 CreateSha256()
	{
		return SHA256.Create();
	}

	public static SHA384 CreateSha384()
	{
		return SHA384.Create();
	}

	public static SHA512 CreateSha512()
	{
		return SHA512.Create();
	}

	public static RIPEMD160 CreateRipemd160()
	{
		return RIPEMD160.Create();
	}

	public static HMACMD5 CreateHmacMd5(byte[] key)
	{
		return new HMACMD5(key);
	}

	public static iu CreateTruncatedHmacMd5(byte[] key, int hashSize)
	{
		return new iu(key, hashSize);
	}

	public static HMACSHA1 CreateHmacSha1(byte[] key)
	{
		return new HMACSHA1(key);
	}

	public static TruncatedHmacSha1 CreateTruncatedHmacSha1(byte[] key, int hashSize)
	{
		return new TruncatedHmacSha1(key, hashSize);
	}

	public static HMACSHA256 CreateHmacSha256(byte[] key)
	{
		return new HMACSHA256(key);
	}

	public static qg CreateTruncatedHmacSha256(byte[] key, int hashSize)
	{
		return new qg(key, hashSize);
	}

	public static HMACSHA384 CreateHmacSha384(byte[] key)
	{
		return new HMACSHA384(key);
	}

	public static qf CreateTruncatedHmacSha384(byte[] key, int hashSize)
	{
		return new qf(key, hashSize);
	}

	public static HMACSHA512 CreateHmacSha512(byte[] key)
	{
		return new HMACSHA512(key);
	}

	/// <summary>
	/// hashSize is in bits, as TruncatedHmacSha512 expects.
	/// </summary>
	public static TruncatedHmacSha512 CreateTruncatedHmacSha512(byte[] key, int hashSize)
	{
		return new TruncatedHmacSha512(key, hashSize);
	}

	public static HMACRIPEMD160 CreateHmacRipemd160(byte[] key)
	{
		return new HMACRIPEMD160(key);
	}
}
