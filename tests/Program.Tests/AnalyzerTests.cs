using System.Linq;
using System.Threading;
using Xunit;

public class AnalyzerTests : ConnectedDevice
{
	[Fact]
	public void ModelTextsFollowModelAndUnlockState()
	{
		Assert.Equal(StringLookup.GetString(-1377232326), Analyzer.GetModelText(TraceData.DeviceModel.MODEL_WSUB3G, true, true, true));
		Assert.Equal(StringLookup.GetString(-1377232339), Analyzer.GetModelText(TraceData.DeviceModel.MODEL_WSUB3G, false, true, true));
		Assert.Equal(StringLookup.GetString(-1377232331), Analyzer.GetModelText(TraceData.DeviceModel.MODEL_WSUB3G, false, false, true));
		Assert.Equal(StringLookup.GetString(-1377228894), Analyzer.GetModelText(TraceData.DeviceModel.MODEL_WSUB3G, true, true, false));
		Assert.Equal(StringLookup.GetString(-1377232289), Analyzer.GetMainModelText());
		Assert.Equal(StringLookup.GetString(-1377232258), Analyzer.GetExpansionModelText());
		Assert.Equal(StringLookup.GetString(-1377229655), Analyzer.GetFamilyName());
	}

	[Fact]
	public void SerialsAreFormattedAndValidated()
	{
		string separator = StringLookup.GetString(-1377277792);
		// Sixteen characters are split into groups of four joined by the looked-up separator. Five
		// characters give an empty string.
		Assert.Equal("1234" + separator + "5678" + separator + "9ABC" + separator + "DEF0", Analyzer.FormatSerial("123456789ABCDEF0"));
		Assert.Equal(string.Empty, Analyzer.FormatSerial("12345"));
		Assert.True(Analyzer.IsValidSerial());
		Assert.Equal("00042", Analyzer.GetSerialSuffix(false));
		Analyzer.SetSerialNumber("123456789ABCDEF0");
		Assert.False(Analyzer.IsValidSerial());
	}

	[Fact]
	public void MissingOptionsFollowFirmwareThresholds()
	{
		// SendReset makes the driver identify again, and the wait on GetSerialNumber confirms that
		// the new firmware text was read. Firmware 03.35 reports no missing options, while 03.45
		// does.
		Device.Firmware = "03.35";
		Analyzer.SendReset();
		Assert.True(Until(() => Analyzer.GetSerialNumber() == "03.35"));
		Assert.True(Analyzer.SupportsOptions());
		Assert.False(Analyzer.HasMissingOptions());
		Device.Firmware = "03.45";
		Analyzer.SendReset();
		Assert.True(Until(() => Analyzer.GetSerialNumber() == "03.45"));
		Assert.True(Analyzer.HasMissingOptions());
	}

	[Fact]
	public void FirmwareIdComparesAsVersionAndClosedPortHasNone()
	{
		// The fixture runs firmware 03.45, so 3.45 passes and 3.46 does not.
		Assert.True(Analyzer.IsSerialAtLeast(3.45));
		Assert.False(Analyzer.IsSerialAtLeast(3.46));
		Assert.False(Analyzer.IsFirmwareCompatible());
		string logged = string.Empty;
		Analyzer.AddNotified((sender, e) => logged += ((LogEventArgs)e).GetText());
		// Once the port is closed, the comparison fails and a looked-up placeholder is returned.
		// The log handler must not see any text containing Exception.
		Analyzer.ClosePort(false);
		Assert.False(Analyzer.IsSerialAtLeast(1.0));
		Assert.Equal(StringLookup.GetString(-1377259166), Analyzer.GetSerialNumber());
		Assert.DoesNotContain("Exception", logged);
	}

	/// <summary>
	/// Builds a ten-byte request: key index, 0x55, then 1 to 8, each XORed with the low byte of the
	/// CRC-16 of those plain bytes. A nonzero corrupt changes that mask, so the check no longer
	/// matches.
	/// </summary>
	private static byte[] Request(byte keyIndex, byte corrupt)
	{
		byte[] decoded = { keyIndex, 0x55, 1, 2, 3, 4, 5, 6, 7, 8 };
		byte mask = (byte)(new Crc16Calculator().ComputeChecksum(decoded, 0) ^ corrupt);
		return decoded.Select(b => (byte)(b ^ mask)).ToArray();
	}

	[Fact]
	public void UnlockRefusesCorruptRequestAndDeviceKeepsOptions()
	{
		// Both a corrupted mask and a nine-byte request are refused. After 200 ms, no command with
		// the looked-up prefix may have reached the device.
		Assert.False(Analyzer.Unlock(Request(2, 1), new byte[8]));
		Assert.False(Analyzer.Unlock(new byte[9], new byte[8]));
		Thread.Sleep(200);
		Assert.DoesNotContain(Device.Commands.ToArray(), c => c.StartsWith(StringLookup.GetString(-1377232498)));
		Assert.True(Analyzer.Unlock(Request(2, 0), new byte[8]));
		Assert.True(Until(() => Device.Commands.ToArray().Any(c => c.StartsWith(StringLookup.GetString(-1377232444)))));
		Assert.False(Analyzer.IsUnlocked());
		Assert.False(Analyzer.IsVerified());
	}
}
