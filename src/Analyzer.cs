/*
 * Holds the connection and model state of one measuring device reached over a serial port, and
 * answers from it which features, bands and labels apply. The constructor wires a CommandQueue, an
 * outbox queue and a sample buffer into a SweepProcessor and starts its worker. It also starts a
 * background thread on ReadPort, so replies can be handled while the other methods run. Most
 * feature checks compare deviceModel (main unit), secondaryModel (expansion) or detectedModel
 * against enum values, and unlocked, startOffset or measureMode narrow some answers. Unlock first
 * decodes a request and waits for the device's challenge, then SendUnlockResponse answers it. The
 * static labels table and globalStop flag are shared by every instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Threading;

internal sealed partial class Analyzer : IDisposable
{
	private bool enabled;

	private string pendingMessage;

	private string lastMessage;

	private bool messageReady;

	private byte[] buffer;

	private double[] levels;

	private bool isRunning;

	private bool isPaused;

	private TraceData.ScaleUnit mode;

	private bool secondary;

	private DspMode dspMode;

	private uint eventCount;

	private TraceData.InputPath outputMode;

	private TraceData.TraceType holdSetting;

	private TraceData.TraceOption traceOption;

	private bool autoPending;

	private bool manualPending;

	private float[] amplitudes;

	private float[] previousAmplitudes;

	private int amplitudeIndex;

	private bool hasData;

	public byte[] rawData;

	private uint sampleTotal;

	private bool isValid;

	private byte[] challenge;

	private byte optionFlags;

	private bool isClosing;

	private Analyzer parent;

	private bool altFormat;

	private uint sessionId;

	private string deviceId;

	private DateTime lastSampleTime;

	private string fullStatus;

	private string firmwareVersion;

	private string hardwareRevision;

	private TraceData.AppMode measureMode;

	private double measuredFrequency;

	private bool sweepDoneFlag;

	private bool markerFlag;

	private bool triggerFlag;

	private double referenceLevel;

	private float levelStep;

	private float cableLoss;

	private double attenuation;

	private string labelText;

	private SampleBuffer primarySampler;

	private SampleBuffer activeSampler;

	private SweepConfig sweepSettings;

	private ushort pointIndex;

	private bool isArmed;

	private double startOffset;

	private double searchSpan;

	private double peakLevel;

	private double minimumLevel;

	private double maximumLevel;

	private double averageLevel;

	private ushort lastIndex;

	private bool hasReading;

	private byte modeCode;

	private bool autoRange;

	private bool holdEnabled;

	private byte trackingCode;

	private bool calibrated;

	private byte detectorCode;

	private int sampleCount;

	private double averageRate;

	private SweepProcessor poller;

	private bool isPaused2;

	private bool isRecording;

	public Frame[] frames;

	public Frame[] previousFrames;

	public Frame[] extraFrames;

	private bool isReady;

	private bool isIdle;

	private List<Record> records;

	private List<Fragment> fragments;

	private List<Record> harmonicRecords;

	private List<Record> allRecords;

	private byte recordCounter;

	private DateTime lastDataTime;

	private uint errorCount;

	private bool hasPendingAck;

	private AnalyzerState state;

	private bool disposed;

	private bool isStopping;

	private bool unlocked;

	private bool isBlocked;

	private volatile ushort pendingCount;

	private CommandQueue commandQueue;

	private volatile bool stopRequested;

	private volatile bool resetRequested;

	private volatile bool configRequested;

	private volatile bool refreshRequested;

	private volatile ushort expectedCount;

	private ushort receivedCount;

	private double rangeStart;

	private double rangeStop;

	private double rangeMin;

	private double rangeMax;

	private bool useCachedNames;

	private string[] allowedNames;

	private string[] foundNames;

	private EventHandler messageLoggedHandlers;

	private EventHandler notifiedHandlers;

	private int queuedCount;

	private EventHandler startedHandlers;

	private EventHandler stoppedHandlers;

	private EventHandler completedHandlers;

	private EventHandler finishedHandlers;

	private EventHandler failedHandlers;

	private EventHandler pausedHandlers;

	private EventHandler resumedHandlers;

	private EventHandler cancelledHandlers;

	private EventHandler retryingHandlers;

	private EventHandler connectedHandlers;

	private SampleBuffer linkSession;

	private CalibrationCurve signalMeter;

	private EventHandler disconnectedHandlers;

	private EventHandler deviceFoundHandlers;

	private EventHandler deviceRemovedHandlers;

	private EventHandler driveAttachedHandlers;

	private EventHandler driveDetachedHandlers;

	private EventHandler valueChangedHandlers;

	private EventHandler statusChangedHandlers;

	private EventHandler updatedHandlers;

	private EventHandler refreshedHandlers;

	private EventHandler initializedHandlers;

	private EventHandler warnedHandlers;

	private EventHandler changed;

	private bool loggingEnabled;

	private string reply;

	private volatile bool isSending;

	private bool isAvailable;

	private ushort lastCrc;

	private bool crcEnabled;

	private byte coarseCode;

	private byte levelHigh;

	private RecordingState snapshot;

	private float scaleFactor;

	private bool invertedInput;

	private volatile bool pendingFlush;

	private EventHandler StatusChanged;

	private EventHandler ErrorRaised;

	private EventHandler SampleReceived;

	private ConcurrentQueue<object> outbox;

	private volatile bool isWriting;

	private volatile bool isReading;

	private bool isOpening;

	private volatile bool isConnected;

	private Thread readerThread;

	private volatile bool readerRunning;

	/// <summary>
	/// Static, so SuspendReaders stops or releases the reader loops of all instances at once, not
	/// just this one.
	/// </summary>
	private static volatile bool globalStop;

	private SerialPort port;

	private volatile bool verboseLog;

	private volatile bool traceEnabled;

	private PowerConverter powerConverter = new PowerConverter();

	/// <summary>
	/// IsBinSetting28 and IsBinSetting13 test binCount + 1, so the stored value is one less than
	/// the setting they match; 27 matches setting 28.
	/// </summary>
	private ushort binCount = 111;

	/// <summary>
	/// Indexed by the byte value of an InputPath in GetPathOffset; paths whose value is 4 or more
	/// fall outside these four entries and get 0.
	/// </summary>
	private float[] pathOffsets = new float[4] { 0f, 30f, -25f, 60f };

	private double referenceValue = 25.0;

	private uint[] checkValues = new uint[1] { 1426686263u };

	private string mainSerial = string.Empty;

	private bool pendingReport = true;

	private string serialNumber = string.Empty;

	private bool powered = true;

	/// <summary>
	/// All three model fields start at MODEL_NONE, so before a device reports its model each check
	/// against a specific model answers false. deviceModel and secondaryModel drive naming and
	/// option checks, while detectedModel drives band and feature checks.
	/// </summary>
	private TraceData.DeviceModel deviceModel = TraceData.DeviceModel.MODEL_NONE;

	private TraceData.DeviceModel secondaryModel = TraceData.DeviceModel.MODEL_NONE;

	private TraceData.DeviceModel detectedModel = TraceData.DeviceModel.MODEL_NONE;

	private double referenceOffset = 0.112;

	private double sweepPosition = 100.0;

	private double startFrequency = 430.0;

	private double effectiveStart = 430.0;

	private double stopFrequency = 440.0;

	private double effectiveStop = 440.0;

	private double centerFrequency = -120.0;

	private double leftBound = 35.0;

	private double rightBound = -120.0;

	private bool autoScale = true;

	private bool isLogScale = true;

	private Calibration calibration = new Calibration();

	private ushort pointLimit = 1;

	private double deltaA = -100.0;

	private double deltaB = 0.25;

	private double deltaC = -100.0;

	private double deltaD = 15.0;

	private TimeSpan accumulatedTime = TimeSpan.Zero;

	private bool isOffline = true;

	private int burstCount = 10;

	private List<CalibrationCurve> traceList = new List<CalibrationCurve>();

	private List<string> savedFiles = new List<string>();

	private bool keepDefaults = true;

	private SampleTable calibrationTable = new SampleTable();

	private bool verboseLogging = true;

	private LogEventArgs[] queuedMessages = new LogEventArgs[100];

	private bool autoRetryEnabled = true;

	private string logBuffer = string.Empty;

	private ushort stepSize = 100;

	private ushort stepCount = 1000;

	private ushort sweepStep = 100;

	private ushort sweepCount = 1000;

	private string modelName = string.Empty;

	private string firmwareVersion2 = string.Empty;

	private string hardwareVersion = string.Empty;

	private volatile string rawLevelText = string.Empty;

	private ushort bandwidth = 5;

	private volatile string calibrationText = StringLookup.GetString(-1377259166);

	private List<ushort> pendingCodes = new List<ushort>();

	private ConnectionState probeResult = ConnectionState.Unknown;

	private Mutex fileLock = new Mutex();

	private string lastPortName = string.Empty;

	/// <summary>
	/// Static and rebuilt by every constructor, so GetLabel and ParseModel see the table of the
	/// most recently created instance.
	/// </summary>
	private static string[] labels = null;

	private static ScanLevel cachedMarkerOne = ScanLevel.Unknown;

	private static ScanLevel cachedMarkerTwo = ScanLevel.Unknown;

	/// <summary>
	/// Set by the static initializer, so it holds the id of whichever thread first touched the
	/// class, not necessarily the one that built this instance.
	/// </summary>
	private static int mainThreadId = Thread.CurrentThread.ManagedThreadId;

	private bool flag;

	private ushort counter;

	private bool tracking;

	private volatile bool trackingInProgress;

	private volatile bool trackingRequested;

	private ushort trackCount;

	private ushort peakIndex;

	private double savedStartOffset;

	private double savedMarkerPosition;

	private double savedLeftBound;

	private double savedRightBound;

	private bool portInitialized;

	private bool configReceived;

	private int retryCount;

	private CalibrationCurve lastSweep;

	private SweepConfig lastConfig;

	public Analyzer(bool keepDefaults, bool secondary, bool autoProcessing)
	{
		this.keepDefaults = keepDefaults;
		this.secondary = secondary;
		InitializeLabels();
		// SetMode is given the enum's default value, so the scale unit is always the zero member
		// after construction, whatever keepDefaults says.
		SetAutoRetryEnabled(true);
		SetMode(default(TraceData.ScaleUnit));
		lastSampleTime = new DateTime(2000, 1, 1);
		primarySampler = new SampleBuffer(1024);
		sweepSettings = new SweepConfig();
		activeSampler = new SampleBuffer(0);
		commandQueue = new CommandQueue();
		state = new AnalyzerState();
		pointIndex = 0;
		outbox = new ConcurrentQueue<object>();
		// The processor receives the same outbox, command queue and active sample buffer this
		// class holds, so items queued through either side are seen by both.
		poller = new SweepProcessor(outbox, commandQueue, activeSampler);
		readerRunning = true;
		// The reader is a background thread, so it does not keep the process alive on exit;
		// readerRunning is set first so its loop sees true from the start.
		readerThread = new Thread(ReadPort);
		readerThread.IsBackground = true;
		readerThread.Start();
		poller.StartWorker();
		// Auto processing is switched after the worker starts, and a second log line is written
		// only when it is off.
		poller.SetAutoProcessing(autoProcessing);
		LogMessage(StringLookup.GetString(-1377229761), false);
		if (!autoProcessing)
		{
			LogMessage(StringLookup.GetString(-1377229754), false);
		}
		isReady = true;
		AllocateBuffers(true);
		records = new List<Record>();
		fragments = new List<Fragment>();
		harmonicRecords = new List<Record>();
		allRecords = new List<Record>();
		// If SerialPort construction throws, the error is logged and port stays null; the instance
		// is otherwise fully built.
		try
		{
			port = new SerialPort();
		}
		catch (Exception ex)
		{
			LogMessage(StringLookup.GetString(-1377229716) + ex.ToString(), false);
		}
	}

	/// <summary>
	/// The checks run in a fixed order, so an RF generator wins over every other case and a basic
	/// WSUB3G wins over unlocked. The final fallback returns the same text as the generator case.
	/// </summary>
	public string GetFamilyName()
	{
		if (this.IsRfGenerator(false))
		{
			return StringLookup.GetString(-1377229647);
		}
		if (this.IsBasicWsub3g())
		{
			return StringLookup.GetString(-1377229659);
		}
		if (this.GetDeviceModel() == TraceData.DeviceModel.MODEL_WSUB1G_PLUS)
		{
			return StringLookup.GetString(-1377229655);
		}
		if (this.IsUnlocked())
		{
			return StringLookup.GetString(-1377229603);
		}
		return StringLookup.GetString(-1377229647);
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	/// <summary>
	/// Read-and-clear: a second call returns an empty string until pendingMessage is set again.
	/// </summary>
	public string TakePendingMessage()
	{
		string result = pendingMessage;
		pendingMessage = string.Empty;
		return result;
	}

	public string GetLastMessage()
	{
		return lastMessage;
	}

	public bool IsMessageReady()
	{
		return messageReady;
	}

	public byte[] GetBuffer()
	{
		return buffer;
	}

	public ushort GetBinCount()
	{
		return binCount;
	}

	public void SetBinCount(ushort value)
	{
		binCount = value;
	}

	public TraceData.ScaleUnit GetMode()
	{
		return mode;
	}

	public void SetMode(TraceData.ScaleUnit value)
	{
		mode = value;
	}

	public bool SupportsOptions()
	{
		// Unlike most checks this one reads deviceModel, not detectedModel, so it follows the main
		// unit the device reported.
		return deviceModel == TraceData.DeviceModel.MODEL_WSUB1G_PLUS || IsUnlocked() || IsW5GModel() || IsStandalone6GPlus();
	}

	public bool IsW5GModel()
	{
		if (deviceModel != TraceData.DeviceModel.MODEL_W5G3G && deviceModel != TraceData.DeviceModel.MODEL_W5G4G)
		{
			return deviceModel == TraceData.DeviceModel.MODEL_W5G5G;
		}
		return true;
	}

	/// <summary>
	/// True only for a main WSUB3G with no expansion that is still locked, so unlocking turns it
	/// off, and IsWsub3gClass then depends on IsW5GModel alone.
	/// </summary>
	public bool IsBasicWsub3g()
	{
		if (deviceModel == TraceData.DeviceModel.MODEL_WSUB3G && secondaryModel == TraceData.DeviceModel.MODEL_NONE)
		{
			return !unlocked;
		}
		return false;
	}

	public bool IsStandalone6GPlus()
	{
		return deviceModel == TraceData.DeviceModel.MODEL_NONE && secondaryModel == TraceData.DeviceModel.MODEL_6G_PLUS;
	}

	public bool IsWsub3gClass()
	{
		if (!IsBasicWsub3g())
		{
			return IsW5GModel();
		}
		return true;
	}

	public bool IsBinSetting28()
	{
		// binCount + 1 is computed as int, so a binCount of 65535 gives 65536 rather than wrapping
		// to 0.
		if (IsUpperBand())
		{
			return binCount + 1 == 28;
		}
		return false;
	}

	public bool IsBinSetting13()
	{
		if (IsUpperBand())
		{
			return binCount + 1 == 13;
		}
		return false;
	}

	/// <summary>
	/// Tablet high band is ruled out first. Example: an RFETABPRO at startOffset 6000 is tablet
	/// high band and gets false, while at 5500 it is 5160 or more and gets true. Models other than
	/// the three listed always get false.
	/// </summary>
	public bool IsUpperBand()
	{
		if (IsTabletHighBand())
		{
			return false;
		}
		if (detectedModel != TraceData.DeviceModel.MODEL_6G && detectedModel != TraceData.DeviceModel.MODEL_6G_PLUS && detectedModel != TraceData.DeviceModel.MODEL_RFETABPRO)
		{
			return false;
		}
		return startOffset >= 5160.0;
	}

	public bool IsTabletHighBand()
	{
		if (detectedModel != TraceData.DeviceModel.MODEL_RFETABPRO)
		{
			return false;
		}
		return startOffset >= 5955.0;
	}

	public bool IsUnlocked()
	{
		return unlocked;
	}

	public bool HasPlusExpansion()
	{
		if (secondaryModel != TraceData.DeviceModel.MODEL_4G_PLUS)
		{
			return secondaryModel == TraceData.DeviceModel.MODEL_6G_PLUS;
		}
		return true;
	}

	public bool HasPlusClassExpansion()
	{
		if (secondaryModel != TraceData.DeviceModel.MODEL_2400_PLUS && !HasPlusExpansion())
		{
			return false;
		}
		return true;
	}

	public bool IsPlusModel()
	{
		if (detectedModel != TraceData.DeviceModel.MODEL_4G_PLUS && detectedModel != TraceData.DeviceModel.MODEL_6G_PLUS)
		{
			return false;
		}
		return true;
	}

	public bool IsTabletModel()
	{
		if (detectedModel != TraceData.DeviceModel.MODEL_RFETABPRO)
		{
			return false;
		}
		return true;
	}

	public bool UsesAltFormat()
	{
		// Without the generator check and a reported expansion, altFormat is ignored and false is
		// returned.
		if (!IsRfGenerator(false) || secondaryModel == TraceData.DeviceModel.MODEL_NONE)
		{
			return false;
		}
		return altFormat;
	}

	public bool IsProbeConnected()
	{
		return GetProbeResult() == ConnectionState.Connected;
	}

	public bool IsProbeDisconnected()
	{
		return GetProbeResult() == ConnectionState.Disconnected;
	}

	public bool IsProbeKnown()
	{
		return GetProbeResult() != ConnectionState.Unknown;
	}

	public bool SupportsAdvancedMode()
	{
		// Wi-Fi analyzer mode overrides every model test, so any model answers false while
		// measureMode is in that mode.
		if ((detectedModel == TraceData.DeviceModel.MODEL_WSUB1G_PLUS || IsPlusModel() || IsUnlocked() || IsBasicWsub3g() || IsW5GModel() || IsTabletModel()) && measureMode != TraceData.AppMode.MODE_WIFI_ANALYZER)
		{
			return true;
		}
		return false;
	}

	public bool SupportsInputPath()
	{
		if (detectedModel != TraceData.DeviceModel.MODEL_WSUB1G_PLUS && detectedModel != TraceData.DeviceModel.MODEL_2400_PLUS && !IsUnlocked() && !IsBasicWsub3g() && !IsPlusModel())
		{
			return IsTabletModel();
		}
		return true;
	}

	public bool SupportsPlusFeatures()
	{
		return IsPlusModel();
	}

	public bool SupportsFastSweep()
	{
		if (detectedModel != TraceData.DeviceModel.MODEL_2400_PLUS)
		{
			return false;
		}
		// Only a 2400_PLUS can answer true, and then only when IsSerialAtLeast accepts 3.15.
		return IsSerialAtLeast(3.15);
	}

	public bool SupportsStepConfig()
	{
		// True for RFETABPRO, 2400, 2400_PLUS and a WSUB3G that is not basic; otherwise true for
		// 4G_PLUS, 6G and 6G_PLUS. Other models fall to IsW5GModel, which reads deviceModel
		// instead of detectedModel.
		if (detectedModel != TraceData.DeviceModel.MODEL_RFETABPRO && detectedModel != TraceData.DeviceModel.MODEL_2400 && detectedModel != TraceData.DeviceModel.MODEL_2400_PLUS && (detectedModel != TraceData.DeviceModel.MODEL_WSUB3G || IsBasicWsub3g()))
		{
			if (detectedModel != TraceData.DeviceModel.MODEL_4G_PLUS && detectedModel != TraceData.DeviceModel.MODEL_6G && detectedModel != TraceData.DeviceModel.MODEL_6G_PLUS)
			{
				return IsW5GModel();
			}
			return true;
		}
		return true;
	}

	public bool IsSubGigaConnected()
	{
		// A disconnected instance always gets false, whatever model was last detected.
		if (isConnected)
		{
			TraceData.DeviceModel model = detectedModel;
			if (model != TraceData.DeviceModel.MODEL_WSUB1G_PLUS && model != TraceData.DeviceModel.MODEL_WSUB1G)
			{
				return model == TraceData.DeviceModel.MODEL_WSUB3G;
			}
			return true;
		}
		return false;
	}

	public DspMode GetDspMode()
	{
		return dspMode;
	}

	public void SetDspMode(DspMode value)
	{
		// Only sends the command; dspMode is not changed here, so GetDspMode returns whatever
		// other code last stored.
		SendCommand(StringLookup.GetString(-1377229631) + Convert.ToByte(value));
	}

	public uint GetEventCount()
	{
		return eventCount;
	}

	public void ResetEventCount()
	{
		eventCount = 0u;
	}

	public float GetPathOffset()
	{
		return GetPathOffset(outputMode);
	}

	/// <summary>
	/// A 2400_PLUS always gets 0. For other models the path's byte value picks an entry, e.g. value
	/// 2 gives -25 and value 3 gives 60.
	/// </summary>
	private float GetPathOffset(TraceData.InputPath path)
	{
		if (detectedModel != TraceData.DeviceModel.MODEL_2400_PLUS && Convert.ToByte(path) < pathOffsets.Length)
		{
			return pathOffsets[Convert.ToByte(path)];
		}
		return 0f;
	}

	public TraceData.InputPath GetInputPath()
	{
		return outputMode;
	}

	public void SetInputPath(TraceData.InputPath path)
	{
		if (SupportsInputPath())
		{
			byte code = Convert.ToByte(path);
			// On a 2400_PLUS a request for the 12 dB amplifier is sent as the 25 dB code. Nothing
			// is sent at all when SupportsInputPath is false, and outputMode is not updated here.
			if (detectedModel == TraceData.DeviceModel.MODEL_2400_PLUS && path == TraceData.InputPath.LNA_12dB)
			{
				code = Convert.ToByte(TraceData.InputPath.LNA_25dB);
			}
			SendCommand(StringLookup.GetString(-1377229578) + code);
		}
	}

	public double GetReferenceValue()
	{
		return referenceValue;
	}

	/// <summary>
	/// The bounds shift with the current path: an offset of 30 gives -90 and 65, and a 2400_PLUS
	/// keeps -120 and 35.
	/// </summary>
	public float GetMinimumAmplitude()
	{
		return -120f + GetPathOffset();
	}

	public float GetMaximumAmplitude()
	{
		return 35f + GetPathOffset();
	}

	public TraceData.TraceType GetHoldSetting()
	{
		return holdSetting;
	}

	/// <summary>
	/// Every slot first gets the filler text, then specific indices, which match DeviceModel values
	/// cast to int, are overwritten. Index 255 gets the same text GetModelText returns for unknown
	/// or disconnected models.
	/// </summary>
	private void InitializeLabels()
	{
		labels = new string[256];
		int index = 0;
		while (index < labels.Length)
		{
			labels[index] = StringLookup.GetString(-1377229570);
			index++;
		}
		labels[0] = StringLookup.GetString(-1377229598);
		labels[1] = StringLookup.GetString(-1377229591);
		labels[2] = StringLookup.GetString(-1377229540);
		labels[3] = StringLookup.GetString(-1377229565);
		labels[4] = StringLookup.GetString(-1377229516);
		labels[5] = StringLookup.GetString(-1377229509);
		labels[16] = StringLookup.GetString(-1377229524);
		labels[17] = StringLookup.GetString(-1377229476);
		labels[18] = StringLookup.GetString(-1377229492);
		labels[6] = StringLookup.GetString(-1377229444);
		labels[10] = StringLookup.GetString(-1377229467);
		labels[11] = StringLookup.GetString(-1377229421);
		labels[12] = StringLookup.GetString(-1377229438);
		labels[13] = StringLookup.GetString(-1377229390);
		labels[14] = StringLookup.GetString(-1377229404);
		labels[60] = StringLookup.GetString(-1377229354);
		labels[61] = StringLookup.GetString(-1377229352);
		labels[20] = StringLookup.GetString(-1377229321);
		labels[byte.MaxValue] = StringLookup.GetString(-1377228894);
	}

	public static string GetLabel(TraceData.DeviceModel model)
	{
		// The enum value is used as the array index, so values outside 0 to 255 throw. A null
		// reference results if no instance has yet built the table.
		return labels[(int)model];
	}

	public string GetMainModelText()
	{
		return GetModelText(deviceModel, IsUnlocked(), IsWsub3gClass(), isConnected);
	}

	public string GetExpansionModelText()
	{
		return GetModelText(secondaryModel, IsUnlocked(), IsWsub3gClass(), isConnected);
	}

	public static string GetModelText(TraceData.DeviceModel model, bool unlocked, bool wsub3gClass, bool connected)
	{
		// The default is returned when not connected or when the model has no case below. For
		// WSUB3G, unlocked takes priority over wsub3gClass.
		string text = StringLookup.GetString(-1377228894);
		if (connected)
		{
			switch (model)
			{
			case TraceData.DeviceModel.MODEL_433:
				text = StringLookup.GetString(-1377229340);
				break;
			case TraceData.DeviceModel.MODEL_868:
				text = StringLookup.GetString(-1377229334);
				break;
			case TraceData.DeviceModel.MODEL_915:
				text = StringLookup.GetString(-1377232368);
				break;
			case TraceData.DeviceModel.MODEL_WSUB1G:
				text = StringLookup.GetString(-1377232378);
				break;
			case TraceData.DeviceModel.MODEL_2400:
				text = StringLookup.GetString(-1377232369);
				break;
			case TraceData.DeviceModel.MODEL_WSUB3G:
				text = StringLookup.GetString(-1377232331);
				if (unlocked)
				{
					text = StringLookup.GetString(-1377232326);
				}
				else if (wsub3gClass)
				{
					text = StringLookup.GetString(-1377232339);
				}
				break;
			case TraceData.DeviceModel.MODEL_6G:
				text = StringLookup.GetString(-1377229444);
				break;
			case TraceData.DeviceModel.MODEL_WSUB1G_PLUS:
				text = StringLookup.GetString(-1377232289);
				break;
			case TraceData.DeviceModel.MODEL_AUDIOPRO:
				text = StringLookup.GetString(-1377229421);
				break;
			case TraceData.DeviceModel.MODEL_2400_PLUS:
				text = StringLookup.GetString(-1377232315);
				break;
			case TraceData.DeviceModel.MODEL_4G_PLUS:
				text = StringLookup.GetString(-1377232312);
				break;
			case TraceData.DeviceModel.MODEL_6G_PLUS:
				text = StringLookup.GetString(-1377232258);
				break;
			case TraceData.DeviceModel.MODEL_RFGEN:
				text = StringLookup.GetString(-1377232284);
				break;
			case TraceData.DeviceModel.MODEL_RFGEN_EXPANSION:
				text = StringLookup.GetString(-1377232280);
				break;
			case TraceData.DeviceModel.MODEL_W5G3G:
				text = StringLookup.GetString(-1377232231);
				break;
			case TraceData.DeviceModel.MODEL_W5G4G:
				text = StringLookup.GetString(-1377232245);
				break;
			case TraceData.DeviceModel.MODEL_W5G5G:
				text = StringLookup.GetString(-1377232195);
				break;
			case TraceData.DeviceModel.MODEL_RFETABPRO:
				text = StringLookup.GetString(-1377245570);
				break;
			}
		}
		return text;
	}

	public TraceData.DeviceModel ParseModel(string name)
	{
		TraceData.DeviceModel model = TraceData.DeviceModel.MODEL_NONE;
		// The input is upper-cased but the labels are not, so a label with lower-case letters can
		// never match. The first matching index wins, so input equal to the filler text returns
		// the lowest index still holding it, 7. A null name throws.
		for (int i = 0; i < labels.Length; i++)
		{
			if (!(name.ToUpper() == labels[i]))
			{
				continue;
			}
			model = (TraceData.DeviceModel)i;
			break;
		}
		return model;
	}

	public string GetModelDescription()
	{
		return GetModelDescription(deviceModel, secondaryModel, IsUnlocked());
	}

	public static string GetModelDescription(TraceData.DeviceModel mainModel, TraceData.DeviceModel expansionModel, bool unlocked)
	{
		string description = string.Empty;
		// The enum names of the main and expansion models are joined with a separator, a looked-up
		// substring is removed and underscores become spaces. The resulting text is then matched
		// below.
		string text = mainModel.ToString();
		if (expansionModel != TraceData.DeviceModel.MODEL_NONE)
		{
			text = text + StringLookup.GetString(-1377292599) + expansionModel.ToString();
		}
		text = text.Replace(StringLookup.GetString(-1377232209), string.Empty);
		text = text.Replace('_', ' ');
		if (text != null)
		{
			// Dispatches on length first, then on one character where several candidates share a
			// length, and confirms each with a full string compare. Text that passes no compare
			// leaves description empty.
			switch (text.Length)
			{
			case 11:
				switch (text[7])
				{
				case 'U':
					if (text == StringLookup.GetString(-1377232178))
					{
						description = StringLookup.GetString(-1377232806);
					}
					break;
				case '2':
					if (text == StringLookup.GetString(-1377232176))
					{
						description = StringLookup.GetString(-1377232869);
					}
					break;
				case 'P':
					if (text == StringLookup.GetString(-1377232132))
					{
						description = StringLookup.GetString(-1377232132);
					}
					break;
				}
				break;
			case 3:
				switch (text[0])
				{
				case '4':
					if (text == StringLookup.GetString(-1377229340))
					{
						description = StringLookup.GetString(-1377232778);
					}
					break;
				case '8':
					if (text == StringLookup.GetString(-1377229334))
					{
						description = StringLookup.GetString(-1377232773);
					}
					break;
				case '9':
					if (text == StringLookup.GetString(-1377232368))
					{
						description = StringLookup.GetString(-1377232785);
					}
					break;
				}
				break;
			case 9:
				switch (text[0])
				{
				case 'R':
					if (text == StringLookup.GetString(-1377245570))
					{
						description = StringLookup.GetString(-1377245570);
					}
					break;
				case '6':
					if (text == StringLookup.GetString(-1377232122))
					{
						description = StringLookup.GetString(-1377232838);
					}
					break;
				}
				break;
			case 13:
				if (text == StringLookup.GetString(-1377232150))
				{
					description = StringLookup.GetString(-1377232885);
				}
				break;
			case 6:
				switch (text[4])
				{
				case '1':
					if (text == StringLookup.GetString(-1377229565))
					{
						description = StringLookup.GetString(-1377229565);
					}
					break;
				case '3':
					if (text == StringLookup.GetString(-1377229509))
					{
						if (unlocked)
						{
							description = StringLookup.GetString(-1377232326);
						}
						else
						{
							description = StringLookup.GetString(-1377232339);
						}
					}
					break;
				}
				break;
			case 2:
				if (text == StringLookup.GetString(-1377229444))
				{
					description = StringLookup.GetString(-1377229444);
				}
				break;
			case 5:
				if (text == StringLookup.GetString(-1377232284))
				{
					description = StringLookup.GetString(-1377232764);
				}
				break;
			case 15:
				if (text == StringLookup.GetString(-1377232025))
				{
					description = StringLookup.GetString(-1377232713);
				}
				break;
			case 8:
				if (text == StringLookup.GetString(-1377231983))
				{
					description = StringLookup.GetString(-1377232326);
				}
				break;
			case 4:
				if (text == StringLookup.GetString(-1377232072))
				{
					description = StringLookup.GetString(-1377232752);
				}
				break;
			case 16:
				if (text == StringLookup.GetString(-1377232000))
				{
					description = StringLookup.GetString(-1377232733);
				}
				break;
			case 18:
				if (text == StringLookup.GetString(-1377231941))
				{
					description = StringLookup.GetString(-1377232700);
				}
				break;
			case 21:
				switch (text[0])
				{
				case 'W':
					if (text == StringLookup.GetString(-1377232061))
					{
						description = StringLookup.GetString(-1377232648);
					}
					break;
				case 'R':
					if (text == StringLookup.GetString(-1377232081))
					{
						description = StringLookup.GetString(-1377232713);
					}
					break;
				}
				break;
			case 12:
				if (text == StringLookup.GetString(-1377231892))
				{
					description = StringLookup.GetString(-1377232579);
				}
				break;
			case 7:
				if (text == StringLookup.GetString(-1377232074))
				{
					description = StringLookup.GetString(-1377232851);
				}
				break;
			case 19:
				switch (text[12])
				{
				case '6':
					if (text == StringLookup.GetString(-1377231882))
					{
						description = StringLookup.GetString(-1377232639);
					}
					break;
				case '4':
					if (text == StringLookup.GetString(-1377231920))
					{
						description = StringLookup.GetString(-1377232619);
					}
					break;
				}
				break;
			}
		}
		// Any combination not matched above gets one shared fallback text instead of an empty
		// string.
		if (description.CompareTo(string.Empty) == 0)
		{
			description = StringLookup.GetString(-1377232598);
		}
		return description;
	}

	public string GetInputPathText()
	{
		return GetInputPathText(outputMode);
	}

	public static string GetInputPathText(TraceData.InputPath path)
	{
		string result = string.Empty;
		switch (path)
		{
		case TraceData.InputPath.Attenuator_30dB:
			result = StringLookup.GetString(-1377232551);
			break;
		case TraceData.InputPath.Attenuator_60dB:
			result = StringLookup.GetString(-1377232568);
			break;
		case TraceData.InputPath.Direct:
			result = StringLookup.GetString(-1377232517);
			break;
		case TraceData.InputPath.LNA_12dB:
			result = StringLookup.GetString(-1377232532);
			break;
		case TraceData.InputPath.LNA_25dB:
			result = StringLookup.GetString(-1377232481);
			break;
		default:
			result = StringLookup.GetString(-1377259166);
			break;
		}
		return result;
	}

	public bool HasData()
	{
		return hasData;
	}

	/// <summary>
	/// Returns 0 before amplitudes is allocated; once it exists, index must be within its length or
	/// the access throws.
	/// </summary>
	public float GetAmplitude(int index)
	{
		if (amplitudes != null)
		{
			return amplitudes[index];
		}
		return 0f;
	}

	public uint GetSampleTotal()
	{
		return sampleTotal;
	}

	public bool IsValid()
	{
		return isValid;
	}

	public bool IsPending()
	{
		// altFormat selects which pending flag is reported; the other flag is ignored.
		if (altFormat)
		{
			return manualPending;
		}
		return autoPending;
	}

	public static string FormatSerial(string serial)
	{
		// Only the first 16 characters are used, as four groups of four with a separator between.
		// Example: an 18-character serial keeps characters 0 to 15 and drops the last two. Null or
		// shorter input gives an empty string.
		if (!string.IsNullOrEmpty(serial) && serial.Length >= 16)
		{
			return serial.Substring(0, 4) + StringLookup.GetString(-1377277792) + serial.Substring(4, 4) + StringLookup.GetString(-1377277792) + serial.Substring(8, 4) + StringLookup.GetString(-1377277792) + serial.Substring(12, 4);
		}
		return string.Empty;
	}

	public string GetMainSerial()
	{
		// Clears the stored serial while disconnected, so a stale value is not shown after the
		// link drops.
		if (!isConnected)
		{
			mainSerial = string.Empty;
		}
		return FormatSerial(mainSerial);
	}

	public string GetSerialSuffix(bool main)
	{
		string suffix = string.Empty;
		if (isConnected)
		{
			// Gives the last five characters, but only for a serial of 16 or more characters; a
			// 20-character serial yields characters 15 to 19. Unlike the serial getters this does
			// not clear anything when disconnected.
			if (main)
			{
				if (!string.IsNullOrEmpty(mainSerial) && mainSerial.Length >= 16)
				{
					suffix = mainSerial.Substring(mainSerial.Length - 5);
				}
			}
			else if (!string.IsNullOrEmpty(serialNumber) && serialNumber.Length >= 16)
			{
				suffix = serialNumber.Substring(serialNumber.Length - 5);
			}
		}
		return suffix;
	}

	public byte GetOptionFlags()
	{
		return optionFlags;
	}

	public bool HasMissingOptions()
	{
		// The result is stored in isClosing, and a stored true sends the next call to the else
		// branch. So a call that returns true makes the following call return false.
		if (!isClosing && SupportsOptions())
		{
			// Bits 0xE0 are always required; a 4G_PLUS or 6G_PLUS expansion adds 16 or 8 once
			// IsSerialAtLeast accepts 3.36, and 4 is added once it accepts 3.45. Example: flags
			// 0xE0 with a 6G_PLUS expansion past 3.36 but not 3.45 needs 0xE8; 0xE0 & 0xE8 is
			// 0xE0, so options are missing.
			byte required = 224;
			if (secondaryModel == TraceData.DeviceModel.MODEL_4G_PLUS && IsSerialAtLeast(3.36))
			{
				required |= 16;
			}
			else if (secondaryModel == TraceData.DeviceModel.MODEL_6G_PLUS && IsSerialAtLeast(3.36))
			{
				required |= 8;
			}
			if (IsSerialAtLeast(3.45))
			{
				required |= 4;
			}
			isClosing = (optionFlags & required) != required;
		}
		else
		{
			isClosing = false;
		}
		return isClosing;
	}

	public bool Unlock(byte[] request, byte[] key)
	{
		// Any length other than 10 request bytes and 8 key bytes skips every step below and
		// returns false.
		bool ok = request.Length == 10 && key.Length == 8;
		int keyIndex = -1;
		byte[] payload = new byte[8];
		try
		{
			if (ok)
			{
				// The caller's request array is decoded in place with a one-byte mask taken from
				// its second byte, so the caller's bytes are changed even when the method returns
				// false.
				byte mask = (byte)(request[1] ^ 0x55u);
				for (int i = 0; i < request.Length; i++)
				{
					request[i] = (byte)(request[i] ^ mask);
				}
				ok = request[1] == 85;
				if (ok)
				{
					// Only the low three bits are kept, so keyIndex is 0 to 7 and the device is
					// sent keyIndex + 1 as a character.
					keyIndex = request[0] & 7;
					ok = keyIndex >= 0 && keyIndex <= 7;
				}
				if (ok)
				{
					Crc16Calculator crc = new Crc16Calculator(CrcPolynomial.Default);
					// The low byte of the checksum over the decoded request must equal the mask
					// used to decode it.
					ok = (crc.ComputeChecksum(request, 0) & 0xFF) == mask;
				}
				if (ok)
				{
					// Bytes 2 to 9 of the decoded request become the 8-byte payload answered in
					// SendUnlockResponse.
					for (int j = 2; j < request.Length; j++)
					{
						payload[j - 2] = request[j];
					}
				}
			}
			if (ok)
			{
				SendCommand(StringLookup.GetString(-1377232498) + Convert.ToChar(keyIndex + 1).ToString());
				// Cleared just after the request is sent, so only a challenge arriving from this
				// exchange ends the wait below.
				challenge = null;
				int attempts = 0;
				// Polls ReadResponse every 100 ms until challenge is no longer null; after 51
				// polls, about five seconds, it gives up and returns false.
				while (challenge == null)
				{
					Thread.Sleep(100);
					ReadResponse(true, out string _);
					attempts++;
					if (attempts > 50)
					{
						ok = false;
						break;
					}
				}
			}
			if (ok)
			{
				// True here means the response was sent, not that the device accepted it;
				// IsVerified reflects acceptance through unlocked.
				ok = SendUnlockResponse(keyIndex, payload);
			}
		}
		catch (Exception ex)
		{
			// Any exception, including one from the port, is logged and turned into false rather
			// than passed to the caller.
			LogMessage(ex.ToString(), true);
			ok = false;
		}
		return ok;
	}

	private bool SendUnlockResponse(int keyIndex, byte[] payload)
	{
		bool ok = true;
		try
		{
			ok = payload != null && payload.Length == 8;
			if (ok)
			{
				// A fresh random byte seeds each response, so the bytes sent differ every time
				// even for the same payload and challenge.
				byte[] seedBytes = new byte[1];
				using (RandomNumberGenerator random = RandomNumberGenerator.Create())
				{
					random.GetBytes(seedBytes);
				}
				byte seed = seedBytes[0];
				byte id = Convert.ToByte(keyIndex);
				Crc16Calculator crc = new Crc16Calculator(CrcPolynomial.Default);
				ushort checksum = crc.ComputeChecksum(payload, 0);
				LogMessage(StringLookup.GetString(-1377232460) + id + StringLookup.GetString(-1377232473) + seed.ToString(StringLookup.GetString(-1377269870)) + StringLookup.GetString(-1377232469) + checksum.ToString(StringLookup.GetString(-1377239522)), true);
				string text = StringLookup.GetString(-1377232420) + Convert.ToChar(id);
				// Each payload byte is combined by XOR with the matching challenge byte, so
				// challenge must hold at least 8 bytes. A shorter one throws, and the catch below
				// then returns false.
				for (int i = 0; i < 8; i++)
				{
					byte challengeByte = challenge[i];
					byte payloadByte = payload[i];
					text = text + Convert.ToChar((byte)(payloadByte ^ challengeByte)).ToString();
				}
				// The header carries the payload checksum low byte first, then the high byte, then
				// the seed XOR 0x55; a seed of 0x10 sends 0x45. The body after it is each
				// character of text XOR the seed.
				string command = StringLookup.GetString(-1377232444) + Convert.ToChar((byte)(checksum & 0xFF)).ToString() + Convert.ToChar((byte)((checksum & 0xFF00) >> 8)).ToString() + Convert.ToChar((byte)(seed ^ 0x55)).ToString();
				string source = text;
				for (int j = 0; j < source.Length; j++)
				{
					byte value = Convert.ToByte(source[j]);
					command += Convert.ToChar((byte)(value ^ seed)).ToString();
				}
				SendCommand(command);
			}
		}
		catch (Exception ex)
		{
			LogMessage(ex.ToString(), true);
			ok = false;
		}
		return ok;
	}

	/// <summary>
	/// True only after the device itself has checked an unlock response and reported its options
	/// unlocked on this connection.
	/// </summary>
	public bool IsVerified()
	{
		return isConnected && unlocked;
	}

	public string GetVerificationText()
	{
		// Example: flags 0xE4 give the formatted serial, a space and "E4". Any state other than
		// verified gives an empty string.
		return IsVerified() ? FormatSerial(serialNumber) + " " + optionFlags.ToString("X2") : string.Empty;
	}

	/// <summary>
	/// True while the device behind this driver is connected, as the partner of a tracking or
	/// settings exchange needs it.
	/// </summary>
	public bool IsAnalyzerActive()
	{
		return isConnected;
	}

	private bool HasMinimumRange()
	{
		// Only the two plus models of detectedModel count as having the minimum range.
		return IsPlusModel();
	}

	/// <summary>
	/// Suspends every reader thread while set, so that WaitForReply can read the port itself.
	/// </summary>
	public static void SuspendReaders(bool suspend)
	{
		globalStop = suspend;
	}

	public string GetMainboardSerial()
	{
		// Clears the mainboard serial when disconnected, as GetMainSerial does for the main
		// serial.
		if (!isConnected)
		{
			serialNumber = string.Empty;
		}
		return FormatSerial(serialNumber);
	}

	public void SetSerialNumber(string value)
	{
		serialNumber = value;
	}

	public Analyzer GetParent()
	{
		return parent;
	}

	public void SetParent(Analyzer value)
	{
		parent = value;
	}

	public bool IsPowered()
	{
		return powered;
	}

	public void SetPowered(bool value)
	{
		// Commands are sent only on a real change. Turning on always sends SendHoldMax, and
		// turning off sends SendRelease only when holdSetting is not its zero value. The field is
		// stored after the command either way.
		if (value != powered)
		{
			if (value)
			{
				SendHoldMax();
			}
			else if (holdSetting != 0)
			{
				SendRelease();
			}
		}
		powered = value;
	}
}
