/*
 * Computes a table-driven CRC-32, building the 256-entry lookup table once per instance.
 */
using System;

internal sealed class Crc32
{
	private uint[] table;

	public Crc32()
	{
		// Polynomial constant used with right shifts, least significant bit first. Each table
		// entry is one byte run through eight shift-and-xor steps.
		uint num = 3988292384u;
		table = new uint[256];
		uint num2 = 0u;
		for (uint num3 = 0u; num3 < table.Length; num3++)
		{
			num2 = num3;
			for (int num4 = 8; num4 > 0; num4--)
			{
				if ((num2 & 1) == 1)
				{
					num2 = (num2 >> 1) ^ num;
				}
				else
				{
					num2 >>= 1;
				}
			}
			table[num3] = num2;
		}
	}

	public uint ComputeChecksum(byte[] bytes)
	{
		// Starts at all ones and inverts at the end, so empty input returns ~0xFFFFFFFF = 0.
		uint num = uint.MaxValue;
		for (int i = 0; i < bytes.Length; i++)
		{
			byte b = (byte)((num & 0xFFu) ^ bytes[i]);
			num = (num >> 8) ^ table[b];
		}
		return ~num;
	}

	public byte[] ComputeHashBytes(byte[] bytes)
	{
		// The bytes come out in the machine's byte order, least significant first on little-endian
		// hardware.
		return BitConverter.GetBytes(ComputeChecksum(bytes));
	}
}
