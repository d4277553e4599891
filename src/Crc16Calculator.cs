/// <summary>
/// Builds a 256-entry lookup table for a reflected CRC-16 and runs it byte by byte over the tail of
/// an array; the enum picks one of the two polynomials.
/// </summary>
internal enum CrcPolynomial
{
    Default,
    CRC16_EFA5
}

internal sealed class Crc16Calculator
{
    private ushort[] table = new ushort[256];
    public Crc16Calculator() : this(CrcPolynomial.Default)
    {
    }

    public Crc16Calculator(CrcPolynomial polynomial)
    {
        // Reflected CRC-16 with polynomial 0xA001 (40961), or 0xEFA5 for CRC16_EFA5, starting from
        // 0, with no final XOR.
        int constant = polynomial == CrcPolynomial.CRC16_EFA5 ? 0xEFA5 : 40961;
        for (ushort index1 = 0; (int)index1 < this.table.Length; ++index1)
        {
            ushort num1 = 0;
            ushort num2 = index1;
            for (byte index2 = 0; index2 < (byte)8; ++index2)
            {
                // Checks the low bit of num1 XOR num2; both are non-negative, so % 2 gives 0 or 1.
                // With 0xA001, entry 1 passes through 0xA001 and 0xF001 and ends at 0xC0C1 after
                // eight steps.
                if (((int)num1 ^ (int)num2) / 1 % 2 != 0)
                    num1 = (ushort)((int)num1 >> 1 ^ constant);
                else
                    num1 >>= 1;
                num2 >>= 1;
            }
            this.table[(int)index1] = num1;
        }
    }

    public ushort ComputeChecksum(byte[] _data, int _offset)
    {
        ushort num = 0;
        // Covers every byte from _offset to the end of the array; an _offset equal to the length
        // leaves the starting value 0.
        for (int index = _offset; index < _data.Length; ++index)
        {
            byte index1 = (byte)((uint)num ^ (uint)_data[index]);
            num = (ushort)((int)num >> 8 ^ (int)this.table[index1]);
        }
        return num;
    }

    public byte[] ComputeChecksumBytes(byte[] data, int offset)
    {
        // The two bytes come out in the platform's byte order, as BitConverter.IsLittleEndian
        // reports it.
        return System.BitConverter.GetBytes(this.ComputeChecksum(data, offset));
    }
}
