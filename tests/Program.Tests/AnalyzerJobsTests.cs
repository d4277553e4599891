extern alias device;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using DeviceSimulator = device::DeviceSimulator;

/// <summary>
/// Analyzer's own jobs beyond the wizard, against the device stand-in.
/// </summary>
public class AnalyzerJobsTests : ConnectedDevice
{
	/// <summary>
	/// Waits until any logged command starts with the text looked up for key. The log is copied
	/// with ToArray before it is searched.
	/// </summary>
	private bool Received(DeviceSimulator device, int key)
	{
		return Until(() => device.Commands.ToArray().Any(command => command.StartsWith(StringLookup.GetString(key))));
	}

	[Fact]
	public void SweepSettingsComeBackAndSweepsArrive()
	{
		Analyzer.SetInputPath(TraceData.InputPath.LNA_25dB);
		Analyzer.BeginAcquisition(false);
		Analyzer.SetResolution(32);
		// Waits for more than one sweep, so that GetSweep(1) below exists.
		Assert.True(Until(() => Analyzer.GetTraces().GetCount() > 1));
		// The test expects one bin fewer than the 32 points set by SetResolution.
		Assert.Equal(31, Analyzer.GetBinCount());
		Assert.Equal(TraceData.InputPath.LNA_25dB, Analyzer.GetInputPath());
		Assert.Equal(32, Analyzer.GetTraces().GetSweep(1).GetPointCount());
		Analyzer.SendHold();
	}

	[Fact]
	public void RecordsAreReadSavedPerChannelAndReadBack()
	{
		Assert.Equal(0x5A, Analyzer.ReadStatusByte());
		Encoding.ASCII.GetBytes("SERIAL").CopyTo(Device.Memory, 200);
		Analyzer.RequestInfoField(InfoField.MAIN_SN);
		Assert.True(Until(() => Analyzer.frames[0].GetBytes()[200] == 'S'));
		// Adds a second record. Record 0, read back below, is expected to be named GARAGE.
		Device.StoreRecord(257, 2, "ROOF", 1, 600, 640);
		Assert.True(Analyzer.ReadAllRecords());
		Assert.Equal("GARAGE", Analyzer.GetRecord(0).GetName());
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		Assert.True(Analyzer.SaveRecords(0, folder));
		// Saving record 0 is expected to write exactly two files into the new empty folder.
		Assert.Equal(2, Directory.GetFiles(folder).Length);
		Assert.Equal(-63.5f, Analyzer.GetTraces().GetSweep(0).GetValue(599));
		SampleBuffer saved = new SampleBuffer(0);
		// LoadFile has four text outputs, and all of them are discarded here. The file is expected
		// to hold three sweeps.
		Assert.True(saved.LoadFile(Analyzer.GetLogEntry(0), out string _, out string _, out string _, out string _));
		Assert.Equal(3, saved.GetCount());
		Assert.Equal(40, saved.GetSweep(2).GetPointCount());
		Assert.Equal(-22.5f, saved.GetSweep(2).GetValue(1));
		Assert.Equal(400.09, saved.GetSweep(0).GetPosition(1), 6);
		Analyzer.GetPoller().SendTraceHistory(0);
		Assert.True(Analyzer.GetPoller().GetState().TryBuildAnnotations(out ExportBundle history));
		Assert.Equal(600, history.GetAnnotations().GetRows()[0].Count);
		// After command 255 is acknowledged, the driver is expected to hold no records, and asking
		// for index 0 gives null.
		Assert.True(Analyzer.SendAndAwaitReply(255));
		Assert.Equal(0, Analyzer.GetRecordCount());
		Assert.Null(Analyzer.GetRecord(0));
	}

	[Fact]
	public void SweepAndCalibrationFilesLoadBack()
	{
		// The thirteen levels run from -60 down to -72. With start 2412 and step 5, index 12 must
		// read back as -72 after the file round trip.
		float[] levels = Enumerable.Range(0, 13).Select(i => -60f - i).ToArray();
		Analyzer.ApplySweep(new CalibrationCurve(2412, 5, ref levels, DateTime.Now));
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".spectrum_analyzer");
		Assert.True(Analyzer.ExecuteSweep(path, false));
		Analyzer.GetTraces().Clear();
		Assert.True(Analyzer.LoadSweepFile(path));
		Assert.Equal(-72f, Analyzer.GetTraces().GetSweep(0).GetValue(12));
		// Loading the file also restores the measure mode and a start offset of 2412.
		Assert.Equal(TraceData.AppMode.MODE_WIFI_ANALYZER, Analyzer.GetMeasureMode());
		Assert.Equal(2412.0, Analyzer.GetStartOffset());
		string table = Path.GetTempFileName();
		// A comment line followed by three frequency and level pairs. Point 1 must therefore be at
		// frequency 150.
		File.WriteAllLines(table, new[] { "# frequency level", "100 -10", "150 -20", "200 -30" });
		Assert.True(Analyzer.LoadCalibrationFile(table));
		Assert.Equal(150.0, Analyzer.GetSignalMeter().GetPosition(1));
		// A path that does not exist gives false.
		Assert.False(Analyzer.LoadCalibrationFile(path + ".missing"));
	}

	[Fact]
	public void CalibrationConvergesOnCarrierAndFailsOutOfReach()
	{
		Assert.True(Analyzer.RunCalibrationCheck(true));
		Assert.Equal(Analyzer.CalibrationResult.OK, Analyzer.CalibrateChannel(112, 1));
		Assert.InRange(Device.FineCode, Device.TrueCode - 2, Device.TrueCode);
		Device.CarrierOffset = 0.2;
		Assert.Equal(Analyzer.CalibrationResult.FAILED, Analyzer.CalibrateChannel(112, 1));
	}

	[Fact]
	public void GeneratorCommandsAndTrackingReachTheDevices()
	{
		using (DeviceSimulator generatorDevice = new DeviceSimulator { ModelLabel = -1377229354 })
		using (Analyzer generator = new Analyzer(true, true, false))
		{
			generator.OpenPort(generatorDevice.PortName, 500000, false, false);
			Assert.True(Until(() => generator.IsRfGenerator(true), generator));
			generator.StartStream();
			generator.SendReadout();
			Assert.True(Received(generatorDevice, -1377235668));
			Assert.True(Received(generatorDevice, -1377235738));
			Analyzer.SetParent(generator);
			Assert.True(Analyzer.StartTracking(true));
			Assert.True(Analyzer.IsTracking());
			Assert.True(Until(() => Device.Commands.ToArray().Any(command => command.StartsWith("hmc1031: ") && command.Contains("@"))));
			Assert.True(Received(generatorDevice, -1377235734));
			Analyzer.StopTracking();
			Assert.False(Analyzer.IsTracking());
			Assert.True(Received(generatorDevice, -1377235674));
		}
	}
}
