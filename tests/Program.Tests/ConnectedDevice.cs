extern alias device;
using System;
using System.Threading;
using Xunit;
using DeviceSimulator = device::DeviceSimulator;

/// <summary>
/// The driver connected to the device stand-in on a pseudo-terminal the way the wizard connects
/// it: found by the port scan, opened at 500000 baud, identified.
/// </summary>
[Collection("device")]
public abstract class ConnectedDevice : IDisposable
{
	internal readonly DeviceSimulator Device;

	internal readonly Analyzer Analyzer = new Analyzer(true, false, false);

	protected ConnectedDevice(string firmware = "03.45")
	{
		Device = new DeviceSimulator { Firmware = firmware };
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
	/// Polls the receive side of the driver (or of another one) until the condition holds, for up
	/// to five seconds.
	/// </summary>
	internal bool Until(Func<bool> condition, Analyzer other = null)
	{
		for (int i = 0; i < 100 && !condition(); i++)
		{
			(other ?? Analyzer).ReadResponse(true, out string _);
			Thread.Sleep(50);
		}
		return condition();
	}
}
