extern alias device;
using System;
using System.Threading;
using Xunit;
using DeviceSimulator = device::DeviceSimulator;

/// <summary>
/// The driver against the device stand-in on a pseudo-terminal, connected the way the wizard
/// connects it.
/// </summary>
[Collection("device")]
public class ReceiveTests : IDisposable
{
	internal readonly DeviceSimulator Device = new DeviceSimulator();

	internal readonly Analyzer Analyzer = new Analyzer(true, false, false);

	public ReceiveTests()
	{
		Assert.True(Analyzer.ScanPorts(true));
		Assert.Contains(Device.PortName, Analyzer.GetPortNames());
		Analyzer.OpenPort(Device.PortName, 500000, false, false);
		Assert.True(Until(() => Analyzer.GetDetectedModel() != TraceData.DeviceModel.MODEL_NONE));
	}

	public void Dispose()
	{
		Analyzer.Dispose();
		Device.Dispose();
	}

	/// <summary>
	/// Polls the driver's receive side until the condition holds, for up to five seconds.
	/// </summary>
	internal bool Until(Func<bool> condition)
	{
		for (int i = 0; i < 100 && !condition(); i++)
		{
			Analyzer.lgc(true, out string _);
			Thread.Sleep(50);
		}
		return condition();
	}

	[Fact]
	public void IdentificationSetsModelFirmwareAndRange()
	{
		Assert.Equal(TraceData.DeviceModel.MODEL_WSUB1G_PLUS, Analyzer.GetDeviceModel());
		Assert.Equal(TraceData.DeviceModel.MODEL_6G_PLUS, Analyzer.GetSelectedModel());
		Assert.Equal("03.45", Analyzer.GetSerialNumber());
		Assert.True(Analyzer.IsSerialAtLeast(3.45));
		Assert.Equal(6100.0, Analyzer.GetStopFrequency());
		Assert.Equal(0xE0, Analyzer.GetOptionFlags());
		Assert.True(Analyzer.IsValidSerial());
	}

	[Fact]
	public void SweepReachesProcessorAndCommandQueue()
	{
		Device.SendSweep();
		Assert.True(Until(() => Analyzer.GetTraces().GetCount() > 0));
		CalibrationCurve sweep = Analyzer.GetTraces().GetSweep(0);
		Assert.Equal(112, sweep.GetPointCount());
		Assert.Equal(405.0, sweep.GetPosition(sweep.IndexOfMax()), 1);
		Assert.Equal(-40f, sweep.GetValue(sweep.IndexOfMax()));
		Analyzer.BeginAcquisition(false);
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
		Assert.StartsWith(StringLookup.GetString(-1377255892), reported);
	}

	[Fact]
	public void MalformedLineIsSkippedAndReaderGoesOn()
	{
		Device.SendLine("#CFG:not,a,number");
		Device.SendLine("#SN:" + StringLookup.GetString(-1377268609) + "00077");
		Assert.True(Until(() => Analyzer.GetMainboardSerial().EndsWith("0077")));
	}
}
