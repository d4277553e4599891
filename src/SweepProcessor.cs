/*
 * Runs one background thread that drains a shared input queue of mixed items (text messages, sweep
 * traces, sweep settings and anything else) and keeps recent sweeps in a SampleBuffer of its own.
 * From that buffer, and from a live snapshot of pending points, it computes realtime, average,
 * maximum, minimum and max-hold traces, marker readouts, channel bar lists, history annotations
 * and waterfall images, and writes them into the shared ScanState. Status text, errors and every
 * forwarded item go to an output queue that the user interface polls. Public methods called from
 * other threads rebuild traces from the caller-supplied sample buffer while holding a lock on it.
 * Call StartWorker once, use PauseWorker and ResumeWorker as needed, and finish with StopWorker.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Diagnostics;

//CLASSE THREAD DE TRANSDUTOR
sealed class SweepProcessor
{
    #region VARIAVEIS THREAD
    //VARIAVEIS THREAD
    private		ConcurrentQueue<Object>				inputQueue			= null;
    /// <summary>
    /// Created in the constructor and never replaced. It carries error and status strings,
    /// forwarded traces, forwarded settings and any unrecognised input item, in the order the
    /// worker produces them.
    /// </summary>
    private		ConcurrentQueue<Object>				outputQueue			= null;
    /// <summary>
    /// Replaced by every StartWorker call that actually starts a thread, so StopWorker cancels the
    /// token held by the most recently started worker.
    /// </summary>
    private		CancellationTokenSource				cancellationSource	= null;
    /// <summary>
    /// Volatile because PauseWorker and ResumeWorker set it from other threads while the worker
    /// polls it at the top of every loop pass.
    /// </summary>
    private		volatile bool						paused				= false;
	private		Thread								workerThread		= null;
    /// <summary>
    /// Capacity of the worker's SampleBuffer and the upper limit of the channel history depth in
    /// BuildChannelTraces. It is static and writable, so a change affects only buffers created
    /// afterwards.
    /// </summary>
    public	  	static ushort						MaxPointCount		= 100;

    //REFERENCIAS PARA CLASSES
    SampleBuffer			sampleBuffer		= null;
    /// <summary>
    /// Also serves as the lock object in GetTraceSnapshot, so any other code that locks this same
    /// instance is kept out while a snapshot is taken.
    /// </summary>
    CommandQueue			commandQueue		= null;
    /// <summary>
    /// Receives every computed frame, image, marker table and list. GetState hands out this same
    /// instance, not a copy.
    /// </summary>
    ScanState				state				= null;
    /// <summary>
    /// Cached waterfall image that grows one frame at a time. Callers only ever receive clones, and
    /// it is replaced through StoreDeviceBitmap or discarded by SetResetPending, each under
    /// bitmapLock, since SetResetPending runs on the caller's thread.
    /// </summary>
    System.Drawing.Bitmap	deviceBitmap		= null;
    readonly object			bitmapLock			= new object();
    /// <summary>
    /// Set from other threads through SetResetPending. The worker honours it when it takes the next
    /// item or at the next idle tick, and ResetBuffer clears it.
    /// </summary>
    volatile bool			resetPending		= false;
    /// <summary>
    /// When false, the worker still buffers and forwards traces but computes nothing from them.
    /// Trace building then only happens through the public Set/Send/Apply methods.
    /// </summary>
    volatile bool			autoProcessing		= true;
    #endregion

    /// <summary>
    /// The input queue, command queue and sample buffer are shared with the caller. The output
    /// queue and the ScanState are created here, and the worker thread is not started until
    /// StartWorker is called.
    /// </summary>
    public SweepProcessor(ConcurrentQueue<Object> inputQueue, CommandQueue commandQueue, SampleBuffer sampleBuffer)
    {
        this.inputQueue = inputQueue;
        this.outputQueue = new ConcurrentQueue<Object>();
        this.cancellationSource = new CancellationTokenSource();
        this.state = new ScanState();
        this.commandQueue = commandQueue;
        this.sampleBuffer = sampleBuffer;
    }

    #region PROTECTED

    /// <summary>
    /// Returns a snapshot of the pending live points, or null when the queue is empty or the
    /// snapshot throws. Callers treat null as "no partial sweep in progress".
    /// </summary>
    internal CommandQueue GetTraceSnapshot()
    {
        CommandQueue snapshot = null;
        try
        {
            Monitor.Enter(this.commandQueue);
            if (this.commandQueue != null
                && this.commandQueue.GetCount() > 0)
            {
                // The snapshot is taken while the lock is held, so later reads outside the lock
                // work on a stable copy even while new points are queued.
                snapshot = this.commandQueue.GetSnapshot();
            }
        }
        catch
        {
            snapshot = null;
        }
        finally
        {
            Monitor.Exit(this.commandQueue);
        }
        return snapshot;
    }

    /// <summary>
    /// Returns the live state object that the worker writes to, so readers see updates as they
    /// happen.
    /// </summary>
    public ScanState GetState()
    {
        return this.state;
    }

    public bool IsAutoProcessing()
    {
        return this.autoProcessing;
    }

    /// <summary>
    /// Takes effect on the worker's next loop pass, because the field is volatile.
    /// </summary>
    public void SetAutoProcessing(bool value)
    {
        this.autoProcessing = value;
    }

    #endregion

    /// <summary>
    /// device graphics
    /// </summary>
    private Bitmap GetDeviceBitmap(int width, int height, bool keepExisting)
    {
        lock (this.bitmapLock)
        {
            try
            {
                // A new blank bitmap is made only when none is cached or, unless keepExisting is set,
                // the requested width differs. A height change alone keeps the old one. Example:
                // cached 600x100, a request for 600x200 keeps it, while a request for 1200x100
                // replaces it.
                if (this.deviceBitmap == null 
                    || (!keepExisting && width != this.deviceBitmap.Width))
                {
                    this.deviceBitmap?.Dispose();
                    this.deviceBitmap = new Bitmap(width, height);
                }
            }
            catch (Exception ex)
            {
                // A creation failure is reported and the cache is cleared, so the method returns null
                // and the caller's renderer gets no image.
                this.outputQueue.Enqueue(StringLookup.GetString(-1377209195) + ex.ToString());
                this.deviceBitmap = null;
            }
            // Returns a clone, so the renderer can draw into it freely. The cache only changes when
            // StoreDeviceBitmap is called.
            return (System.Drawing.Bitmap)this.deviceBitmap?.Clone();
        }
    }

    private void StoreDeviceBitmap(System.Drawing.Bitmap image)
    {
        // Stores a clone of the rendered image, so the caller's renderer keeps ownership of its
        // own bitmap. If cloning fails the cache stays null and the next GetDeviceBitmap starts a
        // blank image.
        lock (this.bitmapLock)
        {
            try
            {
                this.deviceBitmap?.Dispose();
                this.deviceBitmap = null;
                this.deviceBitmap = (System.Drawing.Bitmap)image.Clone();
            }
            catch
            {
                this.deviceBitmap = null;
            }
        }
    }

    public  System.Collections.Concurrent.ConcurrentQueue<System.Object> GetOutputQueue()
    {
        return this.outputQueue;
    }

    /// <summary>
    /// Applies new sweep settings to the state. It returns false and reports the exception when
    /// they are rejected. The worker does not use the return value and clears its buffer either
    /// way.
    /// </summary>
    private bool HandleSettingsChange(SweepConfig config)
    {
        bool result = true;
        try
        {
            this.state.ApplySweepConfig(config);
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377209167) + ex.ToString());
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Chooses what to build for the current display mode. When paused in the Wi-Fi analyzer mode
    /// it builds channel bars. When recording it builds only on redraw requests. Otherwise it
    /// builds the swept traces. Returns false when nothing was built.
    /// </summary>
    private bool ProcessTraces(SampleBuffer buffer, bool redraw)
    {
        bool result = false;
        // Channel bars are still refreshed while paused, so the analyzer view keeps showing the
        // buffered sweeps.
        if (this.state.GetIsPaused() && this.state.GetDisplayMode() == TraceData.AppMode.MODE_WIFI_ANALYZER)
        {
            result = this.BuildChannelTraces(buffer, 0);
        }
        else if (this.state.GetIsRecording())
        {
            // While recording, idle ticks (redraw false) do nothing and return false.
            if (redraw)
            {
                // Locked recording draws the waterfall from the worker's own buffer. Unlocked
                // recording builds history annotations from the caller-supplied sample buffer,
                // which is locked for the duration.
                if (this.state.GetIsLocked())
                {
                    result = this.BuildSweepTraces(buffer, true, 0, false);
                }
                else
                {
                    try
                    {
                        Monitor.Enter(this.sampleBuffer);
                        result = this.BuildTraceHistory(this.sampleBuffer, 0);
                    }
                    finally
                    {
                        Monitor.Exit(this.sampleBuffer);
                    }
                }
            }
        }
        else
        {
            // Normal live path. New traces come in with redraw true, and idle ticks come in with
            // redraw false, which also refreshes max hold.
            result = this.BuildSweepTraces(buffer, redraw, 0, false);
        }
        return result;
    }

    private void ResetBuffer(SampleBuffer buffer)
    {
        // The flag is cleared before the buffer, so a SetResetPending call that arrives during the
        // clear is kept for the next pass.
        this.resetPending = false;
        buffer.Clear();
    }

    /// <summary>
    /// Disposes the cached waterfall at once on the calling thread, under the lock that the
    /// worker takes to read or replace it. The worker's buffer is only emptied on its next pass,
    /// when it sees the flag.
    /// </summary>
    public void SetResetPending(bool value)
    {
        lock (this.bitmapLock)
        {
            this.deviceBitmap?.Dispose();
            this.deviceBitmap = null;
        }
        this.resetPending = value;
    }

    /// <summary>
    /// Rebuilds the swept traces and a waterfall (drawSpectrogram true) from the caller-supplied
    /// buffer. When not live, traceIndex picks the sweep treated as the newest, for example 4 uses
    /// stored sweeps 0 to 4.
    /// </summary>
    public void SetTraceMode(ushort traceIndex)
    {
        try
        {
            Monitor.Enter(this.sampleBuffer);
            this.BuildSweepTraces(this.sampleBuffer, false, traceIndex, true);
        }
        finally
        {
            Monitor.Exit(this.sampleBuffer);
        }
    }

    /// <summary>
    /// Rebuilds the history annotations ending at traceIndex from the caller-supplied buffer while
    /// holding its lock. In live mode traceIndex is replaced by the newest sweep.
    /// </summary>
    public void SendTraceHistory(ushort traceIndex)
    {
        try
        {
            Monitor.Enter(this.sampleBuffer);
            this.BuildTraceHistory(this.sampleBuffer, traceIndex);
        }
        finally
        {
            Monitor.Exit(this.sampleBuffer);
        }
    }

    /// <summary>
    /// Rebuilds the channel bar lists and labels from the caller-supplied buffer while holding its
    /// lock, using the same traceIndex rule as the other rebuild methods.
    /// </summary>
    public void ApplyPointLists(ushort traceIndex)
    {
        try
        {
            Monitor.Enter(this.sampleBuffer);
            this.BuildChannelTraces(this.sampleBuffer, traceIndex);
        }
        finally
        {
            Monitor.Exit(this.sampleBuffer);
        }
    }

    /// <summary>
    /// Ends a sweep by pushing a frame with no traces or markers. When locked, it also pushes a
    /// waterfall drawn from the cached image with the current progress and marker lines.
    /// </summary>
    public bool CompleteSweep()
    {
        bool result = true;
        try
        {
            System.Drawing.Bitmap image = null;
            if (this.state.GetIsLocked())
            {
                double[] channelValues = null;
                // Channel frequencies are passed only when at least one channel is enabled.
                // Otherwise the image gets no marker lines.
                if (this.state.HasAnyChannelEnabled())
                {
                    channelValues = this.state.GetChannelValues();
                }
                image = this.DrawPanel(null, channelValues, false, false, true);
            }
            this.state.UpdateScan(null, null, image, null, null);
            // Errors collected by the state during the update are reported once and cleared by
            // TakeLastError.
            if (!this.state.HasNoError())
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377209125) + this.state.TakeLastError());
            }
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377209120) + ex.ToString());
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Sets the flag and waits 50 ms. The worker only checks the flag at the top of a loop pass, so
    /// an item already being processed still finishes.
    /// </summary>
    public void PauseWorker()
    {
        if (!this.paused)
        {
            this.paused = true;
            Thread.Sleep(50);
        }
    }

    public void ResumeWorker()
    {
        this.paused = false;
    }

    /// <summary>
    /// Starts a thread only when none exists or the previous one has ended, so repeated calls do
    /// nothing while a worker runs. It is a background thread, so it does not keep the process
    /// alive on exit.
    /// </summary>
    public void StartWorker()
    {
        if (this.workerThread == null
            || !this.workerThread.IsAlive)
        {
            this.cancellationSource = new CancellationTokenSource();
            // The token is captured before the thread starts, so this worker keeps watching its
            // own token even after a later restart replaces the source.
            var token = this.cancellationSource.Token;
            this.workerThread = new Thread(() => this.WorkerLoop(token))
            {
                IsBackground = true
            };
            this.workerThread.Start();
        }
    }

    /// <summary>
    /// Requests cancellation and waits up to 5 s for the loop to notice. If the thread is still
    /// alive after that, it reports this through the output queue and calls Thread.Abort.
    /// </summary>
    public void StopWorker()
    {
        if (this.workerThread != null && this.workerThread.IsAlive)
        {
            this.cancellationSource.Cancel();
            if (!this.workerThread.Join(5000))
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377209085));
                this.workerThread.Abort();
            }
        }
    }

    /// <summary>
    /// Builds the five display traces for one pass. It merges the live snapshot and the newest
    /// stored sweep, derives average, minimum and maximum over recent sweeps, and reduces long
    /// sweeps to 1200 points. It then converts everything to screen coordinates, optionally adds
    /// markers and a waterfall image, and stores the frame in the state. Returns false when there
    /// is no data or when building fails.
    /// </summary>
    private bool BuildSweepTraces(SampleBuffer buffer, bool redraw, ushort traceIndex, bool drawSpectrogram)
    {
        // Only live mode looks at pending points. Replayed data uses stored sweeps only.
        bool isLive = this.state.GetSweepMode() == TraceData.SweepMode.LIVE;
        CommandQueue snapshot = null;
        if (isLive)
        {
            snapshot = this.GetTraceSnapshot();
        }
        // In live mode every stored sweep counts. Otherwise traceIndex + 1 sweeps count, for
        // example traceIndex 4 gives traceCount 5 and lastIndex 4.
        ushort traceCount = buffer.GetCount();
        if (!isLive)
        {
            traceCount = (ushort)(traceIndex + 1);
        }
        // With no stored sweep, work continues only when the snapshot has points of its own.
        if (traceCount == 0)
        {
            if (snapshot == null || snapshot.GetCount() == 0)
            {
                return false;
            }
        }
        bool result = true;
        try
        {
            CalibrationCurve lastTrace = null;
            ushort lastIndex = 0;
            if (traceCount > 0)
            {
                lastIndex = (ushort)(traceCount - 1);
                lastTrace = buffer.GetTrace(lastIndex);
            }
            // Both sources empty: nothing to draw, and the state is left as it was.
            if (snapshot == null && lastTrace == null)
            {
                return false;
            }
            bool isLocked = this.state.GetIsLocked();
            bool isFiltered = this.state.GetIsFiltered();
            // Mode flags are indexed 0 realtime, 1 average, 2 maximum, 3 minimum, 4 max hold. A
            // locked display forces realtime on unless filtered, and forces max hold on when
            // filtered, so DrawPanel always has a trace to draw.
            bool showRealtime = this.state.GetModeFlags()[0] || (isLocked && !isFiltered);
            bool showMin = this.state.GetModeFlags()[3];
            bool showMax = this.state.GetModeFlags()[2];
            bool showMaxHold = this.state.GetModeFlags()[4] || (isLocked & isFiltered);
            bool showAverage = this.state.GetModeFlags()[1];
            CalibrationCurve computedMaxHold = null;
            // Max hold is refreshed only on idle passes, not on redraws. Live mode folds the
            // snapshot into the buffer's running max hold, while replay recomputes it over sweeps
            // 0 to lastIndex.
            if (!redraw & showMaxHold)
            {
                if (isLive)
                {
                    buffer.UpdateMaxHold(null, snapshot, false);
                }
                else
                {
                    computedMaxHold = buffer.ComputeMaxHold(0, lastIndex);
                }
            }
            bool[] enabled = new bool[5]{ showRealtime, showAverage, showMax, showMin, showMaxHold };
            // The frequency axis comes from the newest complete sweep when one exists, otherwise
            // from the snapshot.
            ushort pointCount = (lastTrace != null) ? lastTrace.GetPointCount() : snapshot.GetPointCount();
            double startFrequency = (lastTrace != null) ? lastTrace.GetStart() : snapshot.GetStart();
            double step = (lastTrace != null) ? lastTrace.GetStep() : snapshot.GetStep();
            double endFrequency = (lastTrace != null) ? lastTrace.GetEnd() : snapshot.GetEnd();
            CalibrationCurve[] traces = new CalibrationCurve[5];
            int traceType;
            for (traceType = 0; traceType < 5; traceType++)
            {
                if (enabled[traceType])
                {
                    traces[traceType] = new CalibrationCurve(startFrequency, step, pointCount);
                }
            }
            CalibrationCurve[] reducedTraces = new CalibrationCurve[5];
            CalibrationCurve[] selectedTraces = new CalibrationCurve[5];
            bool reduce = false;
            int decimation = 1;
            int[] updateCounters = new int[5];
            double[] maxLevels = new double[5];
            double[] minLevels = new double[5];
            double levelOffset = 0d;
            levelOffset = this.state.GetLevel();
            ushort sampleCount = 0;
            ushort reducedCount = 0;
            // The point loop covers the full newest sweep, or only the snapshot's points when no
            // sweep is stored yet.
            if (lastTrace != null)
            {
                sampleCount = lastTrace.GetPointCount();
                reducedCount = 1200;
            }
            else
            {
                sampleCount = snapshot.GetCount();
                reducedCount = Math.Min((ushort)1200, sampleCount);
            }
            if (lastTrace != null || snapshot != null)
            {
                // Sweeps over 1500 points are decimated into up to 1200 slots. Example: 2400
                // points gives decimation 2, so slots are written at points 2, 4, ..., 2398, which
                // is 1199 slots spread over (end - start) / 1198 steps; 2000 points give 999 slots.
                reduce = pointCount > 1500;
                if (reduce)
                {
                    decimation = (pointCount + 1199) / 1200;
                    reducedCount = (ushort)Math.Min(reducedCount, (pointCount - 1) / decimation);
                    double reducedStep = (endFrequency - startFrequency) / (reducedCount - 1.0);
                    for (int type = 0; type < 5; type++)
                    {
                        if (enabled[type])
                        {
                            reducedTraces[type] = new CalibrationCurve(startFrequency, reducedStep, reducedCount);
                            // Extremes start at the opposite ends of the range, -140 and 50, so
                            // the first real sample replaces both.
                            maxLevels[type] = -140.0;
                            minLevels[type] = 50.0;
                        }
                    }
                }
            }
            // The sweep code is used here as the number of sweeps that average, minimum and
            // maximum span.
            uint sweepCode = this.state.GetSweepCode();
            ushort realtimeIndex = 0;
            ushort minIndex = 0;
            ushort maxIndex = 0;
            ushort averageIndex = 0;
            ushort maxHoldIndex = 0;
            for (ushort point = 0; point < sampleCount; point++)
            {
                double level = 0d;
                bool fromSnapshot = false;
                // Snapshot points cover the front of the sweep and the newest stored sweep fills
                // the rest. A sweep in progress therefore overlays the last complete one.
                if (snapshot != null && point < snapshot.GetCount())
                {
                    fromSnapshot = true;
                    level = snapshot.GetCorrectedValue(point, null, false);
                }
                else if (lastTrace != null)
                {
                    level = lastTrace.GetCorrectedValue(point, null, false);
                }
                if (showRealtime)
                {
                    // The level offset is added while still in dBm, and only then converted to the
                    // display unit.
                    double realtimeLevel = TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, level + levelOffset, this.state.GetBand());
                    traces[0].SetPoint(point, (float)realtimeLevel);
                    if (reduce)
                    {
                        AddToMaxHold(point, decimation, realtimeLevel, updateCounters, TraceData.Marker.REALTIME, reducedTraces, maxLevels, minLevels, ref realtimeIndex);
                    }
                }
                // The current level always counts as one sample of the average, minimum and
                // maximum, even when there is no history.
                double maxLevel = level;
                double minLevel = level;
                int averageCount = 1;
                double averageSum = level;
                // History exists when the snapshot is current and any sweep is stored, or when at
                // least two sweeps are stored. In the second case the newest stored sweep is the
                // current one and is left out of the history.
                if ((fromSnapshot && buffer.GetCount() > 0) || (!fromSnapshot && buffer.GetCount() > 1 && lastIndex > 0))
                {
                    if (showMin | showMax | showAverage)
                    {
                        ushort newestIndex = 0;
                        if (fromSnapshot)
                        {
                            newestIndex = lastIndex;
                        }
                        else
                        {
                            newestIndex = (ushort)(lastIndex - 1);
                        }
                        // Starting at newest + 2 - sweepCode gives sweepCode - 1 history sweeps
                        // plus the current level. Example: newest 9 and code 4 give oldest 7, so
                        // sweeps 7, 8, 9 plus the current one make four samples. A code of 0 or 1,
                        // or one larger than the buffer, falls back to all history from 0.
                        int oldestIndex = (int)(newestIndex + 2 - (long)(ulong)sweepCode);
                        if (oldestIndex < 0 || oldestIndex > newestIndex)
                        {
                            oldestIndex = 0;
                        }
                        for (ushort history = (ushort)oldestIndex; history <= newestIndex; history++)
                        {
                            CalibrationCurve historyTrace = buffer.GetTrace(history);
                            if (historyTrace != null)
                            {
                                double historyLevel = historyTrace.GetCorrectedValue(point, null, false);
                                averageCount++;
                                averageSum += historyLevel;
                                if (minLevel > historyLevel)
                                {
                                    minLevel = historyLevel;
                                }
                                if (maxLevel < historyLevel)
                                {
                                    maxLevel = historyLevel;
                                }
                            }
                        }
                    }
                }
                if (showAverage)
                {
                    // The sum already includes the current level, so dividing by averageCount
                    // averages every sample, for example (-70 + -80 + -90) / 3 = -80.
                    if (averageCount > 1)
                    {
                        averageSum /= averageCount;
                    }
                    double averageLevel = TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, averageSum + levelOffset, this.state.GetBand());
                    traces[1].SetPoint(point, (float)averageLevel);
                    if (reduce)
                    {
                        AddToMaxHold(point, decimation, averageLevel, updateCounters, TraceData.Marker.AVERAGE, reducedTraces, maxLevels, minLevels, ref averageIndex);
                    }
                }
                if (showMin)
                {
                    double minimumLevel = TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, minLevel + levelOffset, this.state.GetBand());
                    traces[3].SetPoint(point, (float)minimumLevel);
                    if (reduce)
                    {
                        AddToMaxHold(point, decimation, minimumLevel, updateCounters, TraceData.Marker.MIN, reducedTraces, maxLevels, minLevels, ref minIndex);
                    }
                }
                if (showMax)
                {
                    double maximumLevel = TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, maxLevel + levelOffset, this.state.GetBand());
                    traces[2].SetPoint(point, (float)maximumLevel);
                    if (reduce)
                    {
                        AddToMaxHold(point, decimation, maximumLevel, updateCounters, TraceData.Marker.MAX, reducedTraces, maxLevels, minLevels, ref maxIndex);
                    }
                }
                if (showMaxHold)
                {
                    // Live mode reads the buffer's running max hold. Replay uses the one computed
                    // above. When neither exists, the max-hold trace keeps its initial values.
                    CalibrationCurve maxHoldTrace = (!isLive) ? computedMaxHold : buffer?.GetMaxHold();
                    if (maxHoldTrace != null)
                    {
                        double maxHoldLevel = maxHoldTrace.GetCorrectedValue(point, null, false) + levelOffset;
                        maxHoldLevel = TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, maxHoldLevel, this.state.GetBand());
                        traces[4].SetPoint(point, (float)maxHoldLevel);
                        if (reduce)
                        {
                            AddToMaxHold(point, decimation, maxHoldLevel, updateCounters, TraceData.Marker.MAX_HOLD, reducedTraces, maxLevels, minLevels, ref maxHoldIndex);
                        }
                    }
                }
            }
            // X positions are built once from the first enabled trace. All enabled traces share
            // the same axis and point count, reduced or full.
            float[] xPositions = null;
            ushort outputCount = sampleCount;
            for (int type = 0; type < 5; type++)
            {
                if (enabled[type])
                {
                    // The reduced trace is used when reduction produced points, otherwise the
                    // full-resolution one.
                    SelectTrace((TraceData.Marker)type, reducedTraces, selectedTraces, traces);
                    if (xPositions == null)
                    {
                        outputCount = selectedTraces[type].GetPointCount();
                        if (outputCount > 0)
                        {
                            xPositions = new float[outputCount];
                            for (ushort position = 0; position < outputCount; position++)
                            {
                                double frequency = selectedTraces[type].GetPosition(position);
                                xPositions[position] = this.FrequencyToX(frequency);
                            }
                        }
                    }
                }
            }
            // Marker readouts are computed only when at least one channel marker is enabled, so
            // markers stays null otherwise.
            bool hasChannels = this.state.HasAnyChannelEnabled();
            MarkerTable markers = null;
            if (hasChannels)
            {
                markers = this.CalcMarkerTable(traces);
            }
            RFEDataUtilities.PointPairList extraListA = null;
            RFEDataUtilities.PointPairList extraListB = null;
            System.Drawing.Bitmap image = null;
            // A waterfall image is produced only while locked and with stored sweeps. Otherwise
            // image stays null in the frame update.
            if (this.state.GetIsLocked() && buffer.GetCount() > 0)
            {
                double[] markerFrequencies = null;
                if (drawSpectrogram)
                {
                    if (hasChannels)
                    {
                        markerFrequencies = markers.GetFrequencies();
                    }
                    image = this.DrawSpectrogram(buffer, markerFrequencies, traceIndex);
                }
                else
                {
                    // TakePendingUpdate is evaluated only when channels exist and marker 0 is off,
                    // and it consumes the pending flag when it runs.
                    bool markerUpdate = hasChannels && (markers.IsEnabled(0) || this.state.TakePendingUpdate());
                    if (redraw | markerUpdate)
                    {
                        CalibrationCurve panelTrace = this.state.GetIsFiltered() ? selectedTraces[4] : selectedTraces[0];
                        if (hasChannels)
                        {
                            markerFrequencies = markers.GetFrequencies();
                        }
                        image = this.DrawPanel(panelTrace, markerFrequencies, redraw, markerUpdate, false);
                    }
                }
            }
            // Disabled trace types get a null Y array, so the frame keeps five slots in the fixed
            // type order.
            float[][] yPositions = new float[5][];
            for (ushort type = 0; type < 5; type++)
            {
                float[] values = null;
                if (enabled[type] && outputCount > 0)
                {
                    values = new float[outputCount];
                    for (ushort position = 0; position < outputCount; position++)
                    {
                        float amplitude = selectedTraces[type].GetValue(position);
                        values[position] = this.AmplitudeToY(amplitude);
                    }
                }
                yPositions[type] = values;
            }
            SweepFrame frame = new SweepFrame(xPositions, yPositions, this.state.GetLeftMargin(), this.state.GetRightMargin(), this.state.GetPaddingB());
            this.state.UpdateScan(frame, markers, image, extraListA, extraListB);
            if (!this.state.HasNoError())
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377209125) + this.state.TakeLastError());
            }
        }
        catch (Exception ex)
        {
            // Any failure is reported and returns false. Values already written to the state by
            // earlier passes are kept.
            this.outputQueue.Enqueue(StringLookup.GetString(-1377208976) + ex.ToString());
            result = false;
        }
        return result;
    }

    //PROTECTED

    private bool BuildChannelTraces(SampleBuffer buffer, ushort traceIndex)
    {
        // Builds the channel bar plot for the Wi-Fi analyzer view. Each bar is the peak over
        // recent sweeps, with labels per band and separate point lists for the channel sub-groups
        // read through TraceStatistics. The same snapshot and traceIndex rules as BuildSweepTraces
        // decide the input.
        bool isLive = this.state.GetSweepMode() == TraceData.SweepMode.LIVE;
        CommandQueue snapshot = null;
        if (isLive)
        {
            snapshot = this.GetTraceSnapshot();
        }
        ushort traceCount = buffer.GetCount();
        if (!isLive)
        {
            traceCount = (ushort)(traceIndex + 1);
        }
        if (traceCount == 0)
        {
            if (snapshot == null || snapshot.GetCount() == 0)
            {
                return false;
            }
        }
        ushort channelCount;
        try
        {
            CalibrationCurve lastTrace = null;
            ushort lastIndex = 0;
            if (traceCount > 0)
            {
                lastIndex = (ushort)(traceCount - 1);
                lastTrace = buffer.GetTrace(lastIndex);
            }
            double levelOffset = 0d;
            levelOffset = this.state.GetLevel();
            if (lastTrace != null)
            {
                channelCount = lastTrace.GetPointCount();
            }
            else
            {
                channelCount = snapshot.GetCount();
            }
            // Sweeps with more than 59 points are not treated as channel data. The method returns
            // false without touching the state.
            if (channelCount > 59)
            {
                return false;
            }
            // Bar peaks look back ten times the sweep code, capped at MaxPointCount. Example: code
            // 3 gives 30 sweeps, while code 20 gives 200, which is capped to 100 by default.
            uint historyDepth = this.state.GetSweepCode();
            historyDepth *= 10u;
            if (historyDepth > MaxPointCount)
            {
                historyDepth = MaxPointCount;
            }
            ushort trfeIndex = 0;
            ushort srcIndex = 0;
            ushort antIndex = 0;
            // The shared statistics are cleared for each build and filled through AddLevel as
            // channels are visited. Each GetLevel read therefore reflects only the channels added
            // so far.
            TraceStatistics.Reset();
            System.Collections.Generic.List<string> channelLabels = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> trfeLabels = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> srcLabels = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> antLabels = new System.Collections.Generic.List<string>();
            RFEDataUtilities.PointPairList channelPoints = new RFEDataUtilities.PointPairList();
            RFEDataUtilities.PointPairList trfePoints = new RFEDataUtilities.PointPairList();
            RFEDataUtilities.PointPairList srcPoints = new RFEDataUtilities.PointPairList();
            RFEDataUtilities.PointPairList antPoints = new RFEDataUtilities.PointPairList();
            // Bars start at this base value: -140 in dBm scales, or a tiny positive value when the
            // display unit is watts.
            double baseLevel = -140d;
            if (this.state.GetBand() == TraceData.ScaleUnit.WATT)
            {
                baseLevel = 1E-15;
            }
            for (ushort channel = 0; channel < channelCount; channel++)
            {
                double level = 0d;
                bool fromSnapshot = false;
                if (snapshot != null && channel < snapshot.GetCount())
                {
                    fromSnapshot = true;
                    level = snapshot.GetCorrectedValue(channel, null, false);
                }
                else if (lastTrace != null)
                {
                    level = lastTrace.GetCorrectedValue(channel, null, false);
                }
                double peakLevel = level;
                // Same history window rule as the swept traces, but only the highest level is kept
                // per channel.
                if ((fromSnapshot && buffer.GetCount() > 0) || (!fromSnapshot && buffer.GetCount() > 1 && lastIndex > 0))
                {
                    ushort newestIndex = 0;
                    if (fromSnapshot)
                    {
                        newestIndex = lastIndex;
                    }
                    else
                    {
                        newestIndex = (ushort)(lastIndex - 1);
                    }
                    int oldestIndex = (int)(newestIndex + 2 - (long)(ulong)historyDepth);
                    if (oldestIndex < 0 || oldestIndex > newestIndex)
                    {
                        oldestIndex = 0;
                    }
                    for (int history = oldestIndex; history <= newestIndex; history++)
                    {
                        CalibrationCurve historyTrace = buffer.GetTrace((ushort)history);
                        if (historyTrace != null)
                        {
                            double historyLevel = historyTrace.GetCorrectedValue(channel, null, false);
                            if (peakLevel < historyLevel)
                            {
                                peakLevel = historyLevel;
                            }
                        }
                    }
                }
                double position = 0.0;
                // Each bar's x position comes from the channel table for the active band, and the
                // default table is used when no special band is set.
                if (this.state.IsUltraHighBand())
                {
                    position = TraceStatistics.GetUltraHighChannel(channel).Frequency;
                }
                else if (this.state.IsBand13())
                {
                    position = TraceStatistics.GetBand13Channel(channel).Frequency;
                }
                else if (this.state.IsBand28())
                {
                    position = (double)TraceStatistics.GetBand28Frequency(channel);
                }
                else
                {
                    position = TraceStatistics.GetChannel(channel).Frequency;
                }
                double displayLevel = TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, peakLevel + levelOffset, this.state.GetBand());
                channelPoints.Add(position, displayLevel, baseLevel);
                // Toggle indices are 0 channel labels, 1 TRFE, 2 SRC and 3 ANT. They decide which
                // optional lists are filled.
                bool showChannels = this.state.GetToggleStates()[0];
                bool showTrfe = this.state.GetToggleStates()[1];
                bool showSrc = this.state.GetToggleStates()[2];
                bool showAnt = this.state.GetToggleStates()[3];
                // In the ultra-high band every channel below 59 adds its peak to the statistics.
                // trfeIndex, srcIndex and antIndex count matching channels so that each sub-table
                // is read in order.
                if (this.state.IsUltraHighBand())
                {
                    if (channel < 59)
                    {
                        if (showChannels)
                        {
                            channelLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetUltraHighChannel(channel).Channel.ToString() + StringLookup.GetString(-1377208941) + TraceStatistics.GetUltraHighChannel(channel).Frequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                        }
                        TraceStatistics.AddLevel(peakLevel);
                        if (showTrfe)
                        {
                            if (TraceStatistics.IsUltraHighTrfe(channel))
                            {
                                double trfeFrequency = TraceStatistics.GetUltraHighTrfeChannel(trfeIndex).Frequency;
                                double trfeLevel = (double)TraceStatistics.GetLevel(TraceStatistics.SignalSource.TRFE);
                                trfePoints.Add(trfeFrequency, TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, trfeLevel + levelOffset, this.state.GetBand()), baseLevel);
                                trfeLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetUltraHighTrfeChannel(trfeIndex).Channel.ToString() + StringLookup.GetString(-1377208941) + trfeFrequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                                trfeIndex++;
                            }
                        }
                        if (showSrc && TraceStatistics.IsUltraHighSrc(channel))
                        {
                            double srcFrequency = TraceStatistics.GetUltraHighSrcChannel(srcIndex).Frequency;
                            double srcLevel = (double)TraceStatistics.GetLevel(TraceStatistics.SignalSource.SRC);
                            srcPoints.Add(srcFrequency, TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, srcLevel + levelOffset, this.state.GetBand()), baseLevel);
                            srcLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetUltraHighSrcChannel(srcIndex).Channel.ToString() + StringLookup.GetString(-1377208941) + srcFrequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                            srcIndex++;
                        }
                        if (showAnt && TraceStatistics.IsUltraHighAnt(channel))
                        {
                            double antFrequency = TraceStatistics.GetUltraHighAntChannel(antIndex).Frequency;
                            double antLevel = (double)TraceStatistics.GetLevel(TraceStatistics.SignalSource.ANT);
                            antPoints.Add(antFrequency, TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, antLevel + levelOffset, this.state.GetBand()), baseLevel);
                            antLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetUltraHighAntChannel(antIndex).Channel.ToString() + StringLookup.GetString(-1377208941) + antFrequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                            antIndex++;
                        }
                    }
                }
                else
                {
                    // Outside the ultra-high band only the first 28 channels are labelled. Band 13
                    // labels ignore the channel toggle, and in band 28 only active channels feed
                    // the statistics and sub-lists.
                    if (channel < 28)
                    {
                        if (this.state.IsBand13())
                        {
                            channelLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetBand13Channel(channel).Channel.ToString() + StringLookup.GetString(-1377208941) + position.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                        }
                        else if (this.state.IsBand28())
                        {
                            if (showChannels)
                            {
                                channelLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetBand28Channel(channel).Channel.ToString() + StringLookup.GetString(-1377208941) + TraceStatistics.GetBand28Channel(channel).Frequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                            }
                            if (TraceStatistics.IsBand28Active(channel))
                            {
                                TraceStatistics.AddLevel(peakLevel);
                                if (showTrfe)
                                {
                                    if (TraceStatistics.IsBand28Trfe(channel))
                                    {
                                        double trfeFrequency = TraceStatistics.GetBand28TrfeFrequency(trfeIndex);
                                        double trfeLevel = (double)TraceStatistics.GetLevel(TraceStatistics.SignalSource.TRFE);
                                        trfePoints.Add(trfeFrequency, TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, trfeLevel + levelOffset, this.state.GetBand()), baseLevel);
                                        trfeLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetBand28TrfeChannel(trfeIndex).Channel.ToString() + StringLookup.GetString(-1377208941) + TraceStatistics.GetBand28TrfeChannel(trfeIndex).Frequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                                        trfeIndex++;
                                    }
                                }
                                if (showSrc)
                                {
                                    if (TraceStatistics.IsBand28Src(channel))
                                    {
                                        double srcFrequency = TraceStatistics.GetBand28SrcFrequency(srcIndex);
                                        double srcLevel = (double)TraceStatistics.GetLevel(TraceStatistics.SignalSource.SRC);
                                        srcPoints.Add(srcFrequency, TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, srcLevel + levelOffset, this.state.GetBand()), baseLevel);
                                        srcLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetBand28SrcChannel(srcIndex).Channel.ToString() + StringLookup.GetString(-1377208941) + TraceStatistics.GetBand28SrcChannel(srcIndex).Frequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                                        srcIndex++;
                                    }
                                }
                                if (showAnt)
                                {
                                    if (TraceStatistics.IsBand28Ant(channel))
                                    {
                                        double antFrequency = TraceStatistics.GetBand28AntFrequency(antIndex);
                                        double antLevel = (double)TraceStatistics.GetLevel(TraceStatistics.SignalSource.ANT);
                                        antPoints.Add(antFrequency, TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, antLevel + levelOffset, this.state.GetBand()), baseLevel);
                                        antLabels.Add(StringLookup.GetString(-1377235823) + TraceStatistics.GetBand28AntChannel(antIndex).Channel.ToString() + StringLookup.GetString(-1377208941) + TraceStatistics.GetBand28AntChannel(antIndex).Frequency.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                                        antIndex++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Default labels number channels from 1, so channel 0 is shown as 1.
                            channelLabels.Add(StringLookup.GetString(-1377235823) + (channel + 1).ToString() + StringLookup.GetString(-1377208941) + position.ToString(StringLookup.GetString(-1377289659)) + StringLookup.GetString(-1377231093));
                        }
                    }
                }
            }
            // List order 0 channels, 1 TRFE, 2 SRC, 3 ANT matches labelLists. The main list is the
            // channel list itself.
            RFEDataUtilities.PointPairList[] pointLists = new RFEDataUtilities.PointPairList[4];
            pointLists[0] = channelPoints;
            pointLists[1] = trfePoints;
            pointLists[2] = srcPoints;
            pointLists[3] = antPoints;
            System.Collections.Generic.List<string>[] labelLists = new System.Collections.Generic.List<string>[4] { channelLabels, trfeLabels, srcLabels, antLabels };
            RFEDataUtilities.PointPairList mainList = channelPoints;
            this.state.SetTraces(pointLists, labelLists, mainList);
            if (!this.state.HasNoError())
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377209125) + this.state.TakeLastError());
            }
        }
        catch (Exception ex)
        {
            // Failures are reported and return false, and the previously stored lists stay in
            // place.
            this.outputQueue.Enqueue(StringLookup.GetString(-1377208936) + ex.ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds history annotations by walking backward from one stored sweep. Live mode always
    /// starts at the newest sweep. The depth is the state's gain, limited to the sweeps available:
    /// with traceIndex 9 and gain 4 it adds sweeps 9, 8, 7, 6, and with traceIndex 2 only 2, 1, 0.
    /// </summary>
    private bool BuildTraceHistory(SampleBuffer buffer, ushort traceIndex)
    {
        bool result = true;
        // With an empty buffer nothing is built and the previous annotations stay.
        if (buffer.GetCount() == 0) {
            return false;
        }
        AnnotationSet annotations = new AnnotationSet(this.state.GetGain());
        annotations.SetRange(this.state.GetReference(), this.state.GetThreshold());
        bool isLive = this.state.GetSweepMode() == TraceData.SweepMode.LIVE;
        if (isLive)
        {
            traceIndex = (ushort)(buffer.GetCount() - 1);
        }
        ushort depth = this.state.GetGain();
        ushort available = (ushort)(traceIndex + 1);
        if (depth > available)
        {
            depth = available;
        }
        var remaining = depth;
        while (remaining > 0)
        {
            CalibrationCurve trace = buffer.GetTrace(traceIndex);
            if (!isLive)
            {
                // Only replayed data starts a new annotation row per sweep. Live sweeps are added
                // without row breaks.
                annotations.NextRow();
            }
            if (trace != null)
            {
                annotations.AddTrace(trace, false, this.state.GetLevel());
            }
            remaining--;
            traceIndex--;
        }
        annotations.Finish();
        this.state.SetAnnotations(annotations);
        if (!this.state.HasNoError())
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377209125) + this.state.TakeLastError());
        }
        return result;
    }

    /// <summary>
    /// produce frames thread
    /// </summary>
    private void WorkerLoop(CancellationToken token)
    {
        // Worker body: one item per pass, then an idle check, then a short sleep when the queue
        // was empty. Any unhandled exception ends the loop and the thread after being reported.
        try
        {
            // This buffer belongs to the worker alone. It is distinct from the sampleBuffer used
            // by the public rebuild methods.
            SampleBuffer buffer = new SampleBuffer(MaxPointCount);
            // Measures the time since the last trace arrived or the last idle pass. Idle
            // processing runs only after 200 ms of quiet.
            Stopwatch idleTimer = Stopwatch.StartNew();
            const long idleInterval = 200L;
            while (!token.IsCancellationRequested)
            {
                // Waiting on the token's handle lets cancellation end the pause at once instead of
                // after the 100 ms poll.
                while (paused && !token.IsCancellationRequested)
                {
                    token.WaitHandle.WaitOne(100);
                }
                bool dequeued = false;
                bool processed = false;
                if (!token.IsCancellationRequested)
                {
                    object item;
                    if (this.inputQueue.TryDequeue(out item))
                    {
                        dequeued = true;
                        // A pending reset is applied before the item, so a new item is never
                        // merged with sweeps from before the reset.
                        if (this.resetPending)
                        {
                            this.ResetBuffer(buffer);
                        }
                        string message = item as string;
                        if (message != null)
                        {
                            // A message with this prefix also clears the buffer. Every message is
                            // then forwarded unchanged.
                            if (message.StartsWith(StringLookup.GetString(-1377207851)))
                            {
                                this.ResetBuffer(buffer);
                            }
                            this.outputQueue.Enqueue(message);
                        }
                        else
                        {
                            // A clone is stored, so the buffer never shares the instance that is
                            // forwarded to the output queue.
                            CalibrationCurve trace = item as CalibrationCurve;
                            if (trace != null)
                            {
                                // Arriving traces keep pushing the idle pass back. During a steady
                                // stream, only the per-trace redraw pass runs.
                                idleTimer.Restart();
                                buffer.AddTrace(trace.Clone(), true);
                                if (autoProcessing && this.state.GetSweepMode() == TraceData.SweepMode.LIVE)
                                {
                                    this.ProcessTraces(buffer, true);
                                    processed = true;
                                }
                                this.outputQueue.Enqueue(trace);
                            }
                            else
                            {
                                // New settings invalidate the stored sweeps, so the buffer is
                                // cleared after the settings are applied and forwarded.
                                SweepConfig config = item as SweepConfig;
                                if (config != null)
                                {
                                    this.HandleSettingsChange(config);
                                    this.outputQueue.Enqueue(config);
                                    this.ResetBuffer(buffer);
                                }
                                else
                                {
                                    if (item != null)
                                    {
                                        this.outputQueue.Enqueue(item);
                                    }
                                }
                            }
                        }
                    }
                    // Runs when no trace was processed this pass and more than 200 ms have passed.
                    // It applies any pending reset and then does a non-redraw pass, which also
                    // updates max hold. Power meter and zero-span modes are skipped.
                    if (!processed && idleTimer.ElapsedMilliseconds > idleInterval)
                    {
                        idleTimer.Restart();
                        if (this.resetPending)
                        {
                            this.ResetBuffer(buffer);
                        }
                        if (this.autoProcessing
                            && this.state.GetSweepMode() == TraceData.SweepMode.LIVE
                            && this.state.GetDisplayMode() != TraceData.AppMode.MODE_POWER_METER
                            && this.state.GetDisplayMode() != TraceData.AppMode.MODE_ZERO_SPAN
                            && this.ProcessTraces(buffer, false))
                        {
                            processed = true;
                        }
                    }
                }
                // Sleeps only when the queue was empty, so a backlog drains without delay.
                if (!token.IsCancellationRequested && !dequeued)
                {
                    Thread.Sleep(10);
                }
            }
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377209195) + ex.ToString());
        }
    }

    private void SelectTrace(TraceData.Marker type, CalibrationCurve[] reducedTraces, CalibrationCurve[] selectedTraces, CalibrationCurve[] fullTraces)
    {
        int index = (int)type;
        // The reduced trace wins only when it exists and has points, so an unreduced sweep uses
        // the full trace.
        selectedTraces[index] = (reducedTraces[index] != null && reducedTraces[index].GetPointCount() > 0) ? reducedTraces[index] : fullTraces[index];
    }

    /// <summary>
    /// add trace to max hold in zero-span for averaging sweep
    /// </summary>
    private void AddToMaxHold(ushort point, int decimation, double level, int[] updateCounters, TraceData.Marker type, CalibrationCurve[] targets, double[] maxLevels, double[] minLevels, ref ushort targetIndex)
    {
        try
        {
            // Each trace type has its own counter, target, extremes and write index, taken from
            // the arrays by its Marker value. The Marker values must therefore follow the 0 to 4
            // order used for the enabled flags.
            this.AddToMaxHoldCore(point, decimation, level, ref updateCounters[(int)type], ref targets[(int)type], ref maxLevels[(int)type], ref minLevels[(int)type], ref targetIndex);
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377208903) + ex.ToString());
        }
    }

    /// <summary>
    /// add trace to max hold in zero-span for averaging sweep
    /// </summary>
    private void AddToMaxHoldCore(ushort point, int decimation, double level, ref int updateCounter, ref CalibrationCurve target, ref double maxLevel, ref double minLevel, ref ushort targetIndex)
    {
        try
        {
            // A non-positive decimation would make the modulo below meaningless, so the sample is
            // dropped with a message.
            if (decimation <= 0)
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377208859));
                return;
            }
            if (maxLevel < level)
            {
                maxLevel = level;
            }
            if (minLevel > level)
            {
                minLevel = level;
            }
            // A slot is written at every multiple of decimation except point 0, alternating the
            // lowest and highest level seen since that extreme was last reset. Example with
            // decimation 2: point 2 writes the minimum of points 0 to 2, point 4 writes the
            // maximum of points 0 to 4, and point 6 writes the minimum of points 3 to 6, so both
            // dips and peaks survive reduction.
            if (point > 0 && point % decimation == 0)
            {
                // Stops writing once every slot of the target is written.
                if (targetIndex >= target.GetPointCount())
                {
                    this.outputQueue.Enqueue(StringLookup.GetString(-1377211855));
                }
                else
                {
                    if (updateCounter == 0)
                    {
                        target.SetPoint(targetIndex, (float)minLevel);
                        // Only the extreme just written is reset. The other keeps gathering until
                        // its own turn.
                        minLevel = 50d;
                        updateCounter++;
                    }
                    else
                    {
                        target.SetPoint(targetIndex, (float)maxLevel);
                        maxLevel = -140.0;
                        updateCounter = 0;
                    }
                    targetIndex = (ushort)(targetIndex + 1);
                }
            }
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377211791) + ex.ToString());
        }
    }

    /// <summary>
    /// Builds the marker table. Marker 0 follows the peak of the start-marker trace, markers 1 to 9
    /// sit at fixed channel frequencies, and stored rows get offset frequencies. Readout text is
    /// added only when sweep data exists and no operation is busy.
    /// </summary>
    private MarkerTable CalcMarkerTable(CalibrationCurve[] traces)
    {
        MarkerTable table = null;
        try
        {
            if (table == null)
            {
                table = new MarkerTable();
            }
            // The peak frequency comes from the trace chosen as start marker. If that trace was
            // not built, the frequency stays 0.
            if (this.state.IsChannelEnabled(0))
            {
                double peakFrequency = 0.0;
                table.SetEnabled(0, true);
                float markerLevel = -140f;
                double referenceLevel = -140.0;
                for (int type = 0; type < 5; type++)
                {
                    CalibrationCurve trace = traces[type];
                    if (trace != null && (int)this.state.GetStartMarker() == type)
                    {
                        peakFrequency = trace.GetFullPeakPosition();
                        break;
                    }
                }
                // Every enabled trace is read at the peak frequency. The start-marker trace's
                // value becomes the reference level for the table.
                for (int type = 0; type < 5; type++)
                {
                    CalibrationCurve trace = traces[type];
                    if (this.state.GetModeFlags()[type] && trace != null && trace.GetPointCount() > 1)
                    {
                        markerLevel = (float)trace.InterpolateValue(peakFrequency);
                        table.SetMarker(0, (TraceData.Marker)type, markerLevel, this.AmplitudeToY(markerLevel), this.FrequencyToX((float)peakFrequency));
                        if ((int)this.state.GetStartMarker() == type)
                        {
                            referenceLevel = (double)markerLevel;
                        }
                    }
                }
                // A frequency of 0 means no peak was found, so marker 0 is shown as disabled even
                // though its values were set.
                if (peakFrequency == 0.0)
                {
                    table.SetEnabled(0, false);
                }
                table.SetFrequency(0, peakFrequency);
                table.SetReferenceLevel(referenceLevel, this.state.GetBand());
            }
            // Markers 1 to 9 use the channel frequency held in the state, and traces with one
            // point or fewer give no value.
            for (int channel = 1; channel < 10; channel++)
            {
                if (this.state.IsChannelEnabled((ushort)channel))
                {
                    table.SetEnabled((ushort)channel, true);
                    double frequency = this.state.GetChannelValue((ushort)channel);
                    table.SetFrequency((ushort)channel, frequency);
                    for (int type = 0; type < 5; type++)
                    {
                        if (this.state.GetModeFlags()[type])
                        {
                            CalibrationCurve trace = traces[type];
                            float markerLevel = -140f;
                            // A marker whose frequency lies outside the trace's span gets no
                            // value, so PopulateMarkerInfo shows the missing-value text for it.
                            bool inRange = trace != null && this.IsInDisplayRange(frequency, trace);
                            if ((trace != null && trace.GetPointCount() > 1) & inRange)
                            {
                                markerLevel = (float)trace.InterpolateValue(frequency);
                                table.SetMarker((ushort)channel, (TraceData.Marker)type, markerLevel, this.AmplitudeToY(markerLevel), this.FrequencyToX((float)frequency));
                            }
                        }
                    }
                }
            }
            // Stored offsets are applied before the text is built, so delta readouts use the
            // adjusted frequencies.
            this.ApplyStoredTraces(table);
            if (this.state.GetHasSweepData() && !this.state.GetIsBusy())
            {
                this.PopulateMarkerInfo(table);
            }
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377211727) + ex.ToString());
        }
        return table;
    }

    /// <summary>
    /// find out what trace will be plotted in case of user-errored trace selection
    /// </summary>
    /// <returns>user's trace from array</returns>
    private RFEDataUtilities.PointPairList ChooseForSinglePanel(RFEDataUtilities.PointPairList[] lists)
    {
        // Picks one list for a single-panel plot. It prefers the enabled trace selected as start
        // marker when that list has points, and otherwise falls back to the first enabled trace in
        // index order, which may itself be empty.
        RFEDataUtilities.PointPairList chosen = null;
        try
        {
            int index;
            for (index = 0; index < 5; index++)
            {
                if (this.state.GetModeFlags()[index] && (int)this.state.GetStartMarker() == index)
                {
                    chosen = lists[index];
                    break;
                }
            }
            if (chosen == null || chosen.Count <= 0)
            {
                for (index = 0; index < 5; index++)
                {
                    if (this.state.GetModeFlags()[index])
                    {
                        chosen = lists[index];
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            chosen = null;
            this.outputQueue.Enqueue(StringLookup.GetString(-1377211696) + ex.ToString());
        }
        return chosen;
    }

    /// <summary>
    /// find out what trace will be plotted in case of user-errored traces selection
    /// </summary>
    /// <returns>user's trace from array</returns>
    private RFEDataUtilities.PointPairList ChooseForThreePanel(RFEDataUtilities.PointPairList[] lists)
    {
        // Picks one list for a three-panel plot. It prefers the enabled trace selected as stop
        // marker when it has points, and otherwise falls back by fixed priority: average, maximum,
        // realtime, max hold, minimum.
        RFEDataUtilities.PointPairList chosen = null;
        try
        {
            int index;
            for (index = 0; index < 5; index++)
            {
                if (this.state.GetModeFlags()[index] && (int)this.state.GetStopMarker() == index)
                {
                    chosen = lists[index];
                    break;
                }
            }
            if (chosen == null || chosen.Count <= 0)
            {
                if (this.state.GetModeFlags()[1])
                {
                    chosen = lists[1];
                }
                else if (this.state.GetModeFlags()[2])
                {
                    chosen = lists[2];
                }
                else if (this.state.GetModeFlags()[0])
                {
                    chosen = lists[0];
                }
                else if (this.state.GetModeFlags()[4])
                {
                    chosen = lists[4];
                }
                else if (this.state.GetModeFlags()[3])
                {
                    chosen = lists[3];
                }
            }
        }
        catch (Exception ex)
        {
            chosen = null;
            this.outputQueue.Enqueue(StringLookup.GetString(-1377211663) + ex.ToString());
        }
        return chosen;
    }

    private void ApplyStoredTraces(MarkerTable table)
    {
        // Rows 0 to 9 are marked stored only when the mask, the enabled flag and the channel flag
        // are all set.
        for (ushort number = 1; number <= 10; number++)
        {
            ushort row = (ushort)(number - 1);
            if (this.state.GetChannelMask(row)
                && this.state.IsChannelEnabled(row)
                && this.state.GetChannelFlag(row))
            {
                table.SetStored(row, true);
                double offset = this.state.GetChannelOffset(row);
                if (offset != 0.0)
                {
                    double frequency;
                    // The reference row comes from the channel code, and the +1 and -1 cancel out.
                    // Example: code 0 with row 0 at 100 and offset 2.5 gives 102.5. The table is
                    // written only when this differs from the row's own value.
                    ushort referenceNumber = (ushort)(this.state.GetChannelCode(row) + 1);
                    frequency = this.state.GetChannelValue((ushort)(referenceNumber - 1)) + offset;
                    if (frequency != this.state.GetChannelValue(row))
                    {
                        table.SetFrequency(row, frequency);
                    }
                }
            }
        }
    }

    /// <summary>
    /// populate info in traces frame
    /// </summary>
    private void PopulateMarkerInfo(MarkerTable table)
    {
        // Number format and unit text both follow the current display unit, so readouts match the
        // plotted scale.
        string valueFormat = TraceData.GetUnitLabel(this.state.GetBand());
        string unitName = TraceData.GetUnitName(this.state.GetBand());
        for (ushort row = 0; row < 10; row++)
        {
            if (table.IsEnabled(row))
            {
                double frequency = table.GetFrequency(row);
                // Rows are titled from 1, so table row 0 is shown as marker 1.
                table.SetTitle(StringLookup.GetString(-1377293291) + (row + 1).ToString() + StringLookup.GetString(-1377274994) + frequency.ToString(StringLookup.GetString(-1377211617)), row);
                for (int type = 0; type < 5; type++)
                {
                    string text = string.Empty;
                    string label = MarkerTable.GetMarkerLabel((TraceData.Marker)type);
                    bool missing = false;
                    // Only the start-marker value of marker 0 is flagged as selected for
                    // highlighting.
                    bool selected = row == 0 && type == (int)this.state.GetStartMarker();
                    if (table.HasValue(row, (TraceData.Marker)type))
                    {
                        text = label + table.GetValue(row, (TraceData.Marker)type).ToString(valueFormat) + unitName;
                    }
                    else
                    {
                        text = label + StringLookup.GetString(-1377211638);
                        missing = true;
                    }
                    table.SetValueText(text, row, (TraceData.Marker)type, missing, selected, this.state.GetIsEnabled());
                }
            }
            if (table.IsStored(row))
            {
                double storedFrequency = table.GetFrequency(row);
                ushort reference = this.state.GetChannelCode(row);
                // The delta is taken against the row named by the channel code, using frequencies
                // already adjusted by ApplyStoredTraces.
                double difference = storedFrequency - table.GetFrequency(reference);
                table.SetDeltaTitle(StringLookup.GetString(-1377211588) + (row + 1).ToString() + StringLookup.GetString(-1377211602) + (reference + 1).ToString() + StringLookup.GetString(-1377252009), row);
                table.SetDeltaText(difference.ToString(StringLookup.GetString(-1377277156)) + StringLookup.GetString(-1377231093), row, this.state.GetIsEnabled());
                for (ushort type = 0; type < 5; type++)
                {
                    string text = string.Empty;
                    string label = MarkerTable.GetMarkerLabel((TraceData.Marker)type);
                    if (table.HasValue(row, (TraceData.Marker)type))
                    {
                        // Both levels are converted back to dBm before subtracting, so the delta
                        // stays a dB difference whatever unit is displayed.
                        double delta = TraceData.ConvertUnits(this.state.GetBand(), table.GetValue(row, (TraceData.Marker)type), TraceData.ScaleUnit.DBM) - TraceData.ConvertUnits(this.state.GetBand(), table.GetValue(reference, (TraceData.Marker)type), TraceData.ScaleUnit.DBM);
                        text = label + delta.ToString(StringLookup.GetString(-1377274536)) + StringLookup.GetString(-1377211563);
                    }
                    else
                    {
                        text = label + StringLookup.GetString(-1377211638);
                    }
                    table.SetDeltaValueText(text, row, (TraceData.Marker)type);
                }
            }
        }
    }

    /// <summary>
    /// determine if a frequency lies within the trace's frequency range
    /// </summary>
    private bool IsInDisplayRange(double frequency, CalibrationCurve trace)
    {
        // Both ends are inclusive, and the span runs from the trace's first point position to its
        // last.
        return (frequency >= trace.GetPosition(0) && frequency <= trace.GetPosition((ushort)(trace.GetPointCount() - 1)));
    }

    private Bitmap DrawPanel(CalibrationCurve trace, double[] markerFrequencies, bool redraw, bool markerUpdate, bool drawEmpty)
    {
        SpectrogramRenderer renderer = null;
        Bitmap image = null;
        try
        {
            // Draws only for a trace with points, or when drawEmpty asks for the cached image
            // alone. The && binds before the ||.
            if (trace != null && trace.GetPointCount() > 0 || drawEmpty)
            {
                renderer = new SpectrogramRenderer(this.state.GetStartFrequency(), this.state.GetStopFrequency());
                if (redraw)
                {
                    // The waterfall bitmap is one pixel per trace point wide and as many rows high
                    // as GetFirstIndex returns. A width change starts a fresh image.
                    renderer.SetImage(this.GetDeviceBitmap(trace.GetPointCount(), this.state.GetFirstIndex(), false));
                    if (renderer.GetImage() != null)
                    {
                        float minLimit;
                        float maxLimit;
                        // Inverted mode derives floor and span from the trace itself and saves
                        // them. Otherwise they are fixed to the threshold and reference levels.
                        if (this.state.GetIsInverted())
                        {
                            float floorLevel = this.state.GetFloorLevel();
                            float span = this.state.GetSpan();
                            SpectrogramRenderer.UpdateBounds(trace, ref floorLevel, ref span);
                            this.state.SetFloorLevel((float)floorLevel);
                            this.state.SetSpan((float)span);
                        }
                        else
                        {
                            this.state.SetFloorLevel(this.state.GetThreshold());
                            this.state.SetSpan(this.state.GetReference());
                        }
                        renderer.ComputeBinValues(trace, this.state.GetFloorLevel(), this.state.GetSpan(), this.state.GetLevel(), this.state.GetBand());
                        minLimit = this.state.GetMinLimit();
                        maxLimit = this.state.GetMaxLimit();
                        // The colour limits are recomputed and written back to the state, so the
                        // next frame starts from them.
                        renderer.UpdateRange(this.state.GetIsInverted(), this.state.GetThreshold(), this.state.GetReference(), this.state.GetLevel(), ref minLimit, ref maxLimit);
                        this.state.SetMinLimit(minLimit);
                        this.state.SetMaxLimit(maxLimit);
                        renderer.ColorizeImage(this.state.GetIsPeakHold(), minLimit, maxLimit);
                        // The coloured image becomes the new cache, so the next frame continues
                        // the waterfall from it.
                        this.StoreDeviceBitmap(renderer.GetImage());
                        image = renderer.CreateLinedBitmap(trace, markerFrequencies, state.GetLastIndex(), 0.0f);
                    }
                }
                else if (markerUpdate)
                {
                    // A marker-only update redraws lines over the cached image without adding a
                    // new row.
                    renderer.SetImage(this.GetDeviceBitmap(trace.GetPointCount(), state.GetFirstIndex(), false));
                    if (renderer.GetImage() != null)
                    {
                        image = renderer.CreateLinedBitmap(trace, markerFrequencies, state.GetLastIndex(), 0.0f);
                    }
                }
                else if (drawEmpty)
                {
                    // keepExisting true reuses whatever image is cached, whatever its width. The
                    // progress value is drawn with the marker lines.
                    renderer.SetImage(this.GetDeviceBitmap(0, state.GetFirstIndex(), true));
                    if (renderer.GetImage() != null)
                    {
                        image = renderer.CreateLinedBitmap(null, markerFrequencies, state.GetLastIndex(), state.GetProgress());
                    }
                }
            }
            // Messages logged by the renderer are forwarded once, then cleared by TakeLog.
            if (renderer != null && !renderer.LogIsEmpty())
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377211558) + renderer.TakeLog());
            }
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377211546) + ex.ToString());
        }
        return image;
    }

    private Bitmap DrawSpectrogram(SampleBuffer buffer, double[] markerFrequencies, ushort traceIndex)
    {
        SpectrogramRenderer renderer = null;
        Bitmap image = null;
        try
        {
            renderer = new SpectrogramRenderer(this.state.GetStartFrequency(), this.state.GetStopFrequency());
            SampleBuffer source = null;
            // When filtered, rows come from a running maximum over sweeps 0 to traceIndex, and the
            // index moves to the newest row of that derived buffer.
            if (this.state.GetIsFiltered())
            {
                source = renderer.ComputeRunningMax((ushort)(this.state.GetSweepMode() == TraceData.SweepMode.LIVE ? buffer.GetCount() : traceIndex + 1), buffer, (ushort)this.state.GetFirstIndex());
                traceIndex = (ushort)(source.GetCount() - 1);
            }
            else
            {
                source = buffer;
            }
            bool isLive = this.state.GetSweepMode() == TraceData.SweepMode.LIVE;
            ushort rowCount = (ushort)this.state.GetFirstIndex();
            // Rows drawn are the smaller of the image height and the sweeps available: all stored
            // sweeps when live, traceIndex + 1 otherwise.
            ushort available = (ushort)(!isLive ? (traceIndex + 1) : source.GetCount());
            ushort count = Math.Min(rowCount, available);
            CalibrationCurve[] traces = this.BuildSpectrogramTraces(source, count, isLive ? (ushort)(source.GetCount() - 1) : traceIndex);
            // Rendering needs at least one trace with points. Otherwise a status message is queued
            // and no image is returned.
            if (traces != null && traces.Any((CalibrationCurve trace) => trace != null && trace.GetPointCount() > 0))
            {
                renderer.SetImage(this.GetDeviceBitmap(traces[0].GetPointCount(), this.state.GetFirstIndex(), false));
                float floorLevel = this.state.GetFloorLevel();
                float span = this.state.GetSpan();
                // Floor and span come back from the renderer and are saved, so later panel updates
                // use the same scale.
                renderer.RenderSpectrogram(traces, this.state.GetIsPeakHold(), this.state.GetIsInverted(), this.state.GetThreshold(), this.state.GetReference(), this.state.GetLevel(), this.state.GetBand(), out floorLevel, out span);
                this.state.SetFloorLevel(floorLevel);
                this.state.SetSpan(span);
                this.StoreDeviceBitmap(renderer.GetImage());
                image = renderer.CreateLinedBitmap(null, markerFrequencies, this.state.GetLastIndex(), 0.0f);
            }
            else
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377211519));
            }
            if (renderer != null 
                && !renderer.LogIsEmpty())
            {
                this.outputQueue.Enqueue(StringLookup.GetString(-1377211558) + renderer.TakeLog());
            }
        }
        catch (Exception ex)
        {
            this.outputQueue.Enqueue(StringLookup.GetString(-1377211426) + ex.ToString());
        }
        return image;
    }

    /// <summary>
    /// Returns up to count display traces, newest first: slot 0 holds newestIndex, slot 1 the sweep
    /// before it, and so on. Example: count 3 and newest 7 read sweeps 7, 6, 5. With count 5 and
    /// newest 2 only three sweeps exist, and slots 3 and 4 stay null.
    /// </summary>
    private CalibrationCurve[] BuildSpectrogramTraces(SampleBuffer buffer, ushort count, ushort newestIndex)
    {
        CalibrationCurve[] result = new CalibrationCurve[count];
        ushort firstIndex = 0;
        if (newestIndex > count - 1)
        {
            firstIndex = (ushort)(newestIndex - count + 1);
        }
        ushort outputIndex = 0;
        for (ushort index = firstIndex; index <= newestIndex; index++)
        {
            CalibrationCurve source = buffer.GetTrace((ushort)(newestIndex - outputIndex));
            if (source == null)
            {
                break;
            }
            ushort pointCount = source.GetPointCount();
            // Long sweeps use the same alternating min/max reduction as the live traces, with
            // their own extremes and counter for each sweep.
            bool reduce = pointCount > 1500;
            CalibrationCurve target = new CalibrationCurve(source.GetStart(), source.GetStep(), pointCount);
            double maxLevel = -140.0;
            double minLevel = 50.0;
            int decimation = 1;
            int updateCounter = 0;
            double levelOffset = 0d;
            levelOffset = this.state.GetLevel();
            if (reduce)
            {
                decimation = (pointCount + 1199) / 1200;
                target = new CalibrationCurve(source.GetStart(), source.GetStep() * decimation, (ushort)((pointCount - 1) / decimation));
            }
            ushort targetIndex = 0;
            for (ushort point = 0; point < pointCount; point++)
            {
                double value = source.GetCorrectedValue(point, null, false);
                double level = TraceData.ConvertUnits(TraceData.ScaleUnit.DBM, value + levelOffset, this.state.GetBand());
                if (reduce)
                {
                    AddToMaxHoldCore(point, decimation, level, ref updateCounter, ref target, ref maxLevel, ref minLevel, ref targetIndex);
                }
                else
                {
                    target.SetPoint(point, (float)level);
                }
            }
            result[outputIndex] = target;
            outputIndex++;
        }
        return result;
    }

    /// <summary>
    /// The value from GetBottomMargin serves as the horizontal scale per frequency unit. Example:
    /// left 40, start 100, scale 2 and frequency 110 give x = 40 + 10 * 2 = 60.
    /// </summary>
    private float FrequencyToX(double frequency)
    {
        return (float)((double)this.state.GetLeftMargin() + (frequency - (double)this.state.GetStartFrequency()) * (double)this.state.GetBottomMargin());
    }

    /// <summary>
    /// The threshold level maps to the top margin, and lower amplitudes move down by GetPaddingA
    /// per unit. Example: top 10, threshold -20, padding 3 and amplitude -50 give y = 10 + 30 * 3 =
    /// 100.
    /// </summary>
    private float AmplitudeToY(float amplitude)
    {
        return (float)(double)(this.state.GetTopMargin() + (this.state.GetThreshold() - amplitude) * this.state.GetPaddingA());
    }
}
