/*
 * Talks to a device over a serial port and keeps the host-side state for it. Each outgoing command
 * goes through SendCommand, which frames it, writes it while holding the lock on port, and can log
 * and checksum it. Replies are read back by WaitForReply, RunCalibrationCheck and the calibration
 * loops. Log text builds up in logBuffer until TakeLog drains it. UpdateRate and EstimateTime
 * share the averaged sample interval. MeasureByStepping and MeasureByBisection change the byte
 * codes coarseCode and levelHigh, push them with PublishState, and re-measure until the frequency
 * error falls inside a tolerance or the round budget runs out.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;

internal sealed partial class Analyzer : IDisposable
{
    /// <summary>
    /// Adds a handler without a lock. It builds the combined delegate from the value it last saw,
    /// and CompareExchange stores it only if changed still holds that value. If another thread
    /// changed the field in between, the loop retries with the newly observed delegate, so
    /// concurrent adds and removes never drop a handler.
    /// </summary>
    public void AddChangedHandler(EventHandler handler)
    {
        EventHandler current = changed;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
            // CompareExchange returns the value that was in changed before the call. When that
            // value equals previous, the swap happened and the loop ends.
            current = Interlocked.CompareExchange(ref changed, value, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Mirrors AddChangedHandler with Delegate.Remove. Removing a handler that is not in the list
    /// leaves the delegate as it was, so the exchange succeeds and the loop exits after one pass.
    /// </summary>
    public void RemoveChangedHandler(EventHandler handler)
    {
        EventHandler current = changed;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref changed, value, previous);
        }
        while (current != previous);
    }

    private void RaiseChanged(EventArgs e)
    {
        // Copying the delegate into a local means a concurrent removal between the null check and
        // the call cannot make the invocation hit null.
        EventHandler handler = changed;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    /// <summary>
    /// Hands back everything logged since the last call and empties the buffer, so each entry is
    /// returned only once.
    /// </summary>
    public string TakeLog()
    {
        string result = logBuffer;
        logBuffer = string.Empty;
        return result;
    }

    public void SetLogging(bool enabled)
    {
        loggingEnabled = enabled;
    }

    /// <summary>
    /// Entries are appended only while SetLogging(true) is in effect. Each entry is a looked-up
    /// prefix, the enum name of source, a separator, the text and a newline.
    /// </summary>
    public void AppendLog(LogSource source, string text)
    {
        if (loggingEnabled)
        {
            logBuffer = logBuffer + StringLookup.GetString(-1377258448) + source.ToString() + StringLookup.GetString(-1377292599) + text + Environment.NewLine;
        }
    }

    /// <summary>
    /// Unlike AppendLog, this writes to logBuffer whatever loggingEnabled holds.
    /// </summary>
    private void LogStatus()
    {
        logBuffer = logBuffer + StringLookup.GetString(-1377235353) + GetPortName() + StringLookup.GetString(-1377292599) + deviceId + Environment.NewLine;
    }

    /// <summary>
    /// Sizes activeSampler and the command queue to binCount + 1 points and empties both. The queue
    /// is reset under its own lock, so code that also locks commandQueue never sees it half
    /// cleared. pendingFlush is only ever set here, never cleared.
    /// </summary>
    public void BeginAcquisition(bool flush)
    {
        activeSampler.SetCapacity((ushort)(binCount + 1));
        activeSampler.Clear();
        try
        {
            Monitor.Enter(commandQueue);
            commandQueue.SetPosition(0);
            commandQueue.ClearPoints((ushort)(binCount + 1));
            if (flush)
            {
                pendingFlush = true;
            }
        }
        finally
        {
            Monitor.Exit(commandQueue);
        }
    }

    /// <summary>
    /// Each sampler is cleared only when it exists and holds at least one entry; a null sampler is
    /// skipped.
    /// </summary>
    public void FlushSamplers()
    {
        if (primarySampler != null && primarySampler.GetCount() > 0)
        {
            primarySampler.Clear();
        }
        if (linkSession != null && linkSession.GetCount() > 0)
        {
            linkSession.Clear();
        }
    }

    /// <summary>
    /// Rebuilds the status strings from the latest sample and keeps a running average of the time
    /// between calls in averageRate, measured in seconds per interval. Intervals under 60 s are
    /// accumulated. The average is recomputed after every 10 intervals, or after the first one
    /// while no average exists yet. Example: calls 2 s apart give averageRate = 2.0 after the first
    /// interval, and that value then holds until ten more intervals have been summed. A gap of 60 s
    /// or more discards the average.
    /// </summary>
    private void UpdateRate(uint value, DateTime time)
    {
        firmwareVersion = time.ToString(StringLookup.GetString(-1377274576));
        hardwareRevision = value.ToString() + StringLookup.GetString(-1377234546);
        fullStatus = firmwareVersion + StringLookup.GetString(-1377278306) + hardwareRevision;
        TimeSpan timeSpan = time - lastSampleTime;
        if (timeSpan.TotalSeconds < 60.0)
        {
            sampleCount++;
            accumulatedTime += timeSpan;
            // The second condition gives a first estimate right away, instead of leaving the rate
            // text blank for ten samples.
            if (sampleCount >= 10 || (sampleCount >= 1 && averageRate <= 0.0))
            {
                averageRate = accumulatedTime.TotalSeconds / sampleCount;
                sampleCount = 0;
                accumulatedTime = TimeSpan.Zero;
            }
            // When the interval is under one second, it is shown in milliseconds and its
            // reciprocal is added as a per-second figure. Example: averageRate 0.25 shows 250 and
            // 4.
            if (averageRate > 0.0)
            {
                fullStatus = fullStatus + StringLookup.GetString(-1377235349) + averageRate.ToString(StringLookup.GetString(-1377277142)) + StringLookup.GetString(-1377235303);
                if (averageRate < 1.0)
                {
                    hardwareRevision = StringLookup.GetString(-1377234508) + (averageRate * 1000.0).ToString(StringLookup.GetString(-1377256130)) + StringLookup.GetString(-1377234501) + hardwareRevision;
                    fullStatus = fullStatus + StringLookup.GetString(-1377235316) + (1.0 / averageRate).ToString(StringLookup.GetString(-1377277142));
                }
                else
                {
                    hardwareRevision = StringLookup.GetString(-1377234508) + averageRate.ToString(StringLookup.GetString(-1377277142)) + StringLookup.GetString(-1377234514) + hardwareRevision;
                }
            }
        }
        else
        {
            // A long gap resets the counters and the average, so a stale interval from before the
            // pause cannot skew the next estimate.
            sampleCount = 0;
            accumulatedTime = TimeSpan.Zero;
            averageRate = 0.0;
        }
        // Updated on both branches, so the next call always measures from this sample.
        lastSampleTime = time;
    }

    /// <summary>
    /// Estimates elapsed and total time in minutes, using the average interval times the sample
    /// count and times the capacity. Example: averageRate 0.5, count 130, capacity 201 gives total
    /// ceil(100.5) = 101 s and elapsed 65 s, shown as 2 and 2 minutes. Elapsed is capped at total.
    /// The result is empty when there are no samples or no rate yet.
    /// </summary>
    public string EstimateTime()
    {
        string text = string.Empty;
        if (activeSampler.GetCount() > 0 && averageRate > 0.0)
        {
            double total = Math.Ceiling(averageRate * activeSampler.GetCapacity());
            text = Math.Ceiling(Math.Min(Math.Ceiling(averageRate * activeSampler.GetCount()), total) / 60.0).ToString() + StringLookup.GetString(-1377292583) + Math.Ceiling(total / 60.0).ToString() + StringLookup.GetString(-1377235295);
        }
        return text;
    }

    /// <summary>
    /// Without a device id, or while disconnected, a fixed looked-up string is returned instead of
    /// the stored reply. ResetInfo and ParseCoordinates use the same string as their default.
    /// </summary>
    public string GetReply()
    {
        if (string.IsNullOrEmpty(deviceId) || !isConnected)
        {
            return StringLookup.GetString(-1377259166);
        }
        return reply;
    }

    public void SetReply(string value)
    {
        reply = value;
    }

    /// <summary>
    /// The serial counts as valid only when it is exactly 16 characters long and starts with a
    /// fixed looked-up prefix.
    /// </summary>
    public bool IsValidSerial()
    {
        if (serialNumber.Length == 16)
        {
            return serialNumber.StartsWith(StringLookup.GetString(-1377268609));
        }
        return false;
    }

    /// <summary>
    /// Writes the first length bytes of data straight to the port, without the framing that
    /// SendCommand adds.
    /// </summary>
    public void WriteBytes(byte[] data, ushort length)
    {
        port.Write(data, 0, length);
    }

    /// <summary>
    /// Drops whatever is already buffered, so the next read starts with fresh device output.
    /// </summary>
    public void DiscardInput()
    {
        if (port.BytesToRead > 0)
        {
            port.ReadExisting();
        }
    }

    public bool IsPortOpen()
    {
        return port.IsOpen;
    }

    /// <summary>
    /// Waits for the device to answer. The timeout in milliseconds is split into 100 ms polls, so
    /// 2500 gives at most 25 polls; values under 100 allow no waiting, only one read. The result is
    /// 0 once a line starts with the expected prefix and 1 if the last line read did not match. It
    /// stays 2 only when an exception occurs before the first check. Any exception marks the
    /// connection as lost.
    /// </summary>
    public int WaitForReply(int timeout)
    {
        int result = 2;
        string text = string.Empty;
        try
        {
            Monitor.Enter(port);
            int remaining = timeout / 100;
            do
            {
                // The inner loop waits until more than four bytes are buffered or the poll budget
                // is spent, then reads a whole line.
                while (port.BytesToRead <= 4 && remaining > 0)
                {
                    Thread.Sleep(100);
                    remaining--;
                }
                if (port.BytesToRead > 0)
                {
                    text = port.ReadLine();
                }
                if (text.StartsWith(StringLookup.GetString(-1377235244)))
                {
                    LogMessage(StringLookup.GetString(-1377235237), false);
                    result = 0;
                }
                else
                {
                    LogMessage(Environment.NewLine + StringLookup.GetString(-1377235249) + text, true);
                    result = 1;
                }
            }
            while (result != 0 && remaining > 0);
        }
        catch (Exception ex)
        {
            LogMessage(StringLookup.GetString(-1377235201) + ex.ToString(), true);
            isConnected = false;
        }
        finally
        {
            // If Monitor.Enter throws because port is null, the lock was never taken, and this
            // check skips the Exit that would otherwise throw.
            if (port != null)
            {
                Monitor.Exit(port);
            }
        }
        return result;
    }

    public bool IsSending()
    {
        return isSending;
    }

    public ushort GetStepSize2()
    {
        return stepSize;
    }

    public void SetStepSize(ushort value)
    {
        stepSize = value;
    }

    /// <summary>
    /// Span is (stepCount − 1) × stepSize, computed in uint. Example: 101 steps of 50 give 5000.
    /// </summary>
    public uint GetSweepSpan()
    {
        return (stepCount - 1u) * stepSize;
    }

    public ushort GetStepCount()
    {
        return stepCount;
    }

    public void SetStepCount(ushort value)
    {
        stepCount = value;
    }

    public ushort GetSweepStep()
    {
        return sweepStep;
    }

    public void SetSweepStep(ushort value)
    {
        sweepStep = value;
    }

    /// <summary>
    /// Same rule as GetSweepSpan with sweepCount and sweepStep. Example: 11 sweeps of 20 give 200.
    /// </summary>
    public uint GetSweepWidth()
    {
        return (sweepCount - 1u) * sweepStep;
    }

    public ushort GetSweepCount2()
    {
        return sweepCount;
    }

    public void SetSweepCount(ushort value)
    {
        sweepCount = value;
    }

    public string GetModelName()
    {
        return modelName;
    }

    public string GetFirmwareVersion2()
    {
        return firmwareVersion2;
    }

    public string GetHardwareVersion()
    {
        return hardwareVersion;
    }

    /// <summary>
    /// An empty or null text reads as 0. Any other text goes through Convert.ToUInt16, which throws
    /// on non-numeric text or on values above 65535.
    /// </summary>
    public ushort GetRawLevel()
    {
        if (string.IsNullOrEmpty(rawLevelText))
        {
            return 0;
        }
        return Convert.ToUInt16(rawLevelText);
    }

    public ushort GetBandwidth()
    {
        return bandwidth;
    }

    public void SetBandwidth(ushort value)
    {
        bandwidth = value;
    }

    public string GetCalibrationText()
    {
        return calibrationText;
    }

    /// <summary>
    /// Converts latitude and longitude in degrees-and-minutes form with a trailing hemisphere
    /// letter into signed decimal degrees, rounded to five places and joined by a separator. The
    /// minutes start two characters before the '.'. The last character is the hemisphere letter and
    /// is left out of the number. Example: "4807.038N" splits into "48" and "07.038", giving
    /// 48.1173. Text that is missing, malformed or out of range returns the default string.
    /// </summary>
    private string ParseCoordinates(string latitudeText, string longitudeText)
    {
        bool valid;
        double longitude;
        double latitude;
        int latitudeSplit;
        int longitudeSplit;
        string text = StringLookup.GetString(-1377259166);
        try
        {
            valid = true;
            if (string.IsNullOrEmpty(latitudeText) || string.IsNullOrEmpty(longitudeText))
            {
                valid = false;
            }
            latitude = 0.0;
            longitude = 0.0;
            if (valid)
            {
                double latitudeLimit = 90.0;
                // When there is no '.', IndexOf returns −1, so the split becomes −3 and the value
                // is rejected. A '.' at index 0 or 1 is also rejected.
                latitudeSplit = latitudeText.IndexOf('.') - 2;
                valid = latitudeSplit >= 0;
                if (valid)
                {
                    double degrees = Convert.ToDouble(latitudeText.Substring(0, latitudeSplit), CultureInfo.InvariantCulture);
                    double minutes = Convert.ToDouble(latitudeText.Substring(latitudeSplit, latitudeText.Length - latitudeSplit - 1), CultureInfo.InvariantCulture);
                    latitude = degrees + minutes / 60.0;
                    if (latitudeText[latitudeText.Length - 1] == 'S')
                    {
                        latitude *= -1.0;
                    }
                    // Latitude outside ±90 degrees marks the pair invalid, so longitude is not
                    // parsed at all.
                    if (latitude > latitudeLimit || latitude < -1.0 * latitudeLimit)
                    {
                        valid = false;
                    }
                }
            }
            if (valid)
            {
                double longitudeLimit = 180.0;
                // Longitude follows the same split. Example: "01131.000E" gives degrees "011" and
                // minutes "31.000", so 11 + 31/60 ≈ 11.51667.
                longitudeSplit = longitudeText.IndexOf('.') - 2;
                valid = longitudeSplit >= 0;
                if (valid)
                {
                    double degrees = Convert.ToDouble(longitudeText.Substring(0, longitudeSplit), CultureInfo.InvariantCulture);
                    double minutes = Convert.ToDouble(longitudeText.Substring(longitudeSplit, longitudeText.Length - longitudeSplit - 1), CultureInfo.InvariantCulture);
                    longitude = degrees + minutes / 60.0;
                    if (longitudeText[longitudeText.Length - 1] == 'W')
                    {
                        longitude *= -1.0;
                    }
                    // Longitude outside ±180 degrees is rejected.
                    if (longitude > longitudeLimit || longitude < -1.0 * longitudeLimit)
                    {
                        valid = false;
                    }
                }
            }
            if (valid)
            {
                text = Math.Round(latitude, 5).ToString(StringLookup.GetString(-1377235182), CultureInfo.InvariantCulture) + StringLookup.GetString(-1377288342) + Math.Round(longitude, 5).ToString(StringLookup.GetString(-1377235182), CultureInfo.InvariantCulture);
            }
            else
            {
                text = StringLookup.GetString(-1377259166);
                LogMessage(StringLookup.GetString(-1377235173) + latitudeText + StringLookup.GetString(-1377292599) + longitudeText, false);
            }
        }
        catch (Exception ex)
        {
            // A parse exception, such as a non-numeric part, is only logged. The method then
            // returns the default string set at the start.
            LogMessage(StringLookup.GetString(-1377235163) + ex.ToString(), false);
        }
        return text;
    }

    public bool IsAvailable()
    {
        return isAvailable;
    }

    /// <summary>
    /// Clears the identification strings. calibrationText is set to the same default that GetReply
    /// returns while disconnected.
    /// </summary>
    public void ResetInfo()
    {
        rawLevelText = string.Empty;
        hardwareVersion = string.Empty;
        firmwareVersion2 = string.Empty;
        modelName = string.Empty;
        calibrationText = StringLookup.GetString(-1377259166);
    }

    /// <summary>
    /// Sends the two capacitor codes for the device to use at once.
    /// </summary>
    public void PublishState()
    {
        // Each code is sent as a single character whose value equals the byte, from U+0000 to
        // U+00FF, coarseCode first and levelHigh second.
        SendCommand("$CW" + Convert.ToChar(coarseCode).ToString() + Convert.ToChar(levelHigh).ToString());
    }

    public void SendInitialize()
    {
        SendCommand(StringLookup.GetString(-1377235073));
    }

    public void SendFinalize()
    {
        SendCommand(StringLookup.GetString(-1377235100));
    }

    /// <summary>
    /// Asks the device to store the codes in use.
    /// </summary>
    public void PublishStatus()
    {
        SendCommand("$CS");
    }

    public void Reserved()
    {
    }

    /// <summary>
    /// One of two looked-up commands is chosen by IsInverted. SwitchDirectionDown uses the same
    /// pair the other way round, so inverting the input mirrors which direction each method sends.
    /// </summary>
    public void SwitchDirectionUp()
    {
        string text = string.Empty;
        if (IsInverted())
        {
            text = StringLookup.GetString(-1377235053);
        }
        else
        {
            text = StringLookup.GetString(-1377235047);
        }
        LogMessage(StringLookup.GetString(-1377235057) + (IsInverted() ? StringLookup.GetString(-1377235037) : StringLookup.GetString(-1377235009)), true);
        SendCommand(text);
    }

    public void SwitchDirectionDown()
    {
        string text = string.Empty;
        if (IsInverted())
        {
            text = StringLookup.GetString(-1377235047);
        }
        else
        {
            text = StringLookup.GetString(-1377235053);
        }
        LogMessage(StringLookup.GetString(-1377234985) + (IsInverted() ? StringLookup.GetString(-1377235037) : StringLookup.GetString(-1377235009)), true);
        SendCommand(text);
    }

    private void SendStop()
    {
        SendCommand(StringLookup.GetString(-1377235004));
    }

    /// <summary>
    /// Sends one of two check commands, then polls every 50 ms for a response equal to one of two
    /// expected strings. With 100 attempts that is about 5 s; with 30 it is about 1.5 s. On a match
    /// the method returns true and clears autoPending or manualPending. The outgoing case first
    /// sends a stop and reads five more responses 100 ms apart. With no match the method returns
    /// false and both flags stay as they were.
    /// </summary>
    public bool RunCalibrationCheck(bool outgoing)
    {
        string text = string.Empty;
        int attempt, retry;
        bool result = false;
        if (outgoing)
        {
            SendCommand(StringLookup.GetString(-1377234995));
        }
        else
        {
            SendCommand(StringLookup.GetString(-1377234957));
        }
        LogMessage(StringLookup.GetString(-1377234951) + outgoing.ToString(), false);
        LogMessage(StringLookup.GetString(-1377234705), false);
        int maxAttempts;
        // && binds tighter than ||, so this reads (!outgoing && !IsOldFirmware()) ||
        // UsesAltFormat().
        if (!outgoing && !IsOldFirmware() || UsesAltFormat())
        {
            maxAttempts = 100;
        }
        else
        {
            maxAttempts = 30;
        }
        for (attempt = 0; attempt < maxAttempts; attempt++)
        {
            Thread.Sleep(50);
            ReadResponse(false, out text);
            if (!(text == StringLookup.GetString(-1377235911)) && !(text == StringLookup.GetString(-1377235924)))
            {
                continue;
            }
            LogMessage(StringLookup.GetString(-1377234631) + text, false);
            if (outgoing)
            {
                SendStop();
                string response = string.Empty;
                for (retry = 0; retry < 5; retry++)
                {
                    Thread.Sleep(100);
                    ReadResponse(true, out response);
                }
            }
            LogMessage(StringLookup.GetString(-1377235885), false);
            result = true;
            if (outgoing)
            {
                autoPending = false;
                break;
            }
            manualPending = false;
            break;
        }
        return result;
    }

    public void SendWordCommand(ushort value)
    {
        // Splits the word into two bytes, high first. Example: 0x1234 is sent as characters 0x12
        // then 0x34.
        byte high = Convert.ToByte(value >> 8);
        byte low = Convert.ToByte(value & 0xFF);
        SendCommand(StringLookup.GetString(-1377235846) + Convert.ToChar(high).ToString() + Convert.ToChar(low).ToString());
    }

    public void SendFrequencyPair(double start, double end)
    {
        // Both values are multiplied by 1000 and truncated to uint before formatting. Example:
        // 433.92 is sent as the integer part of 433920.
        SendCommand(StringLookup.GetString(-1377233589) + ((uint)(start * 1000.0)).ToString(StringLookup.GetString(-1377231628)) + StringLookup.GetString(-1377274769) + ((uint)(end * 1000.0)).ToString(StringLookup.GetString(-1377231628)));
    }

    public void SendFlag(bool enabled)
    {
        SendCommand(StringLookup.GetString(-1377235870) + (enabled ? StringLookup.GetString(-1377239530) : StringLookup.GetString(-1377292599)));
    }

    public void EnterMainMode()
    {
        SendCommand(StringLookup.GetString(-1377235861));
        AppendLog(LogSource.MODULE_MAIN, string.Empty);
    }

    public void SendReset()
    {
        SendCommand(StringLookup.GetString(-1377235823));
    }

    public void EnterExpMode()
    {
        SendCommand(StringLookup.GetString(-1377235834));
        AppendLog(LogSource.MODULE_EXP, string.Empty);
    }

    public void SendHold()
    {
        SendCommand(StringLookup.GetString(-1377235828));
    }

    public void SendNext()
    {
        SendCommand(StringLookup.GetString(-1377235787));
    }

    public void SendPrevious()
    {
        SendCommand(StringLookup.GetString(-1377235782));
    }

    public void SendMenu()
    {
        SendCommand(StringLookup.GetString(-1377235805));
    }

    /// <summary>
    /// When HasMinimumRange is true, any range below 101 is raised to 101. The range is then sent
    /// high byte first. Example: 50 becomes 101 and is sent as 0x00, 0x65.
    /// </summary>
    public void SetRange(ushort range)
    {
        if (HasMinimumRange() && range < 101)
        {
            range = 101;
        }
        SendCommand(StringLookup.GetString(-1377235800) + Convert.ToChar((range & 0xFF00) >> 8).ToString() + Convert.ToChar(range & 0xFF).ToString());
    }

    public void SetResolution(int points)
    {
        // The point count is encoded as (points − 16) / 16; for example, 112 becomes 6. Integer
        // division truncates toward zero, so 1 to 31 all give 0, and 0 or less gives a negative
        // value that Convert.ToChar rejects.
        SendCommand(StringLookup.GetString(-1377235759) + Convert.ToChar((points - 16) / 16).ToString());
        AppendLog(LogSource.NEW_RES, points.ToString());
    }

    public void SendHoldMax()
    {
        SendCommand(StringLookup.GetString(-1377235770));
    }

    public void SendRelease()
    {
        SendCommand(StringLookup.GetString(-1377235764));
    }

    /// <summary>
    /// Does nothing unless IsRfGenerator(false) is true. The altFormat branch sends a different
    /// layout built with GetDeltaA and returns without setting autoRange; only the other branch
    /// sets it.
    /// </summary>
    public void SendReadout()
    {
        if (IsRfGenerator(false))
        {
            if (altFormat)
            {
                SendCommand(StringLookup.GetString(-1377235726) + ((uint)(GetAdjustedMaximum() * 1000.0)).ToString(StringLookup.GetString(-1377231628)) + StringLookup.GetString(-1377274769) + GetDeltaA().ToString(StringLookup.GetString(-1377233757)));
                return;
            }
            SendCommand(StringLookup.GetString(-1377235738) + ((uint)(GetAdjustedMaximum() * 1000.0)).ToString(StringLookup.GetString(-1377231628)) + BuildStatusText());
            autoRange = true;
        }
    }

    /// <summary>
    /// Builds the sweep command only for an RF generator. A negative sweep duration aborts before
    /// anything is sent. With stop set, a stop suffix is added and measureMode is cleared to
    /// MODE_NONE. The parts are joined in fixed order: command, fixed part, minimum × 1000, status
    /// text, point limit, duration × 1000, separator, last index.
    /// </summary>
    public void SendMeasureSweep(bool stop)
    {
        if (IsRfGenerator(false))
        {
            string separator = StringLookup.GetString(-1377274769);
            ushort value = GetPointLimit();
            string pointsText = separator + value.ToString(StringLookup.GetString(-1377231773)) + StringLookup.GetString(-1377274769);
            double duration = GetSweepDuration();
            if (duration < 0.0)
            {
                return;
            }
            string command = StringLookup.GetString(-1377235734);
            if (altFormat)
            {
                command = StringLookup.GetString(-1377235696);
            }
            if (stop)
            {
                command += StringLookup.GetString(-1377235706);
                measureMode = TraceData.AppMode.MODE_NONE;
            }
            else
            {
                command += StringLookup.GetString(-1377230309);
            }
            string[] parts = new string[8];
            parts[0] = command;
            parts[1] = StringLookup.GetString(-1377252009);
            parts[2] = ((uint)(GetAdjustedMinimum() * 1000.0)).ToString(StringLookup.GetString(-1377231628));
            parts[3] = BuildStatusText();
            parts[4] = pointsText;
            parts[5] = ((uint)(duration * 1000.0)).ToString(StringLookup.GetString(-1377231628));
            parts[6] = StringLookup.GetString(-1377274769);
            value = GetLastIndex();
            parts[7] = value.ToString(StringLookup.GetString(-1377257142));
            command = string.Concat(parts);
            SendCommand(command);
        }
    }

    /// <summary>
    /// The altFormat layout carries three delta values. The other layout carries calibration and
    /// hold flags, each followed by a code. Both start with the adjusted maximum × 1000 and end
    /// with the last index.
    /// </summary>
    public void SendLevelReport()
    {
        if (!IsRfGenerator(false))
        {
            return;
        }
        string calibrationPart;
        string command = StringLookup.GetString(-1377235698);
        ushort value = GetPointLimit();
        string pointsText = value.ToString(StringLookup.GetString(-1377231773));
        double delta;
        if (altFormat)
        {
            string[] parts = new string[10];
            parts[0] = StringLookup.GetString(-1377235662);
            parts[1] = ((uint)(GetAdjustedMaximum() * 1000.0)).ToString(StringLookup.GetString(-1377231628));
            parts[2] = StringLookup.GetString(-1377274769);
            delta = GetDeltaC();
            parts[3] = delta.ToString(StringLookup.GetString(-1377233757));
            parts[4] = StringLookup.GetString(-1377274769);
            delta = GetDeltaB();
            parts[5] = delta.ToString(StringLookup.GetString(-1377233757));
            parts[6] = StringLookup.GetString(-1377274769);
            delta = GetDeltaD();
            parts[7] = delta.ToString(StringLookup.GetString(-1377233757));
            parts[8] = StringLookup.GetString(-1377274769);
            value = GetLastIndex();
            parts[9] = value.ToString(StringLookup.GetString(-1377257142));
            command = string.Concat(parts);
        }
        else
        {
            // This part is the separator, one of two markers chosen by IsCalibrated, the detector
            // code, and another separator. holdPart below repeats the pattern with IsHoldEnabled
            // and the tracking code.
            calibrationPart = StringLookup.GetString(-1377274769);
            if (IsCalibrated())
            {
                calibrationPart += StringLookup.GetString(-1377233711);
            }
            else
            {
                calibrationPart += StringLookup.GetString(-1377233722);
            }
            calibrationPart = calibrationPart + GetDetectorCode().ToString() + StringLookup.GetString(-1377274769);
            string holdPart = StringLookup.GetString(-1377274769);
            if (IsHoldEnabled())
            {
                holdPart += StringLookup.GetString(-1377233711);
            }
            else
            {
                holdPart += StringLookup.GetString(-1377233722);
            }
            holdPart = holdPart + GetTrackingCode().ToString() + StringLookup.GetString(-1377274769);
            string[] parts = new string[6];
            parts[0] = command;
            parts[1] = ((uint)(GetAdjustedMaximum() * 1000.0)).ToString(StringLookup.GetString(-1377231628));
            parts[2] = calibrationPart;
            parts[3] = pointsText;
            parts[4] = holdPart;
            value = GetLastIndex();
            parts[5] = value.ToString(StringLookup.GetString(-1377257142));
            command = string.Concat(parts);
        }
        SendCommand(command);
    }

    /// <summary>
    /// autoRange is cleared before the stop command is sent. StartStream sets it first in the same
    /// way. Neither method does anything unless the device is an RF generator.
    /// </summary>
    public void StopStream()
    {
        if (IsRfGenerator(false))
        {
            autoRange = false;
            SendCommand(StringLookup.GetString(-1377235674));
        }
    }

    public void StartStream()
    {
        if (IsRfGenerator(false))
        {
            autoRange = true;
            SendCommand(StringLookup.GetString(-1377235668));
        }
    }

    public void SendPowerOn()
    {
        SendCommand(StringLookup.GetString(-1377235630));
    }

    public void SendLowGain()
    {
        SendCommand(StringLookup.GetString(-1377235624));
    }

    public void SendHighGain()
    {
        SendCommand(StringLookup.GetString(-1377235634));
    }

    /// <summary>
    /// The high-gain command is sent when HasReading is true and the low-gain command otherwise.
    /// </summary>
    public void SendGainByMode()
    {
        if (HasReading())
        {
            SendHighGain();
        }
        else
        {
            SendLowGain();
        }
    }

    public void SetLevelGain(double gain)
    {
        byte value = 0;
        // The gain goes out as one byte in two's-complement form. A negative value is offset by
        // 256, so −3.0 becomes 253, and a positive value is truncated, so 10.7 becomes 10.
        value = ((!(gain < 0.0)) ? ((byte)gain) : ((byte)(256.0 + gain)));
        string text = StringLookup.GetString(-1377235596);
        char c = Convert.ToChar(value);
        string command = text + c.ToString();
        SendCommand(command);
        // When IsSerialAtLeast(1.17) is false, a cleared flag is also sent 100 ms later.
        if (!IsSerialAtLeast(1.17))
        {
            Thread.Sleep(100);
            SendFlag(false);
        }
    }

    /// <summary>
    /// Writes the first character on its own under the port lock, then sends the rest through
    /// SendCommand with the usual framing. text must not be empty. If the single write throws, the
    /// Substring is skipped, so SendCommand then sends the whole text, including the first
    /// character.
    /// </summary>
    public void SendRawText(string text)
    {
        if (verboseLog)
        {
            LogMessage(StringLookup.GetString(-1377235587) + text[0].ToString(), true);
        }
        if (!isConnected)
        {
            return;
        }
        if (verboseLog)
        {
            LogMessage(StringLookup.GetString(-1377235566), true);
        }
        try
        {
            Monitor.Enter(port);
            port.Write(text[0].ToString());
            text = text.Substring(1);
        }
        catch (Exception ex)
        {
            LogMessage(StringLookup.GetString(-1377235525) + ex.Message, false);
        }
        finally
        {
            if (port != null)
            {
                Monitor.Exit(port);
            }
        }
        if (traceEnabled || verboseLog)
        {
            LogMessage(StringLookup.GetString(-1377235494), false);
        }
        SendCommand(text);
    }

    /// <summary>
    /// The local flag is updated even when the command cannot be sent because the device is
    /// disconnected.
    /// </summary>
    public void SetSending(bool sending)
    {
        isSending = sending;
        SendCommand(StringLookup.GetString(-1377235471) + (sending ? StringLookup.GetString(-1377240594) : StringLookup.GetString(-1377289659)));
    }

    public void ClearPendingCodes()
    {
        pendingCodes.Clear();
    }

    public bool HasPendingCode(ushort code)
    {
        return pendingCodes.Contains(code);
    }

    public ushort GetCrc()
    {
        return lastCrc;
    }

    public bool IsCrcEnabled()
    {
        return crcEnabled;
    }

    public void SetCrcEnabled(bool enabled)
    {
        crcEnabled = enabled;
    }

    private ushort ComputeCrc(string text)
    {
        // Code page 28591 (Latin-1) maps each character from U+0000 to U+00FF to the byte of the
        // same value, so the CRC covers the frame one byte per character, starting from a seed of
        // 0.
        byte[] bytes = Encoding.GetEncoding(28591).GetBytes(text);
        Crc16Calculator crc = new Crc16Calculator(CrcPolynomial.CRC16_EFA5);
        ushort value = crc.ComputeChecksum(bytes, 0);
        LogMessage(StringLookup.GetString(-1377235482) + value.ToString(StringLookup.GetString(-1377239522)) + StringLookup.GetString(-1377235480) + text + StringLookup.GetString(-1377255801), true);
        return value;
    }

    /// <summary>
    /// Frames a command as a fixed prefix, one character holding command.Length + 2, and then the
    /// command itself; a 3-character command carries 5. The write happens under the port lock, and
    /// with crcEnabled the frame's CRC is kept in lastCrc for GetCrc. Write errors are logged, not
    /// rethrown. Nothing is sent while disconnected. When verboseLog is set, command must not be
    /// empty.
    /// </summary>
    public void SendCommand(string command)
    {
        if (verboseLog)
        {
            LogMessage(StringLookup.GetString(-1377235587) + command[0].ToString(), true);
        }
        if (!isConnected)
        {
            return;
        }
        // Start and end markers are logged only when burstCount is 0, so commands sent within a
        // burst are not each bracketed.
        if (traceEnabled && burstCount == 0)
        {
            LogMessage(StringLookup.GetString(-1377235566), true);
        }
        try
        {
            string text = StringLookup.GetString(-1377238497) + Convert.ToChar(command.Length + 2).ToString() + command;
            Monitor.Enter(port);
            port.Write(text);
            if (crcEnabled)
            {
                lastCrc = ComputeCrc(text);
            }
        }
        catch (Exception ex)
        {
            LogMessage(StringLookup.GetString(-1377238521) + command + StringLookup.GetString(-1377248331) + ex.ToString(), false);
        }
        finally
        {
            if (port != null)
            {
                Monitor.Exit(port);
            }
            if (traceEnabled && burstCount == 0)
            {
                LogMessage(StringLookup.GetString(-1377238467), true);
            }
        }
        if (traceEnabled || verboseLog)
        {
            string readable = string.Empty;
            foreach (char c in command)
            {
                byte code = Convert.ToByte(c);
                // Characters below 32 or above '}' appear as wrapped hex in the log and the rest
                // as themselves. Convert.ToByte throws here, outside the try, for any character
                // above U+00FF.
                readable = ((code < 32 || c > '}') ? (readable + StringLookup.GetString(-1377238458) + code.ToString(StringLookup.GetString(-1377269870)) + StringLookup.GetString(-1377255801)) : (readable + c.ToString()));
            }
            string prefix = StringLookup.GetString(-1377238452);
            int length = command.Length + 2;
            LogMessage(prefix + length.ToString(StringLookup.GetString(-1377269870)) + StringLookup.GetString(-1377255801) + readable, false);
        }
    }

    /// <summary>
    /// Builds a hex dump of 16 characters per row. Each row is followed by its printable-ASCII
    /// column, with a placeholder for characters outside 32–126, and the next row starts with its
    /// offset. Input longer than 16 characters gets a header line first. Example: 20 characters
    /// give the header, one full row, offset 16, and four more bytes with their column.
    /// </summary>
    public static string FormatHexDump(string data)
    {
        string text;
        string ascii = string.Empty;
        text = string.Empty;
        if (data.Length > 16)
        {
            text = Environment.NewLine + StringLookup.GetString(-1377238418);
        }
        int column = 0;
        int offset = 0;
        for (int i = 0; i < data.Length; i++)
        {
            char c = data[i];
            text = text + Convert.ToByte(c).ToString(StringLookup.GetString(-1377269870)) + StringLookup.GetString(-1377292599);
            if (c >= ' ' && c < 127)
            {
                ascii += c.ToString();
            }
            else
            {
                ascii += StringLookup.GetString(-1377289772);
            }
            column++;
            offset++;
            if (column < 16)
            {
                continue;
            }
            column = 0;
            text = text + StringLookup.GetString(-1377259192) + ascii + Environment.NewLine;
            text = text + StringLookup.GetString(-1377249429) + offset.ToString(StringLookup.GetString(-1377238381)) + StringLookup.GetString(-1377238376);
            ascii = string.Empty;
        }
        // A short last row still gets its ASCII column. When the length is an exact multiple of
        // 16, ascii is empty here and the text ends with the final offset label.
        if (!string.IsNullOrEmpty(ascii))
        {
            text = text + StringLookup.GetString(-1377259192) + ascii + Environment.NewLine;
        }
        return text;
    }

    /// <summary>
    /// GetLevelLow and SetLevelLow read and write coarseCode. That is the first byte PublishState
    /// sends and the code that low-level calibration changes.
    /// </summary>
    public byte GetLevelLow()
    {
        return coarseCode;
    }

    public void SetLevelLow(byte value)
    {
        coarseCode = value;
    }

    public byte GetLevelHigh()
    {
        return levelHigh;
    }

    public void SetLevelHigh(byte value)
    {
        levelHigh = value;
    }

    public float GetScaleFactor()
    {
        return scaleFactor;
    }

    public bool IsInverted()
    {
        return invertedInput;
    }

    public void SetInverted(bool inverted)
    {
        invertedInput = inverted;
    }

    /// <summary>
    /// The stored probeResult is returned only when IsOldFirmware is true, meaning
    /// IsSerialAtLeast(3.31). Otherwise the result is always AUTO.
    /// </summary>
    public ConnectionState GetProbeResult()
    {
        if (IsOldFirmware())
        {
            return probeResult;
        }
        return ConnectionState.AUTO;
    }

    /// <summary>
    /// Returns IsSerialAtLeast(3.31) unchanged.
    /// </summary>
    private bool IsOldFirmware()
    {
        return IsSerialAtLeast(3.31);
    }

    public void CaptureSnapshot()
    {
        // Starting from default clears every snapshot field that is not copied below.
        snapshot = default(RecordingState);
        snapshot.StartOffset = startOffset;
        snapshot.MarkerPosition = GetRawMarkerPosition();
        snapshot.LeftBound = leftBound;
        snapshot.RightBound = rightBound;
        snapshot.BinCount = binCount;
        snapshot.Mode = dspMode;
        snapshot.Hold = holdSetting;
        snapshot.Output = outputMode;
        snapshot.CableLoss = cableLoss;
        snapshot.Attenuation = attenuation;
    }

    /// <summary>
    /// Replays the snapshot taken by CaptureSnapshot, sending a command only for each setting that
    /// differs and pausing 100 ms after each one. attenuation is restored only in memory, without a
    /// command. Hold is re-sent only when the snapshot holds MAX_HOLD. The sweep range and a
    /// cleared flag are always sent at the end.
    /// </summary>
    public void RestoreSnapshot()
    {
        if (!isConnected)
        {
            LogMessage(StringLookup.GetString(-1377238399), false);
            return;
        }
        if (attenuation != snapshot.Attenuation)
        {
            attenuation = snapshot.Attenuation;
        }
        if (binCount != snapshot.BinCount)
        {
            // binCount + 1 matches the point count used by BeginAcquisition.
            SetResolution((ushort)(snapshot.BinCount + 1));
            Thread.Sleep(100);
        }
        if (holdSetting != snapshot.Hold && snapshot.Hold == TraceData.TraceType.MAX_HOLD)
        {
            SendHoldMax();
            Thread.Sleep(100);
        }
        if (dspMode != snapshot.Mode)
        {
            SetDspMode(snapshot.Mode);
            Thread.Sleep(100);
        }
        if (cableLoss != snapshot.CableLoss)
        {
            SetLevelGain(snapshot.CableLoss);
            Thread.Sleep(100);
        }
        if (outputMode != snapshot.Output)
        {
            SetInputPath(snapshot.Output);
            Thread.Sleep(100);
        }
        SendSweepRange(snapshot.StartOffset, snapshot.MarkerPosition, snapshot.LeftBound, snapshot.RightBound, 0.0, 500);
        SendFlag(false);
        Thread.Sleep(100);
    }

    /// <summary>
    /// Steps one code by step per round and re-measures after delaySeconds. It stops when |error| ≤
    /// 2000, when the sign of the error flips against the last move, or after 256 / step rounds.
    /// error compares measuredFrequency × 10^6 with targetFrequency × 10^3, and offset is error /
    /// 1000. Example: step 16 allows 16 rounds. The result is OK only if the search converged and
    /// CheckCodeLimit accepts the final code.
    /// </summary>
    public CalibrationResult MeasureByStepping(double targetFrequency, int span, byte step, int delaySeconds, out double offset, bool highLevel)
    {
        LogStart();
        byte code;
        string text = StringLookup.GetString(-1377238327) + span.ToString() + StringLookup.GetString(-1377230957);
        ReportStatus(StringLookup.GetString(-1377238303) + text);
        int remaining;
        bool converged;
        int direction;
        int error;
        CalibrationResult result;
        byte originalCode = coarseCode;
        code = coarseCode;
        SendInitialize();
        if (highLevel)
        {
            code = levelHigh;
            targetFrequency = GetReferenceFrequency();
        }
        // span / 2 is integer division, so a span of 101 counts as 50. Example: target 433920 with
        // span 200 gives 433.82 and 434.02.
        double start = RoundToThousandth((targetFrequency - span / 2) / 1000.0);
        double end = RoundToThousandth((targetFrequency + span / 2) / 1000.0);
        Thread.Sleep(1000);
        if (!VerifyFrequency(start, end))
        {
            offset = 100.0;
            return CalibrationResult.FAILED;
        }
        converged = false;
        // step 0 makes this division throw.
        remaining = 256 / step;
        direction = 0;
        if (highLevel)
        {
            SwitchDirectionUp();
            Thread.Sleep(200);
            SendFinalize();
            Thread.Sleep(500);
        }
        do
        {
            Thread.Sleep(1000 * delaySeconds);
            string response;
            ReadResponse(true, out response);
            OnSampleReceived(null);
            // Convert.ToInt32 rounds to the nearest integer and throws when the value is outside
            // the int range.
            error = Convert.ToInt32(measuredFrequency * 1000.0 * 1000.0 - targetFrequency * 1000.0);
            offset = error / 1000.0;
            // Only a positive error above 500000 aborts the run. Large negative errors keep
            // stepping.
            if (error > 500000)
            {
                text = StringLookup.GetString(-1377238253);
                LogMessage(text, false);
                RaiseError(text);
                return CalibrationResult.FAILED;
            }
            text = StringLookup.GetString(-1377238080) + (error / 1000.0).ToString() + StringLookup.GetString(-1377238020) + coarseCode.ToString(StringLookup.GetString(-1377269870));
            LogMessage(text + StringLookup.GetString(-1377238038) + direction.ToString() + StringLookup.GetString(-1377239015) + remaining.ToString() + StringLookup.GetString(-1377239032) + step.ToString() + StringLookup.GetString(-1377239002) + centerFrequency.ToString(), true);
            ReportStatus(text);
            if (Math.Abs(error) <= 2000)
            {
                converged = true;
                direction = 0;
            }
            else if (error < 0)
            {
                // A negative error after a move made for a positive error means the target was
                // crossed, so the current code is accepted.
                if (direction > 0)
                {
                    converged = true;
                }
                else
                {
                    direction = -1;
                    if (!highLevel)
                    {
                        // A code already at 255 cannot go further. Setting remaining to 1 makes
                        // the decrement below end the loop with converged false, which gives
                        // FAILED. The other saturation cases work the same way.
                        if (code == 255)
                        {
                            remaining = 1;
                        }
                        else
                        {
                            if (code + step > 255)
                            {
                                code = byte.MaxValue;
                            }
                            else
                            {
                                code = (byte)(code + step);
                            }
                            coarseCode = code;
                            PublishState();
                        }
                    }
                    else if (code == 0)
                    {
                        remaining = 1;
                    }
                    else
                    {
                        if (code - step < 0)
                        {
                            code = 0;
                        }
                        else
                        {
                            code = (byte)(code - step);
                        }
                        levelHigh = code;
                        // For high-level runs coarseCode is put back to its value at entry, so
                        // PublishState sends the original coarse code together with the new
                        // levelHigh.
                        coarseCode = originalCode;
                        PublishState();
                    }
                }
            }
            else if (direction < 0)
            {
                converged = true;
            }
            else
            {
                direction = 1;
                if (!highLevel)
                {
                    if (code == 0)
                    {
                        remaining = 1;
                    }
                    else
                    {
                        if (code - step < 0)
                        {
                            code = 0;
                        }
                        else
                        {
                            code = (byte)(code - step);
                        }
                        coarseCode = code;
                        PublishState();
                    }
                }
                else if (code == 255)
                {
                    remaining = 1;
                }
                else
                {
                    if (code + step > 255)
                    {
                        code = byte.MaxValue;
                    }
                    else
                    {
                        code = (byte)(code + step);
                    }
                    levelHigh = code;
                    coarseCode = originalCode;
                    PublishState();
                }
            }
            remaining--;
        }
        while (!converged && remaining > 0);
        result = CalibrationResult.OK;
        if (!CheckCodeLimit(code, false))
        {
            result = CalibrationResult.FAILED;
        }
        else
        {
            result = ((!converged) ? CalibrationResult.FAILED : CalibrationResult.OK);
        }
        LogResult(measuredFrequency, result);
        return result;
    }

    /// <summary>
    /// Corrects the code in proportion to the error: each pass moves it by round(|error| /
    /// stepWidth), where TryMeasure reports stepWidth. There are at most two corrections. Example:
    /// error 12000 with stepWidth 3000 moves a low-level code down by 4, from 0x90 to 0x8C. A
    /// positive error lowers a low-level code, and high level reverses the direction. Because code
    /// is passed by ref, each change goes straight into coarseCode or levelHigh.
    /// </summary>
    public CalibrationResult MeasureByBisection(double targetFrequency, int span, out double offset, ref byte code, bool highLevel)
    {
        CalibrationResult result = CalibrationResult.OK;
        LogMessage(StringLookup.GetString(-1377239000), true);
        byte correction;
        int attempts;
        int error;
        bool centred;
        byte appliedCode;
        int wait;
        bool decrease;
        bool firstPass;
        string text = StringLookup.GetString(-1377238327) + span.ToString() + StringLookup.GetString(-1377230957);
        ReportStatus(StringLookup.GetString(-1377238303) + text);
        SendInitialize();
        Thread.Sleep(1000);
        if (highLevel)
        {
            targetFrequency = GetReferenceFrequency();
        }
        double tolerance;
        double start = RoundToThousandth((targetFrequency - span / 2) / 1000.0);
        double end = RoundToThousandth((targetFrequency + span / 2) / 1000.0);
        LogMessage(text + StringLookup.GetString(-1377238921) + targetFrequency.ToString() + StringLookup.GetString(-1377230957), true);
        if (!VerifyFrequency(start, end))
        {
            offset = 100.0;
            return CalibrationResult.FAILED;
        }
        centred = false;
        appliedCode = 0;
        attempts = 2;
        firstPass = true;
        double measured = 0.0;
        // The tolerance is searchSpan × 2 × 10^6, on the same scale as error. Example: searchSpan
        // 0.001 allows |error| ≤ 2000.
        tolerance = searchSpan * 1000.0 * 1000.0 * 2.0;
        LogMessage(StringLookup.GetString(-1377238937) + (tolerance / 1000.0).ToString(StringLookup.GetString(-1377277156)), false);
        error = 0;
        if (highLevel)
        {
            SwitchDirectionUp();
            Thread.Sleep(200);
            SendFinalize();
            Thread.Sleep(500);
        }
        LogMessage(StringLookup.GetString(-1377238886) + code.ToString(StringLookup.GetString(-1377269870)), true);
        int stepWidth;
        do
        {
            LogAttempt(attempts);
            string response = string.Empty;
            if (!firstPass)
            {
                SendInitialize();
                Thread.Sleep(10);
                // Because code aliases the live field, this compares the last value pushed with
                // whatever the field now holds. It polls up to 30 times, 100 ms apart, and fails
                // with offset 100 if they still differ.
                for (wait = 30; appliedCode != code && wait > 0; wait--)
                {
                    ReadResponse(true, out response);
                    Thread.Sleep(100);
                }
                if (appliedCode != code)
                {
                    LogMessage(StringLookup.GetString(-1377238864), true);
                    offset = 100.0;
                    return CalibrationResult.FAILED;
                }
            }
            firstPass = false;
            stepWidth = 0;
            // If the measurement itself fails, the run ends at once as FAILED with offset 100.
            if (!TryMeasure(targetFrequency, span, code, out measured, out error, out stepWidth, true, false))
            {
                offset = 100.0;
                return CalibrationResult.FAILED;
            }
            offset = error / 1000.0;
            decrease = error > 0;
            if (Math.Abs(error) <= tolerance)
            {
                centred = true;
                result = CalibrationResult.OK;
            }
            else
            {
                // Example: |error| 7000 with stepWidth 2000 rounds 3.5 to 4, since Math.Round
                // rounds halves to even.
                correction = (byte)Math.Round(Math.Abs(error) / (double)stepWidth);
                if (highLevel)
                {
                    decrease = !decrease;
                }
                if (decrease)
                {
                    // Moves past 0 or 255 are clamped to the limit and logged instead of wrapping.
                    if (code - correction < 0)
                    {
                        code = 0;
                        LogMessage(StringLookup.GetString(-1377238848), true);
                    }
                    else
                    {
                        code = (byte)(code - correction);
                    }
                }
                else if (code + correction > 255)
                {
                    code = byte.MaxValue;
                    LogMessage(StringLookup.GetString(-1377238782), true);
                }
                else
                {
                    code = (byte)(code + correction);
                }
                appliedCode = code;
                PublishState();
                Thread.Sleep(50);
                attempts--;
            }
        }
        while (!centred && attempts > 0);
        // For low-level runs a code with its top bit clear, below 0x80, is only logged; the result
        // does not change.
        if (!highLevel && (code & 0x80) >> 7 != 1)
        {
            LogMessage(StringLookup.GetString(-1377238716) + code.ToString(StringLookup.GetString(-1377269870)) + StringLookup.GetString(-1377288293), true);
        }
        // FAILED takes priority when CheckCodeLimit rejects the code. Otherwise a run that spent
        // all its corrections without centring returns NO_ACCURATE, and a centred run keeps OK.
        if (!CheckCodeLimit(code, false))
        {
            result = CalibrationResult.FAILED;
        }
        else if (!centred || attempts == 0)
        {
            LogMessage(StringLookup.GetString(-1377238652), true);
            result = CalibrationResult.NO_ACCURATE;
        }
        LogResult(measured, result);
        return result;
    }

    public CalibrationResult MeasureHighLevel(double targetFrequency, int span, out double offset)
    {
        LogMessage(StringLookup.GetString(-1377238617), true);
        // levelHigh is passed by ref, so the bisection writes the new high code directly into the
        // field that PublishState sends.
        return MeasureByBisection(targetFrequency, span, out offset, ref levelHigh, true);
    }

    public CalibrationResult MeasureLowLevel(double targetFrequency, int span, out double offset)
    {
        // coarseCode is passed by ref with highLevel false, so only the coarse code is changed and
        // published.
        return MeasureByBisection(targetFrequency, span, out offset, ref coarseCode, false);
    }
}
