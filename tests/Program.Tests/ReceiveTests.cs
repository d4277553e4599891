using Xunit;

public class ReceiveTests : ConnectedDevice
{
	[Fact]
	public void IdentificationSetsModelFirmwareAndRange()
	{
		Assert.Equal(TraceData.DeviceModel.MODEL_WSUB1G_PLUS, Analyzer.GetDeviceModel());
		Assert.Equal(TraceData.DeviceModel.MODEL_6G_PLUS, Analyzer.GetSelectedModel());
		Assert.Equal("03.45", Analyzer.GetSerialNumber());
		Assert.True(Analyzer.IsSerialAtLeast(3.45));
		Assert.Equal(6100.0, Analyzer.GetStopFrequency());
		Assert.Equal(0xE0, Analyzer.GetOptionFlags());
	}

	[Fact]
	public void SweepReachesProcessorAndCommandQueue()
	{
		Device.SendSweep();
		Assert.True(Until(() => Analyzer.GetTraces().GetCount() > 0));
		CalibrationCurve sweep = Analyzer.GetTraces().GetSweep(0);
		Assert.Equal(112, sweep.GetPointCount());
		// The first sweep has 112 points, with its peak of -40 at 405, matched to one decimal
		// place.
		Assert.Equal(405.0, sweep.GetPosition(sweep.IndexOfMax()), 1);
		Assert.Equal(-40f, sweep.GetValue(sweep.IndexOfMax()));
		Analyzer.BeginAcquisition(false);
		// After settings announcing 30 points, the next sweep has 30 points and the maximum index
		// is 29.
		Device.Points = 30;
		Device.SendSettings();
		Device.SendSweep();
		Assert.True(Until(() => Analyzer.GetTraces().GetCount() > 0));
		Assert.Equal(30, Analyzer.GetTraces().GetSweep(0).GetPointCount());
		Assert.Equal(29, Analyzer.GetSweepSettings().GetMaxIndex());
	}

	[Fact]
	public void BootloaderLineReachesFirmwareUpdater()
	{
		string reported = null;
		Analyzer.AddWarned((sender, e) => reported = ((LogEventArgs)e).GetText());
		Analyzer.SendCommand(StringLookup.GetString(-1377291112));
		Assert.True(Until(() => reported != null));
		// The warning text must start with the same looked-up text that opens the header built by
		// ServerStandIn.Firmware.
		Assert.StartsWith(StringLookup.GetString(-1377255892), reported);
	}

	[Fact]
	public void MalformedLineIsSkippedAndReaderGoesOn()
	{
		// The non-numeric #CFG line must be skipped, so that the #SN line after it is still
		// parsed.
		Device.SendLine("#CFG:not,a,number");
		Device.SendLine("#SN:" + StringLookup.GetString(-1377268609) + "00077");
		Assert.True(Until(() => Analyzer.GetMainboardSerial().EndsWith("0077")));
	}
}
