/*
 * Drives SweepProcessor through its ScanState. Each test fills the SampleBuffer with known sweeps,
 * sets sweep and display settings on the state, picks a trace mode, and reads the resulting
 * ExportBundle for traces, markers, waterfall image, channel bars or history rows. Levels undoes
 * the constructor's calibration so results compare directly with sweep levels. The last test runs
 * the worker thread, feeding it through the input queue and watching its output queue.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Threading;
using Xunit;

public class SweepProcessorTests
{
	/// <summary>
	/// The worker reads sweeps from this queue; only the worker test puts items on it.
	/// </summary>
	private readonly ConcurrentQueue<object> input = new ConcurrentQueue<object>();

	private readonly SampleBuffer buffer = new SampleBuffer(0);

	private readonly SweepProcessor processor;

	private readonly ScanState state;

	/// <summary>
	/// xUnit builds a fresh instance for each test, so the buffer, processor and state are never
	/// carried between tests.
	/// </summary>
	public SweepProcessorTests()
	{
		processor = new SweepProcessor(input, new CommandQueue(), buffer);
		state = processor.GetState();
		// One screen unit per MHz across; y is 50 minus the level.
		state.SetCalibration(1f, 1f, 0f, 0f, 0f, 0f);
	}

	private void Sweeps(double start, double step, params float[][] sweeps)
	{
		foreach (float[] levels in sweeps)
		{
			buffer.AddSweep(SweepModelTests.Curve(start, step, levels));
		}
		// The state receives the last point index, the sweep length minus one, and REPLAY mode.
		state.SetSweepInfo(TraceData.SweepMode.REPLAY, start, (ushort)(sweeps[0].Length - 1), step, 0f, TraceData.AppMode.MODE_SPECTRUM_ANALYZER);
	}

	private void Show(bool realtime, bool average, bool max, uint sweepCode)
	{
		// Only the realtime, average and max flags and the sweep code vary between tests; every
		// other setting stays fixed.
		state.ApplyModeSettings(realtime, average, max, false, false, 0, sweepCode, true, true, false, false, false, 0f, TraceData.Marker.MAX);
	}

	private ExportBundle Snapshot()
	{
		Assert.True(state.TryBuildSnapshot(out ExportBundle bundle, false));
		return bundle;
	}

	private static float[] Levels(ExportBundle bundle, TraceData.Marker kind)
	{
		// Turns screen y back into a level as 50 - y, taking the trace stored at the Marker's
		// index in the point arrays.
		return bundle.GetFrame().GetPoints()[(int)kind].GetY().Select(y => 50f - y).ToArray();
	}

	[Fact]
	public void KnownPeakLandsInMaxTraceAndMarkerTable()
	{
		// Max-hold keeps the -20 at point 3, while realtime shows the newest sweep's -80; MIN is
		// not enabled, so its entry is null.
		Sweeps(100, 1, new float[] { -90, -90, -90, -90, -90 }, new float[] { -90, -90, -90, -20, -90 }, new float[] { -80, -80, -80, -80, -80 });
		Show(true, false, true, 3);
		// Only channel 0 is enabled, on the MAX trace, so marker 0 reports the peak at 100 + 3 × 1
		// = 103 with level -20.
		state.SetChannelData(new bool[10] { true, false, false, false, false, false, false, false, false, false }, new double[10], TraceData.Marker.MAX, true, new ushort[10], new bool[10], new double[10], new bool[10], new double[10]);
		processor.SetTraceMode(2);
		ExportBundle bundle = Snapshot();
		Assert.Equal(-20f, Levels(bundle, TraceData.Marker.MAX)[3]);
		Assert.Equal(-80f, Levels(bundle, TraceData.Marker.REALTIME)[3]);
		Assert.Null(bundle.GetFrame().GetPoints()[(int)TraceData.Marker.MIN]);
		Assert.Equal(103.0, bundle.GetMarkers().GetFrequency(0));
		Assert.Equal(-20f, bundle.GetMarkers().GetValue(0, TraceData.Marker.MAX));
	}

	[Fact]
	public void AverageTraceAveragesTheSweepWindow()
	{
		// With sweep code 3, the average covers the last three sweeps: (-70 - 80 - 90) / 3 = -80
		// and (-70 - 80 - 60) / 3 = -70; the first sweep's -10s are left out.
		Sweeps(100, 1, new float[] { -10, -10 }, new float[] { -70, -70 }, new float[] { -80, -80 }, new float[] { -90, -60 });
		Show(false, true, false, 3);
		processor.SetTraceMode(3);
		Assert.Equal(new float[] { -80, -70 }, Levels(Snapshot(), TraceData.Marker.AVERAGE));
	}

	[Fact]
	public void WaterfallRowColoursFollowLevels()
	{
		Sweeps(100, 1, new float[] { -100, -100, -100 }, new float[] { -100, -100, -100 }, new float[] { -100, -40, -100 });
		Show(true, false, false, 1);
		state.ApplyDisplayState(true, 3, 0, 50f, -140f, false, false, false, 0f);
		processor.SetTraceMode(2);
		Bitmap image = Snapshot().GetImage();
		Assert.Equal(new Size(3, 3), image.Size);
		// Row 0 holds the newest sweep: its -40 point paints redder than the -100 points, and
		// every -100 point gets the same colour.
		Assert.True(image.GetPixel(1, 0).R > image.GetPixel(0, 0).R);
		Assert.Equal(image.GetPixel(0, 0), image.GetPixel(1, 1));
		Assert.True(processor.CompleteSweep());
		// After CompleteSweep, the snapshot built with true keeps the same colour for that point.
		Assert.True(state.TryBuildSnapshot(out ExportBundle last, true));
		Assert.Equal(image.GetPixel(1, 0), last.GetImage().GetPixel(1, 0));

		// Live and filtered, the newest row is the running maximum of every stored sweep.
		state.SetSweepInfo(TraceData.SweepMode.LIVE, 100, 2, 1, 0f, TraceData.AppMode.MODE_SPECTRUM_ANALYZER);
		// Only the filter flag differs from the replay display settings.
		state.ApplyDisplayState(true, 3, 0, 50f, -140f, false, false, true, 0f);
		processor.SetResetPending(false);
		processor.SetTraceMode(0);
		image = Snapshot().GetImage();
		Assert.True(image.GetPixel(1, 0).R > image.GetPixel(0, 0).R);
	}

	[Fact]
	public void ChannelBarsFor24GHzSweep()
	{
		float[] levels = Enumerable.Repeat(-90f, 13).ToArray();
		levels[5] = -30f;
		// 13 points 5 apart run from 2412 to 2412 + 12 × 5 = 2472; bar 5 sits at 2412 + 5 × 5 =
		// 2437 and carries the -30 level.
		Sweeps(2412, 5, levels);
		Show(true, false, false, 1);
		processor.SetTraceMode(0);
		processor.ApplyPointLists(0);
		ZedGraph.PointPairList bars = Snapshot().GetAuxTrace();
		Assert.Equal(13, bars.Count);
		Assert.Equal(2437.0, bars[5].X);
		Assert.Equal(-30.0, bars[5].Y);
		Assert.Equal(2472.0, bars[12].X);
	}

	[Fact]
	public void ReplayedHistoryHasOneRowPerSweep()
	{
		Sweeps(100, 1, new float[] { -90, -80 }, new float[] { -70, -60 }, new float[] { -50, -40 });
		state.SetGain(2);
		// Three sweeps give two rows, newest first: row 0 starts at -50 and row 1 at -70; the
		// oldest sweep is left out.
		processor.SendTraceHistory(2);
		Assert.True(state.TryBuildAnnotations(out ExportBundle bundle));
		var rows = bundle.GetAnnotations().GetRows();
		Assert.Equal(2, rows.Count);
		Assert.Equal(-50.0, rows[0][0].Y);
		Assert.Equal(-70.0, rows[1][0].Y);
	}

	[Fact]
	public void LongSweepIsReducedAcrossItsWholeSpan()
	{
		float[] levels = Enumerable.Repeat(-90f, 2000).ToArray();
		levels[1900] = -10f;
		Sweeps(0, 1, levels);
		Show(true, false, false, 1);
		processor.SetTraceMode(0);
		ExportBundle bundle = Snapshot();
		float[] reduced = Levels(bundle, TraceData.Marker.REALTIME);
		// 2000 points come down to 999, yet the single -10 spike at 1900 survives, still placed
		// within 5 of x = 1900.
		Assert.Equal(999, reduced.Length);
		float[] x = bundle.GetFrame().GetPoints()[0].GetX();
		Assert.InRange(x[Array.IndexOf(reduced, reduced.Max())], 1895f, 1905f);
		Assert.Equal(-10f, reduced.Max());
	}

	[Fact]
	public void WorkerProcessesLiveSweepsUntilPaused()
	{
		// A two-point LIVE sweep from 100; the worker turns each input item into output until
		// paused.
		state.SetSweepInfo(TraceData.SweepMode.LIVE, 100, 1, 1, 0f, TraceData.AppMode.MODE_SPECTRUM_ANALYZER);
		Show(true, false, false, 1);
		processor.StartWorker();
		try
		{
			input.Enqueue(SweepModelTests.Curve(100, 1, -60, -30));
			Assert.True(SpinWait.SpinUntil(() => processor.GetOutputQueue().Count > 0, 2000));
			Assert.Equal(-30f, Levels(Snapshot(), TraceData.Marker.REALTIME)[1]);
			processor.PauseWorker();
			// While paused, this item yields no output within 300 ms; after resuming it goes
			// through and the output passes one.
			input.Enqueue("paused");
			Thread.Sleep(300);
			Assert.Single(processor.GetOutputQueue());
			processor.ResumeWorker();
			Assert.True(SpinWait.SpinUntil(() => processor.GetOutputQueue().Count > 1, 2000));
		}
		finally
		{
			// Stopping in finally keeps the worker thread from outliving a failed assertion.
			processor.StopWorker();
		}
	}
}
