/*
 * Holds the latest sweep state that one side of the program writes and the display reads. Writers
 * take the syncRoot lock and copy incoming arrays into fixed buffers (10 channels, 5 mode flags, 4
 * toggles), while most getters read volatile fields without the lock. Large objects handed in by
 * UpdateScan, SetTraces and SetAnnotations are taken out once by TryBuildSnapshot or
 * TryBuildAnnotations, which clear them afterwards. Caught exceptions are appended to lastError
 * and read once through TakeLastError.
 */
using RFEDataUtilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class ScanState
{
	/// <summary>
	/// Written only by SetChannelData, together with the channel arrays and the start marker.
	/// </summary>
	private volatile bool hasSweepData;

	private MarkerTable markerTable;

	private PointPairList mainTrace;

	private PointPairList auxTrace;

	private volatile bool isBusy;

	private volatile float progress = 0f;

	/// <summary>
	/// This and the other channel arrays are created with length 10 in the constructor.
	/// SetChannelData refills them with Array.Copy, so they keep their identity and never hold a
	/// caller's array.
	/// </summary>
	private volatile bool[] channelEnabled;

	private volatile double[] channelValues;

	private volatile ushort[] channelCodes;

	private volatile bool[] channelFlags;

	private volatile double[] channelLevels;

	private volatile bool[] channelMasks;

	private volatile double[] channelOffsets;

	private volatile TraceData.Marker startMarker;

	private volatile TraceData.Marker stopMarker;

	private bool isPaused = false;

	private volatile bool[] toggleStates;

	/// <summary>
	/// Labels and traces are replaced together by SetTraces and dropped by ClearData.
	/// </summary>
	private List<string>[] traceLabels;

	private PointPairList[] traces;

	private bool isRecording = false;

	/// <summary>
	/// The index pair is written only by ApplyDisplayState.
	/// </summary>
	private volatile int firstIndex = 0;

	private volatile int lastIndex;

	/// <summary>
	/// Raised by every ApplyDisplayState call and read-and-cleared by TakePendingUpdate, so each
	/// display change is reported once.
	/// </summary>
	private volatile bool pendingUpdate = false;

	private volatile bool isLocked = false;

	private volatile bool isFiltered = false;

	private volatile bool isPeakHold = false;

	private volatile bool isInverted = false;

	/// <summary>
	/// The limit pair is reset to -1000/1000 on every ApplyDisplayState call. Only the setters
	/// change it between those calls.
	/// </summary>
	private volatile float minLimit = -1000f;

	private volatile float maxLimit = 1000f;

	private volatile float floorLevel = -140f;

	private volatile float span = 50f;

	private AnnotationSet annotations;

	private volatile ushort gain = 100;

	private volatile float leftMargin = 0f;

	private volatile float topMargin = 0f;

	private volatile float rightMargin;

	private volatile float bottomMargin = 0f;

	private volatile float paddingA = 0f;

	private volatile float paddingB;

	/// <summary>
	/// Guards the multi-field updates and the hand-off of frames, images, traces and annotations
	/// between writers and the export methods.
	/// </summary>
	private readonly object syncRoot;

	private SweepFrame sweepFrame;

	private Bitmap snapshotImage;

	/// <summary>
	/// updateCount counts every UpdateScan or SetTraces call. changeCount counts only calls that
	/// replaced data still holding non-null entries.
	/// </summary>
	private int changeCount = 0;

	private int updateCount = 0;

	private volatile float threshold = 50f;

	private volatile float reference = -140f;

	private volatile TraceData.SweepMode sweepMode;

	private volatile bool[] modeFlags;

	private volatile uint sweepCode = 0u;

	private volatile bool isEnabled = false;

	private volatile TraceData.ScaleUnit band;

	/// <summary>
	/// Start, step and stepCount together define the frequency range, and the band checks test
	/// them.
	/// </summary>
	private double stepFrequency = 0.0;

	private double startFrequency = 0.0;

	private ushort stepCount = 111;

	private float level = 0f;

	private TraceData.AppMode displayMode;

	/// <summary>
	/// Accumulates one line per caught exception until TakeLastError empties it.
	/// </summary>
	private string lastError = string.Empty;

    public ScanState()
	{
		this.syncRoot = new object();
		this.modeFlags = new bool[5];
		this.changeCount = 0;
		this.channelEnabled = new bool[10];
		this.channelValues = new double[10];
		this.channelFlags = new bool[10];
		this.channelLevels = new double[10];
		this.channelMasks = new bool[10];
		this.channelOffsets = new double[10];
		this.channelCodes = new ushort[10];
		this.toggleStates = new bool[4];
	}

    public bool GetHasSweepData()
	{
        return this.hasSweepData;
	}

	public bool GetIsBusy()
	{
		return this.isBusy;
	}

	public float GetProgress()
	{
		return this.progress;
	}

	/// <summary>
	/// Returns the internal array, not a copy, so later SetChannelData calls show through it.
	/// </summary>
	public double[] GetChannelValues()
	{
		return this.channelValues;
	}

	public TraceData.Marker GetStartMarker()
	{
		return this.startMarker;
	}

	public void SetStartMarker(TraceData.Marker marker)
	{
		this.startMarker = marker;
	}

	public TraceData.Marker GetStopMarker()
	{
		return this.stopMarker;
	}

	public void SetStopMarker(TraceData.Marker marker)
	{
		this.stopMarker = marker;
	}

	public bool GetIsPaused()
	{
		return this.isPaused;
	}

	public bool[] GetToggleStates()
	{
		return this.toggleStates;
	}

	public bool GetIsRecording()
	{
		return this.isRecording;
	}

	public int GetFirstIndex()
	{
		return this.firstIndex;
	}

	public int GetLastIndex()
	{
		return this.lastIndex;
	}

	/// <summary>
	/// Returns the flag and clears it, so a second call without an ApplyDisplayState in between
	/// returns false.
	/// </summary>
	public bool TakePendingUpdate()
	{
		lock (this.syncRoot)
		{
			bool result = this.pendingUpdate;
			this.pendingUpdate = false;
			return result;
		}
	}

	public bool GetIsLocked()
	{
		return this.isLocked;
	}

	public bool GetIsFiltered()
	{
		return this.isFiltered;
	}

	public bool GetIsPeakHold()
	{
		return this.isPeakHold;
	}

	public bool GetIsInverted()
	{
		return this.isInverted;
	}

	public float GetMinLimit()
	{
		return this.minLimit;
	}

	public void SetMinLimit(float value)
	{
		this.minLimit = value;
	}

	public float GetMaxLimit()
	{
		return this.maxLimit;
	}

	public void SetMaxLimit(float value)
	{
		this.maxLimit = value;
	}

	public float GetFloorLevel()
	{
		return this.floorLevel;
	}

	public void SetFloorLevel(float value)
	{
		this.floorLevel = value;
	}

	public float GetSpan()
	{
		return this.span;
	}

	public void SetSpan(float value)
	{
		this.span = value;
	}

	public ushort GetGain()
	{
		return this.gain;
	}

	public float GetLeftMargin()
	{
		return this.leftMargin;
	}

	public float GetTopMargin()
	{
		return this.topMargin;
	}

	public float GetRightMargin()
	{
		return this.rightMargin;
	}

	public float GetBottomMargin()
	{
		return this.bottomMargin;
	}

	public float GetPaddingA()
	{
		return this.paddingA;
	}

	public float GetPaddingB()
	{
		return this.paddingB;
	}

	public TraceData.SweepMode GetSweepMode()
	{
		return this.sweepMode;
	}

	public bool[] GetModeFlags()
	{
		return this.modeFlags;
	}

	public uint GetSweepCode()
	{
		return this.sweepCode;
	}

	public bool GetIsEnabled()
	{
		return this.isEnabled;
	}

	public TraceData.ScaleUnit GetBand()
	{
		return this.band;
	}

	public float GetThreshold()
	{
		return this.threshold;
	}

	public float GetReference()
	{
		return this.reference;
	}

	public double GetStartFrequency()
	{
		return this.startFrequency;
	}

	/// <summary>
	/// Derived as start plus step times stepCount. For example, start 2400, step 0.5 and 111 steps
	/// give 2455.5.
	/// </summary>
	public double GetStopFrequency()
	{
		return this.startFrequency + this.stepFrequency * (int)this.stepCount;
	}

	public float GetLevel()
	{
		return this.level;
	}

	public TraceData.AppMode GetDisplayMode()
	{
		return this.displayMode;
	}

	/// <summary>
	/// Returns every accumulated error line and empties the buffer, so HasNoError then reports
	/// true.
	/// </summary>
	public string TakeLastError()
	{
		string result = this.lastError;
		this.lastError = string.Empty;
		return result;
	}

	/// <summary>
	/// Disposes the snapshot image still held and drops the other references.
	/// </summary>
	~ScanState()
	{
		try
		{
			this.sweepFrame = null;
			if (this.snapshotImage != null)
			{
				this.snapshotImage.Dispose();
				this.snapshotImage = null;
			}
			this.markerTable = null;
			this.mainTrace = null;
			this.auxTrace = null;
			this.annotations = null;
			this.traces = null;
			this.traceLabels = null;
		}
		catch (Exception e)
		{
			this.AppendError("~uj(): Error: " + e.ToString());
		}
	}

	public bool HasNoError()
	{
		return string.IsNullOrEmpty(this.lastError);
	}

	private void AppendError(string message)
	{
		this.lastError = this.lastError + message + Environment.NewLine;
	}

	/// <summary>
	/// Only drops references and disposes nothing, because the snapshot image may now belong to a
	/// bundle just built from it.
	/// </summary>
	private void ClearData()
	{
		this.sweepFrame = null;
		this.markerTable = null;
		this.mainTrace = null;
		this.annotations = null;
		this.traces = null;
		this.traceLabels = null;
		this.snapshotImage = null;
	}

	/// <summary>
	/// With imageOnly, a bundle is built even when the image is null, so the result is true.
	/// Otherwise a bundle is built only from a frame with a usable point.
	/// </summary>
	public bool TryBuildSnapshot(out ExportBundle bundle, bool imageOnly)
	{
		bundle = null;
		try
		{
			lock (this.syncRoot)
			{
				if (imageOnly)
				{
					bundle = new ExportBundle(null, null, null, this.snapshotImage, null, null, null);
				}
				else if (this.sweepFrame != null && this.sweepFrame.GetPoints().Any((SweepPoint point) => point != null && point.GetFirstValidIndex() >= 0))
				{
					bundle = new ExportBundle(this.sweepFrame, this.markerTable, null, this.snapshotImage, null, this.mainTrace, this.auxTrace);
				}
				// Clearing runs whether or not a bundle was built, so held data is consumed by any
				// attempt; an image that no bundle took is disposed.
				if (bundle == null)
				{
					this.snapshotImage?.Dispose();
				}
				this.ClearData();
			}
		}
		catch (Exception e)
		{
			bundle = null;
			this.AppendError("mm(): Error: " + e.ToString());
		}
		return bundle != null;
	}

	public bool TryBuildAnnotations(out ExportBundle bundle)
	{
		bundle = null;
		try
		{
			lock (this.syncRoot)
			{
				// Requires at least one entry. Sweep data is cleared by this path too.
				if (this.annotations != null && this.annotations.GetRows().Count > 0)
				{
					bundle = new ExportBundle(null, null, null, null, this.annotations, null, null);
				}
				this.snapshotImage?.Dispose();
				this.ClearData();
			}
		}
		catch (Exception e)
		{
			bundle = null;
			this.AppendError("gu(): Error: " + e.ToString());
		}
		return bundle != null;
	}

	/// <summary>
	/// Clears all held data. The bundle is never assigned a non-null value here, so this always
	/// returns false unless it fails.
	/// </summary>
	public bool TryReset(out ExportBundle bundle)
	{
		bundle = null;
		try
		{
			lock (this.syncRoot)
			{
				this.snapshotImage?.Dispose();
				this.ClearData();
			}
		}
		catch (Exception e)
		{
			bundle = null;
			this.AppendError("am(): Error: " + e.ToString());
		}
		return bundle != null;
	}

	internal void UpdateScan(SweepFrame frame, MarkerTable markers, Bitmap image, PointPairList main, PointPairList aux)
	{
		try
		{
			lock (this.syncRoot)
			{
				this.updateCount++;
				// A replaced frame that still had non-null points counts as a change, which is
				// data overwritten before export.
				if (this.sweepFrame != null && this.sweepFrame.GetPoints().Any((SweepPoint point) => point != null))
				{
					this.changeCount++;
				}
				this.sweepFrame = frame;
				this.markerTable = markers;
				// The previous image is disposed before the new one is stored, because this class
				// owns it until an export hands it out.
				if (this.snapshotImage != null)
				{
					this.snapshotImage.Dispose();
					this.snapshotImage = null;
				}
				this.snapshotImage = image;
				this.mainTrace = main;
				this.auxTrace = aux;
			}
		}
		catch (Exception e)
		{
			this.AppendError("dg(): Error: " + e.ToString());
		}
	}

	internal void SetTraces(PointPairList[] newTraces, List<string>[] labels, PointPairList aux)
	{
		try
		{
			lock (this.syncRoot)
			{
				this.updateCount++;
				// Counted the same way as in UpdateScan, but for the trace array.
				if (this.traces != null && this.traces.Any((PointPairList trace) => trace != null))
				{
					this.changeCount++;
				}
				this.traceLabels = labels;
				this.traces = newTraces;
				this.auxTrace = aux;
			}
		}
		catch (Exception e)
		{
			this.AppendError("dr(): Error: " + e.ToString());
		}
	}

	internal void SetAnnotations(AnnotationSet value)
	{
		try
		{
			lock (this.syncRoot)
			{
				this.annotations = value;
			}
		}
		catch (Exception e)
		{
			this.AppendError("bx(): Error: " + e.ToString());
		}
	}

	internal void ApplySweepConfig(SweepConfig config)
	{
		try
		{
			lock (this.syncRoot)
			{
				// fStartMHZ is widened to double. Step, count and mode are taken directly.
				this.startFrequency = config.fStartMHZ;
				this.stepCount = config.FreqSpectrumSteps;
				this.stepFrequency = config.fStepMHZ;
				this.displayMode = config.eMode;
			}
		}
		catch (Exception e)
		{
			this.AppendError("dz(): Error: " + e.ToString());
		}
	}

	public int GetChangeCount()
	{
		int result;
		lock (this.syncRoot)
		{
			result = this.changeCount;
		}
		return result;
	}

	public void ResetCounters()
	{
		lock (this.syncRoot)
		{
			this.changeCount = 0;
			this.updateCount = 0;
		}
	}

	public void SetSweepInfo(TraceData.SweepMode mode, double start, ushort steps, double step, float newLevel, TraceData.AppMode appMode)
	{
		lock (this.syncRoot)
		{
			this.sweepMode = mode;
			this.startFrequency = start;
			this.stepCount = steps;
			this.stepFrequency = step;
			this.level = newLevel;
			this.displayMode = appMode;
		}
	}

	public void ApplyModeSettings(bool mode1, bool mode2, bool mode3, bool mode4, bool mode5, ushort bandValue, uint code, bool enabled, bool toggle1, bool toggle2, bool toggle3, bool toggle4, float newLevel, TraceData.Marker marker)
	{
		// The flag arrays are built outside the lock. Only the copies into the fixed buffers run
		// under it.
		bool[] flags = new bool[]
		{
			mode1,
			mode2,
			mode3,
			mode4,
			mode5
		};
		bool[] toggles = new bool[]
		{
			toggle1,
			toggle2,
			toggle3,
			toggle4
		};
		lock (this.syncRoot)
		{
			Array.Copy(flags, this.modeFlags, 5);
			Array.Copy(toggles, this.toggleStates, 4);
			this.band = (TraceData.ScaleUnit)bandValue;
			this.sweepCode = code;
			this.isEnabled = enabled;
			this.level = newLevel;
			this.stopMarker = marker;
		}
	}

	public void SetCalibration(float bottom, float padA, float left, float top, float right, float padB)
	{
		lock (this.syncRoot)
		{
			this.bottomMargin = bottom;
			this.paddingA = padA;
			this.leftMargin = left;
			this.topMargin = top;
			this.rightMargin = right;
			this.paddingB = padB;
		}
	}

	public void ApplyDisplayState(bool locked, int first, int last, float newThreshold, float newReference, bool inverted, bool peakHold, bool filtered, float newLevel)
	{
		lock (this.syncRoot)
		{
			this.isLocked = locked;
			this.firstIndex = first;
			this.lastIndex = last;
			this.minLimit = -1000f;
			this.maxLimit = 1000f;
			// The floor and span reset to -140 and 50 only when the inversion setting actually
			// flips. Otherwise they keep their set values.
			if (this.isInverted != inverted)
			{
				this.floorLevel = -140f;
				this.span = 50f;
			}
			this.isInverted = inverted;
			this.isPeakHold = peakHold;
			this.isFiltered = filtered;
			this.reference = newReference;
			this.threshold = newThreshold;
			this.pendingUpdate = true;
			this.level = newLevel;
		}
	}

	public void SetGain(ushort value)
	{
		lock (this.syncRoot)
		{
			this.gain = value;
		}
	}

	/// <summary>
	/// True only when stepCount is 27 and the start lies in the high band. IsBand13 works the same
	/// way with 12.
	/// </summary>
	public bool IsBand28()
	{
		return this.IsHighBand() && this.stepCount + 1 == 28;
	}

	public bool IsBand13()
	{
		return this.IsHighBand() && this.stepCount + 1 == 13;
	}

	public bool IsHighBand()
	{
		// Covers starts from 5160 up to, but not including, 5955. Starts at 5955 or above count as
		// ultra high instead.
		return !this.IsUltraHighBand() && this.startFrequency >= 5160.0;
	}

	public bool IsUltraHighBand()
	{
		return this.startFrequency >= 5955.0;
	}

	/// <summary>
	/// Every source array needs at least 10 elements, because Array.Copy throws for shorter or null
	/// arrays and the buffers then stay partly updated.
	/// </summary>
	public void SetChannelData(bool[] enabled, double[] values, TraceData.Marker marker, bool sweepData, ushort[] codes, bool[] flags, double[] levels, bool[] masks, double[] offsets)
	{
		lock (this.syncRoot)
		{
			Array.Copy(enabled, this.channelEnabled, 10);
			Array.Copy(values, this.channelValues, 10);
			Array.Copy(flags, this.channelFlags, 10);
			Array.Copy(levels, this.channelLevels, 10);
			Array.Copy(masks, this.channelMasks, 10);
			Array.Copy(offsets, this.channelOffsets, 10);
			Array.Copy(codes, this.channelCodes, 10);
			this.startMarker = marker;
			this.hasSweepData = sweepData;
		}
	}

	public void SetProgress(bool busy, float value)
	{
		lock (this.syncRoot)
		{
			this.isBusy = busy;
			this.progress = value;
		}
	}

	/// <summary>
	/// Returns 0 only when the array is null. A channel of 10 or more throws
	/// IndexOutOfRangeException, as do the other channel getters.
	/// </summary>
	public double GetChannelValue(ushort channel)
	{
		double result;
		if (this.channelValues != null)
		{
			result = this.channelValues[channel];
		}
		else
		{
			result = 0.0;
		}
		return result;
	}

	public bool IsChannelEnabled(ushort channel)
	{
		return this.channelEnabled[channel];
	}

	public bool GetChannelFlag(ushort channel)
	{
		return this.channelFlags[channel];
	}

	public bool HasAnyChannelEnabled()
	{
		bool result;

		if (this.channelEnabled == null)
		{
			result = false;
		}
		else
		{
			// Scans channels 0 to 9 and stops at the first enabled one.
			ushort channel = 0;
			while (channel < 10)
			{
				if (this.IsChannelEnabled(channel))
				{
					return true;
				}
				channel += 1;
			}
			result = false;
		}
		return result;
	}

	public bool GetChannelMask(ushort channel)
	{
		return this.channelMasks[channel];
	}

	public ushort GetChannelCode(ushort channel)
	{
		return this.channelCodes[channel];
	}

	public double GetChannelOffset(ushort channel)
	{
		return this.channelOffsets[channel];
	}

	public void SetPausedState(bool paused, bool recording)
	{
		lock (this.syncRoot)
		{
			this.isPaused = paused;
			this.isRecording = recording;
		}
	}
}
