/*
 * Checks the sweep data types on their own. CalibrationCurve holds one sweep as a start, a step
 * and one level per point. SampleBuffer stores sweeps, derives traces, max-hold and ranges from
 * them, and writes them to text and reads them back. CommandQueue builds a sweep point by point.
 * Curve is the shared builder, also used by SweepProcessorTests.
 */
using System;
using System.IO;
using Xunit;

public class SweepModelTests
{
	internal static CalibrationCurve Curve(double start, double step, params float[] levels)
	{
		// The timestamp is the current time, which the save test later compares after a round
		// trip.
		return new CalibrationCurve(start, step, ref levels, DateTime.Now);
	}

	[Fact]
	public void BufferDropsOldestSweepWhenFull()
	{
		// With capacity 2 the third sweep pushes out the first, so trace 0 is the -70/-60 sweep,
		// index 2 returns null, and max-hold point 1 is max(-60, -40) = -40.
		SampleBuffer buffer = new SampleBuffer(2);
		buffer.AddSweep(Curve(100, 1, -90, -80));
		buffer.AddSweep(Curve(100, 1, -70, -60));
		buffer.AddSweep(Curve(100, 1, -50, -40));
		Assert.Equal(2, buffer.GetSweepCount());
		Assert.Equal(-70f, buffer.GetTrace(0).GetValue(0));
		Assert.Null(buffer.GetTrace(2));
		Assert.Equal(-40f, buffer.GetMaxHold().GetValue(1));
	}

	[Fact]
	public void CorrectionAboveSixGigahertzFollowsInputPath()
	{
		// At 7420 on the LNA_25dB path, -3000 becomes -1850, a rise of 1150; on the
		// Attenuator_60dB path it comes back unchanged.
		Assert.Equal(-1850, TraceData.ApplyCorrection(7420, -3000, TraceData.InputPath.LNA_25dB));
		Assert.Equal(-3000, TraceData.ApplyCorrection(7420, -3000, TraceData.InputPath.Attenuator_60dB));
	}

	[Fact]
	public void MaxHoldOverRangeTakesEachPointsHighest()
	{
		SampleBuffer buffer = new SampleBuffer(0);
		buffer.AddSweep(Curve(100, 1, -90, -20, -70));
		buffer.AddSweep(Curve(100, 1, -30, -80, -70));
		buffer.AddSweep(Curve(100, 1, -10, -10, -10));
		// GetRange(0, 1) takes only the first two sweeps, point by point: max(-90,-30) = -30,
		// max(-20,-80) = -20, max(-70,-70) = -70; the third sweep's -10s are left out.
		CalibrationCurve range = buffer.GetRange(0, 1);
		Assert.Equal(new float[] { -30, -20, -70 }, new[] { range.GetValue(0), range.GetValue(1), range.GetValue(2) });
		// The outputs come back as the highest and lowest level over all three sweeps: -10 from
		// the third and -90 from the first.
		buffer.GetFrequencyRange(out double highest, out double lowest, null);
		Assert.Equal(-10.0, highest);
		Assert.Equal(-90.0, lowest);
	}

	[Fact]
	public void CurveInterpolatesAndFindsPeak()
	{
		// Points sit at 2400, 2400.5 and 2401. The peak -60 is at 2400.5. 2400.25 is halfway from
		// -80 to -60, giving -70, and 2400.75 is halfway from -60 to -70, giving -65. 2300 is
		// below the start and takes the first level, -80. The end is 2400 + 2 × 0.5.
		CalibrationCurve curve = Curve(2400, 0.5, -80, -60, -70);
		Assert.Equal(2400.5, curve.GetFullPeakPosition());
		Assert.Equal(-70.0, curve.InterpolateValue(2400.25), 3);
		Assert.Equal(-65.0, curve.InterpolateValue(2400.75), 3);
		Assert.Equal(-80.0, curve.InterpolateValue(2300), 3);
		Assert.Equal(2401.0, curve.GetEnd());
	}

	[Fact]
	public void PartialSweepSnapshotHoldsReceivedPoints()
	{
		CommandQueue queue = new CommandQueue();
		// Starts a four-point sweep at 100 with step 2; the snapshot keeps the two levels received
		// so far, with point 1 at 100 + 1 × 2 = 102, and the later -70 does not reach it.
		queue.Begin(100, 2, 4);
		queue.Add(-50);
		queue.Add(-60);
		CommandQueue snapshot = queue.GetSnapshot();
		queue.Add(-70);
		Assert.Equal(2, snapshot.GetCount());
		Assert.Equal(4, snapshot.GetPointCount());
		Assert.Equal(102.0, snapshot.GetPosition(1));
		Assert.Equal(-60f, snapshot.GetValue(1));
		// Removing index 0 shifts -60 to the front; Dequeue hands back the sweep with its two
		// filled points (-60, -70) and empties the queue.
		queue.RemoveAt(0);
		Assert.Equal(-60f, queue.GetValue(0));
		Assert.Equal(2, queue.Dequeue().GetFilledCount());
		Assert.Equal(0, queue.GetCount());
	}

	[Fact]
	public void SavedBufferLoadsBackEqual()
	{
		string path = Path.GetTempFileName();
		SampleBuffer buffer = new SampleBuffer(0);
		buffer.AddSweep(Curve(433.05, 0.0125, -101.5f, -40.25f));
		// A sweep built from a point count with no levels must also survive the save.
		buffer.AddSweep(new CalibrationCurve(433.05, 0.0125, 2));
		Assert.True(buffer.SaveFile(path, "header", "settings", null, "extra", "notes"));
		SampleBuffer loaded = new SampleBuffer(0);
		Assert.True(loaded.LoadFile(path, out string header, out string settings, out string extra, out string notes));
		Assert.Equal(new[] { "header", "settings", "extra", "notes" }, new[] { header, settings, extra, notes });
		Assert.Equal(2, loaded.GetCount());
		Assert.Equal(433.05, loaded.GetSweep(0).GetStart());
		Assert.Equal(-40.25f, loaded.GetSweep(0).GetValue(1));
		// Timestamps must match exactly after reloading.
		Assert.Equal(buffer.GetSweep(0).GetTimestamp(), loaded.GetSweep(0).GetTimestamp());
	}

	[Fact]
	public void MalformedFileIsRefusedAndBufferKept()
	{
		string path = Path.GetTempFileName();
		// A malformed sweep line makes LoadFile fail without touching the buffer: the header comes
		// back empty and the one earlier sweep stays.
		File.WriteAllLines(path, new[] { "h", "s", "e", "n", "1", "0;100;1;3;-10;-20" });
		SampleBuffer buffer = new SampleBuffer(0);
		buffer.AddSweep(Curve(100, 1, -90));
		Assert.False(buffer.LoadFile(path, out string header, out string _, out string _, out string _));
		Assert.Equal(string.Empty, header);
		Assert.Equal(1, buffer.GetCount());
	}
}
