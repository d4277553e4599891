/*
 * Unit tests for driver data types that need no device: CRC-16 under both polynomials, parsing a
 * Record at an offset inside a memory block, and loading and interpolating a SampleTable from a
 * file path. AnalyzerPlatformTests then checks marker files, an offline driver and a disposed
 * driver.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

public class DriverTypesTests
{
	/// <summary>
	/// Reflected CRC-16 worked bit by bit, starting from 0 with no final XOR.
	/// </summary>
	private static ushort BitwiseCrc(byte[] data, int polynomial)
	{
		// Each byte is XORed into the low end. Each of the eight shifts right XORs in the
		// polynomial whenever a one bit falls out.
		int crc = 0;
		foreach (byte b in data)
		{
			crc ^= b;
			for (int bit = 0; bit < 8; bit++)
			{
				crc = (crc & 1) != 0 ? crc >> 1 ^ polynomial : crc >> 1;
			}
		}
		// Truncates to 16 bits.
		return (ushort)crc;
	}

	[Fact]
	public void Crc16MatchesBothPolynomials()
	{
		byte[] data = Encoding.ASCII.GetBytes("123456789");
		// The default polynomial must give 0xBB3D for the ASCII digits 1 to 9. The 0xEFA5 variant
		// is checked against the bitwise reference, and must give a different result.
		Assert.Equal((ushort)0xBB3D, new Crc16Calculator(CrcPolynomial.Default).ComputeChecksum(data, 0));
		Assert.Equal(BitwiseCrc(data, 0xEFA5), new Crc16Calculator(CrcPolynomial.CRC16_EFA5).ComputeChecksum(data, 0));
		Assert.NotEqual(new Crc16Calculator(CrcPolynomial.Default).ComputeChecksum(data, 0), new Crc16Calculator(CrcPolynomial.CRC16_EFA5).ComputeChecksum(data, 0));
	}

	[Fact]
	public void RecordParsesFromMemoryBlock()
	{
		// Relative to offset 10, the block holds: type at +0, number at +1, count at +2, points at
		// +6, start at +9, step at +13, offset at +17 and name at +19. The multi-byte fields are
		// in host byte order. The values at +4 and +8 are not asserted.
		byte[] block = new byte[64];
		block[10] = (byte)PacketType.Channel;
		block[11] = 3;
		BitConverter.GetBytes((ushort)100).CopyTo(block, 12);
		BitConverter.GetBytes((ushort)64).CopyTo(block, 14);
		BitConverter.GetBytes((ushort)40).CopyTo(block, 16);
		block[18] = 5;
		BitConverter.GetBytes(433050u).CopyTo(block, 19);
		BitConverter.GetBytes(12500u).CopyTo(block, 23);
		BitConverter.GetBytes((ushort)32).CopyTo(block, 27);
		Encoding.ASCII.GetBytes("GARAGE").CopyTo(block, 29);
		Record record = new Record(ref block, 10, PacketType.Channel);
		Assert.Equal("GARAGE", record.GetName());
		Assert.Equal(3, record.GetNumber());
		Assert.Equal(100, record.GetCount());
		Assert.Equal(40, record.GetPointCount());
		Assert.Equal(433050u, record.GetStartFrequency());
		Assert.Equal(12500u, record.GetStepFrequency());
		Assert.Equal(32, record.GetOffset());
	}

	[Fact]
	public void CalibrationTableLoadsFromLinuxPathAndInterpolates()
	{
		string folder = Path.Combine(Path.GetTempPath(), "tables");
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, "antenna.cal");
		// After the looked-up header come the points 10→2 and 13→8. The extra -3 on the second
		// line is tolerated.
		File.WriteAllText(path, StringLookup.cqu(-1873794733) + "\n10 2\n13 8 -3\n");
		SampleTable table = new SampleTable();
		Assert.True(table.Load(path));
		Assert.Equal("ANTENNA.CAL".Replace(StringLookup.cqu(-1873794696), string.Empty), table.GetSourceName());
		// Interpolation is linear, at 2 per unit: 11 gives 4 and 12 gives 6. Past the last point
		// the value stays at 8. Below the first point it is 0.
		Assert.Equal(4f, table.GetValue(11));
		Assert.Equal(6f, table.GetValue(12));
		Assert.Equal(8f, table.GetValue(6000));
		Assert.Equal(0f, table.GetValue(3));
		// A line with only a frequency makes the load fail and leaves the table unloaded.
		File.WriteAllText(path, StringLookup.cqu(-1873794733) + "\n10\n");
		Assert.False(table.Load(path));
		Assert.False(table.IsLoaded());
		// A blank line between points, a header alone, and an empty file are all refused.
		foreach (string refused in new[] { StringLookup.cqu(-1873794733) + "\n10 2\n\n13 8\n", StringLookup.cqu(-1873794733), string.Empty })
		{
			File.WriteAllText(path, refused);
			Assert.False(table.Load(path));
		}
	}
}

public class AnalyzerPlatformTests
{
	[Fact]
	public void MarkerFileChecksReadTheirOwnSubstring()
	{
		// The marker file holds x followed by the looked-up text. The first check must pass and
		// the second must fail. The first must still pass after the file is deleted.
		System.IO.File.WriteAllText(StringLookup.GetString(-1377236624), "x" + StringLookup.GetString(-1377236590));
		Assert.True(Analyzer.HasMarkerFileOne());
		Assert.False(Analyzer.HasMarkerFileTwo());
		System.IO.File.Delete(StringLookup.GetString(-1377236624));
		Assert.True(Analyzer.HasMarkerFileOne());
	}

	[Fact]
	public void OfflineDriverWithoutSweepGivesFloorAndSkipsMissingRegistryKey()
	{
		using (Analyzer analyzer = new Analyzer(true, false, false))
		{
			// With no sweep, channel power falls back to the minimum amplitude.
			Assert.Equal(analyzer.GetMinimumAmplitude(), analyzer.MeasureChannelPower(0, 100, 200, TraceData.Marker.None, TraceData.ScaleUnit.DBM));
			analyzer.ScanRegistry();
		}
	}

	[Fact]
	public void DisposedDriverClosesWithoutThrowing()
	{
		// ClosePort and WriteBytes after Dispose must not throw.
		Analyzer analyzer = new Analyzer(true, false, false);
		analyzer.Dispose();
		analyzer.ClosePort(true);
		analyzer.WriteBytes(new byte[1], 1);
	}
}
