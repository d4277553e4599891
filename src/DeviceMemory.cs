/*
 * Device memory as the driver reads it: 4096-byte frames at fixed addresses, the records stored in
 * them, and the receive buffer that incoming bytes collect in. A record header is 32 bytes:
 *   0 type (PacketType), 1 number, 2-3 sweep count, 4-5 block length in bytes, 6-7 points per
 *   sweep, 8 sweeps per second, 9-12 start in kHz, 13-16 step in Hz, 17-18 offset of the first
 *   block in the record's first frame, 19-31 name (ASCII, zero padded).
 * Multi-byte fields are little-endian. Each sweep block starts with 0 and its length / 16, then one
 * byte per point holding the level in negative half dB.
 */
using System;
using System.Text;

/// <summary>
/// The type byte that starts a record in device memory. Sweep blocks start with 0, so a frame that
/// continues a record reads as Sweep; erased memory reads as None.
/// </summary>
internal enum PacketType : byte
{
    None = 255,
    Channel = 1,
    Sweep = 0,
    Noise = 2
}

internal sealed class Frame
{
    private uint address;

    private byte[] bytes = new byte[4096];

    public uint GetAddress()
    {
        return address;
    }

    public void SetAddress(uint value)
    {
        address = value;
    }

    public byte[] GetBytes()
    {
        return bytes;
    }
}

internal sealed class Record
{
    private PacketType type;

    private byte number;

    private ushort count;

    private ushort length;

    private ushort pointCount;

    private byte rate;

    private uint startFrequency;

    private uint stepFrequency;

    private ushort offset;

    private string name;

    public Record(ref byte[] bytes, uint offset, PacketType type)
    {
        int at = (int)offset;
        this.type = type;
        number = bytes[at + 1];
        count = BitConverter.ToUInt16(bytes, at + 2);
        length = BitConverter.ToUInt16(bytes, at + 4);
        pointCount = BitConverter.ToUInt16(bytes, at + 6);
        rate = bytes[at + 8];
        startFrequency = BitConverter.ToUInt32(bytes, at + 9);
        stepFrequency = BitConverter.ToUInt32(bytes, at + 13);
        this.offset = BitConverter.ToUInt16(bytes, at + 17);
        name = Encoding.ASCII.GetString(bytes, at + 19, 13).TrimEnd('\0');
    }

    public PacketType GetPacketType()
    {
        return type;
    }

    public byte GetNumber()
    {
        return number;
    }

    public ushort GetCount()
    {
        return count;
    }

    public ushort GetLength()
    {
        return length;
    }

    public ushort GetPointCount()
    {
        return pointCount;
    }

    public byte GetRate()
    {
        return rate;
    }

    public void SetRate(byte value)
    {
        rate = value;
    }

    /// <summary>
    /// In kHz.
    /// </summary>
    public uint GetStartFrequency()
    {
        return startFrequency;
    }

    /// <summary>
    /// In Hz.
    /// </summary>
    public uint GetStepFrequency()
    {
        return stepFrequency;
    }

    public ushort GetOffset()
    {
        return offset;
    }

    public string GetName()
    {
        return name;
    }

    public override string ToString()
    {
        return string.Format("{0} #{1} {2}: {3} x {4} points, {5} kHz + {6} Hz, {7}/s", type, number, name, count, pointCount, startFrequency, stepFrequency, rate);
    }
}

/// <summary>
/// One sweep block found in a frame: where it starts and its length.
/// </summary>
internal sealed class Fragment
{
    private uint offset;

    private int length;

    public Fragment(ref byte[] bytes, uint offset)
    {
        this.offset = offset;
        length = bytes[offset + 1] * 16;
    }

    public override string ToString()
    {
        return string.Format("block at {0}, {1} bytes", offset, length);
    }
}

/// <summary>
/// Bytes received and not yet taken apart, oldest first.
/// </summary>
internal sealed class FrameBuffer
{
    private byte[] data = new byte[8192];

    private int length;

    public int GetLength()
    {
        return length;
    }

    public void Append(byte[] bytes, int count)
    {
        if (length + count > data.Length)
        {
            Array.Resize(ref data, Math.Max(data.Length * 2, length + count));
        }
        Array.Copy(bytes, 0, data, length, count);
        length += count;
    }

    public ReadOnlySpan<byte> GetView()
    {
        return new ReadOnlySpan<byte>(data, 0, length);
    }

    /// <summary>
    /// Returns the first count bytes, and removes them unless keep is set.
    /// </summary>
    public byte[] Extract(int count, bool keep)
    {
        byte[] result = new byte[count];
        Array.Copy(data, result, count);
        if (!keep)
        {
            ConsumeData(count);
        }
        return result;
    }

    /// <summary>
    /// True when a line end (CR LF) starts at the index.
    /// </summary>
    public bool HasMarkerAt(int index)
    {
        return index + 1 < length && data[index] == 13 && data[index + 1] == 10;
    }

    public void ConsumeData(int count)
    {
        count = Math.Min(count, length);
        Array.Copy(data, count, data, 0, length - count);
        length -= count;
    }

    /// <summary>
    /// The index of the first line end, or -1.
    /// </summary>
    public int IndexOfMarker()
    {
        for (int i = 0; i + 1 < length; i++)
        {
            if (HasMarkerAt(i))
            {
                return i;
            }
        }
        return -1;
    }
}
