/*
 * Runs an analyzer's serial link and the data around it: opening and closing the port, building
 * binary command frames, parsing settings and header text from saved sweep files, and loading
 * sweeps and calibration curves into the sampler. Port access is serialized by locking on the port
 * object, and the command queue is guarded by its own lock. The model fields (deviceModel,
 * secondaryModel, detectedModel) and altFormat, filled from a header by ParseDeviceHeader, decide
 * which frames SendCommandFrame emits and how the generator checks answer. StartTracking saves the
 * sweep range that StopTracking later restores, and ClosePort resets nearly all connection state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

internal sealed partial class Analyzer : IDisposable
{
    /// <summary>
    /// Sends the selector, then polls for the device's confirmation. On a reply, selector 255
    /// clears all records and any other selector removes only its own record. Returns false only
    /// when an exception is caught or RemoveRecord fails; a timeout is logged and true is still
    /// returned.
    /// </summary>
    public bool SendAndAwaitReply(byte selector)
    {
        bool result = true;
        bool replied = false;
        string reply = string.Empty;

        try
        {
            if (result)
            {
                SendSelector(selector);
                LogMessage("Checking DDS... " + selector.ToString(), true);
                LogMessage("start command sent", true);
                // Polls at most 100 times, 50 ms apart, so the device has about five seconds to
                // answer; the loop ends early once a reply matches.
                for (int attempt = 0; attempt < 100 && !replied; attempt++)
                {
                    System.Threading.Thread.Sleep(50);
                    ReadResponse(false, out reply);
                    // Only these two exact strings count as an answer. Any other line, or an empty
                    // one, keeps the polling going.
                    replied = reply == "(once!)" || reply == "(done!)";
                    if (replied)
                    {
                        LogMessage("dds code: " + reply, true);
                        result = true;
                        if (result)
                        {
                            if (selector == 255)
                            {
                                ClearRecords();
                            }
                            else
                            {
                                result = RemoveRecord(selector);
                            }
                        }
                    }
                }
                if (!replied)
                {
                    LogMessage("DDS timeout", true);
                }
            }
            else
            {
                LogMessage("DDS canceled", true);
            }
        }
        catch (Exception ex)
        {
            LogMessage(ex.ToString(), true);
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Recomputes display values from the sampler's sweeps: the two markers from the frequency
    /// range, the marker distance, search span and maximum index from the first sweep, the mode
    /// from its point count, and a label giving the point count and, with several sweeps, the mean
    /// rescan interval.
    /// </summary>
    private void UpdateSweepInfo()
    {
        double highest;
        double lowest;
        activeSampler.GetFrequencyRange(out highest, out lowest, calibrationTable);
        // The second marker goes 5 below the second out value of GetFrequencyRange, and the main
        // marker goes 15 above the first.
        SetDisplaySecondMarker(lowest - 5);
        SetDisplayMarker(highest + 15);
        SetMarkerDistance(activeSampler.GetSweep(0).GetStart());
        searchSpan = activeSampler.GetSweep(0).GetStep();
        sweepSettings.SetMaxIndex((ushort)(activeSampler.GetSweep(0).GetPointCount() - 1));
        // A first sweep with exactly 13 or 28 points selects Wi-Fi mode; every other count selects
        // spectrum mode.
        if (activeSampler.GetSweep(0).GetPointCount() == 13 || activeSampler.GetSweep(0).GetPointCount() == 28)
        {
            measureMode = TraceData.AppMode.MODE_WIFI_ANALYZER;
        }
        else
        {
            measureMode = TraceData.AppMode.MODE_SPECTRUM_ANALYZER;
        }
        hardwareRevision = activeSampler.GetSweep(0).GetPointCount().ToString() + "ch";
        if (activeSampler.GetSweepCount() > 1)
        {
            averageRate = 0.0;
            TimeSpan timeSpan = activeSampler.GetSweep((ushort)(activeSampler.GetSweepCount() - 1)).GetTimestamp() - activeSampler.GetSweep(0).GetTimestamp();
            // TotalHours * 3600 equals the total seconds, divided by the number of gaps between
            // sweeps. For example, 11 sweeps spanning 5 s give 0.5 s, so the label becomes "Rescan
            // 500ms, 13ch".
            averageRate = timeSpan.TotalHours * 3600.0 / (activeSampler.GetSweepCount() - 1);
            if (averageRate < 1.0)
            {
                hardwareRevision = "Rescan " + (averageRate * 1000.0).ToString("##########0") + "ms, " + hardwareRevision;
                return;
            }
            hardwareRevision = "Rescan " + averageRate.ToString("#######0.0") + "s, " + hardwareRevision;
        }
    }

    /// <summary>
    /// An index past the end is pulled back to the last saved entry, so a count of 3 and an index
    /// of 7 return entry 2. Indexes below zero are not adjusted.
    /// </summary>
    public string GetLogEntry(int index)
    {
        if (index >= savedFiles.Count)
        {
            index = savedFiles.Count - 1;
        }
        return savedFiles[index];
    }

    /// <summary>
    /// Does nothing unless isReady. The arrays are created only once and then reused, but each call
    /// replaces every element with a fresh Frame.
    /// </summary>
    public void AllocateBuffers(bool includeAux)
    {
        if (isReady)
        {
            if (frames == null)
            {
                frames = new Frame[512];
            }
            if (previousFrames == null)
            {
                previousFrames = new Frame[8];
            }
            if (extraFrames == null)
            {
                extraFrames = new Frame[8];
            }
            for (int index = 0; index < frames.Length; index++)
            {
                frames[index] = new Frame();
                // Frame i gets address i * 4096, so the 512 main frames cover 0 through 2,093,056
                // in 4 KiB steps.
                frames[index].SetAddress((uint)(index * 4096));
            }
            int auxIndex;
            // With includeAux false this loop runs zero times, and the two 8-frame auxiliary
            // arrays keep whatever they held before.
            for (auxIndex = 0; auxIndex < previousFrames.Length & includeAux; auxIndex++)
            {
                previousFrames[auxIndex] = new Frame();
                previousFrames[auxIndex].SetAddress((uint)(auxIndex * 4096));
                extraFrames[auxIndex] = new Frame();
                extraFrames[auxIndex].SetAddress((uint)(auxIndex * 4096));
            }
        }
    }

    /// <summary>
    /// Lowers the resolution to 112 only when binCount is above 111; smaller counts are left as
    /// they are.
    /// </summary>
    private void ClearPendingRecords()
    {
        if (binCount > 111)
        {
            SetResolution(112);
        }
    }

    /// <summary>
    /// Picks a target byte from the board (main or expansion), altFormat, the detected models and
    /// the serial version check, then sends "$BT" + target + size + the four address bytes.
    /// Combinations that match no branch send nothing.
    /// </summary>
    public void SendCommandFrame(uint address, byte size, bool mainBoard)
    {
        bool send = false;
        byte target = 1;
        if (altFormat)
        {
            if (!mainBoard)
            {
                if (HasPlusClassExpansion() || IsRfGenerator(false))
                {
                    target = 0;
                    send = true;
                }
                else if (secondaryModel == TraceData.DeviceModel.MODEL_WSUB3G || secondaryModel == TraceData.DeviceModel.MODEL_2400 || secondaryModel == TraceData.DeviceModel.MODEL_WSUB1G)
                {
                    send = true;
                }
            }
            else if (IsNotGenerator(true) && IsSerialAtLeast(3.15))
            {
                target = 64;
                send = true;
            }
        }
        else if (mainBoard)
        {
            if (IsNotGenerator(true))
            {
                target = 0;
                send = true;
            }
        }
        else if (HasPlusClassExpansion() && IsSerialAtLeast(3.15))
        {
            target = 128;
            send = true;
        }
        if (send)
        {
            // Cleared before sending, so an acknowledgement that arrives later belongs to this
            // frame.
            hasPendingAck = false;
            // The address goes out little-endian, one char per byte. For example, 1024 becomes 0,
            // 4, 0, 0.
            SendCommand("$BT" + Convert.ToChar(target).ToString() + Convert.ToChar(size).ToString() + Convert.ToChar(( byte )(address & 255u)).ToString() + Convert.ToChar(( byte )(address >> 8 & 255u)).ToString() + Convert.ToChar(( byte )(address >> 16 & 255u)).ToString() + Convert.ToChar(( byte )(address >> 24 & 255u)).ToString());
        }
    }

    /// <summary>
    /// Selectors below 255 are sent one lower, and 255 is sent unchanged. Selector 0 gives
    /// Convert.ToChar(-1), which throws OverflowException; SendAndAwaitReply catches it and returns
    /// false.
    /// </summary>
    public void SendSelector(byte selector)
    {
        if (selector < 255)
        {
            SendCommand("$BP" + Convert.ToChar(selector - 1).ToString());
            return;
        }
        SendCommand("$BP" + Convert.ToChar(selector).ToString());
    }

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }

    /// <summary>
    /// Main board: address 0 with size 31. Expansion: address 1024 with size 63. Both go through
    /// SendCommandFrame, so its board and model checks still apply.
    /// </summary>
    public void SendRangeCommand(bool mainBoard)
    {
        ushort address = 1024;
        byte size = 63;
        if (mainBoard)
        {
            address = 0;
            size = 31;
        }
        SendCommandFrame(address, size, mainBoard);
    }

    /// <summary>
    /// Maps each info field to a fixed address and size, always on the expansion side (mainBoard
    /// false). Unknown values are logged and nothing is sent.
    /// </summary>
    public void RequestInfoField(InfoField field)
    {
        switch (field)
        {
        case InfoField.EXPANSION_TEMPERATURE:
            SendCommandFrame(42u, 0, false);
            return;
        case InfoField.DATE:
            SendCommandFrame(50u, 3, false);
            return;
        case InfoField.MAIN_SN:
            SendCommandFrame(200u, 3, false);
            return;
        case InfoField.EXPANSION_FW_CAL:
            SendCommandFrame(220u, 1, false);
            return;
        case InfoField.GENERATOR_EXPANSION_SN:
            SendCommandFrame(240u, 3, false);
            return;
        default:
            LogMessage("invalid type " + field.ToString(), false);
            return;
        }
    }

    public void RaiseCommandEvent(ushort code, string text)
    {
        // The ushort code is sent as a single char between the "$E" prefix and the text.
        SendCommand("$E" + Convert.ToChar(code).ToString() + text);
    }

    public void SendStatusRequest()
    {
        SendCommandFrame(10u, 3, false);
    }

    /// <summary>
    /// Each attempt reads lines until one equals expected or nothing more comes, then sleeps 100 ms
    /// before the next attempt. A final read with true runs whatever the outcome, and its text is
    /// discarded.
    /// </summary>
    public bool WaitForLine(string expected, int attempts)
    {
        bool found = false;
        string line = string.Empty;
        for (int attempt = 0; attempt < attempts && !found; attempt++)
        {
            bool hasLine;
            do
            {
                ReadResponse(false, out line);
                hasLine = !string.IsNullOrEmpty(line);
                found = (hasLine && line == expected);
            }
            while (hasLine && !found);
            if (!found)
            {
                Thread.Sleep(100);
            }
        }
        string remaining = string.Empty;
        ReadResponse(true, out remaining);
        return found;
    }

    /// <summary>
    /// Non-strict mode falls back to the secondary flag when no main model is known; strict mode
    /// only checks for the RF generator model.
    /// </summary>
    public bool IsRfGenerator(bool strict)
    {
        if (!strict)
        {
            if (deviceModel == TraceData.DeviceModel.MODEL_NONE)
            {
                return secondary;
            }
            return deviceModel == TraceData.DeviceModel.MODEL_RFGEN;
        }
        else
        {
            return deviceModel == TraceData.DeviceModel.MODEL_RFGEN;
        }
    }

    /// <summary>
    /// Strict mode is true for any known main model, the generator included. Non-strict mode is
    /// just the negation of the non-strict generator check.
    /// </summary>
    public bool IsNotGenerator(bool strict)
    {
        if (!strict)
        {
            return !IsRfGenerator(false);
        }
        return deviceModel != TraceData.DeviceModel.MODEL_NONE;
    }

    public ushort GetCounter()
    {
        return counter;
    }

    public void SetCounter(ushort value)
    {
        counter = value;
    }

    /// <summary>
    /// Parses '@'-separated settings into the parent's state. Fields 0 to 2 are maximum, minimum
    /// and average; field 3 must parse as a number but is discarded; then come the mode code, the
    /// reading flag ("0" means true), the point limit and the last index. Optional fields 8 and 9
    /// hold an offset and a log-scale flag.
    /// </summary>
    private bool ParseCalibrationLine(string settings, string header)
    {
        if (string.IsNullOrEmpty(settings))
        {
            return false;
        }
        if (string.IsNullOrEmpty(header))
        {
            return false;
        }
        // "FREQ:START" is removed before lowercasing, so only its uppercase form is stripped. The
        // other keywords are removed from the lowercased text. Fewer than eight fields throws
        // IndexOutOfRangeException, and this method does not catch it.
        string[] fields = settings.Replace("FREQ:START", string.Empty).ToLower().Replace("end", string.Empty).Replace("stop", string.Empty).Replace("step", string.Empty).Replace("mode", string.Empty).Replace("level", string.Empty).Replace("rbw", string.Empty).Replace("vbw", string.Empty).Replace("windowtype", string.Empty).Replace("windowbandwidth", string.Empty).Replace("windowshape", string.Empty).Replace("sweeptime", string.Empty).Replace(StringLookup.GetString(-1377233245), string.Empty).Replace(StringLookup.GetString(-1377233186), string.Empty).Split('@');
        parent.SetAdjustedMaximum(double.Parse(fields[0], CultureInfo.InvariantCulture));
        parent.SetAdjustedMinimum(double.Parse(fields[1], CultureInfo.InvariantCulture));
        parent.SetAdjustedAverage(double.Parse(fields[2], CultureInfo.InvariantCulture));
        double.Parse(fields[3], CultureInfo.InvariantCulture);
        parent.SetModeCode(Convert.ToByte(fields[4]));
        parent.SetHasReading(fields[5] == "0");
        parent.SetPointLimit(Convert.ToUInt16(fields[6]));
        parent.SetLastIndex(Convert.ToUInt16(fields[7]));
        // Both offsets are zeroed first, so a line without field 8 leaves neither offset from an
        // earlier load in place.
        parent.SetOffsetValue(0.0);
        SetOffsetValue(0.0);
        isLogScale = true;
        if (fields.Length >= 9)
        {
            double offset = 0.0;
            if (fields.Length >= 9)
            {
                offset = double.Parse(fields[8], CultureInfo.InvariantCulture);
            }
            if (fields.Length >= 10)
            {
                isLogScale = fields[9].Equals("1");
            }
            // In log scale the offset belongs to this analyzer; otherwise it goes to the parent.
            if (isLogScale)
            {
                SetOffsetValue(offset);
            }
            else
            {
                parent.SetOffsetValue(offset);
            }
        }
        return true;
    }

    /// <summary>
    /// Does nothing while connected, so a loaded file's header never overwrites the state of a live
    /// device. Settings give the reference level, cable loss, attenuation and log-scale flag from
    /// fields 5 to 8. The header gives the device id, the models and the frequency span.
    /// </summary>
    private void ParseDeviceHeader(string settings, string header)
    {
        if (isConnected)
        {
            return;
        }
        if (!string.IsNullOrEmpty(settings))
        {
            string[] fields = settings.Replace("FREQ:START", string.Empty).ToLower().Replace("end", string.Empty).Replace("stop", string.Empty).Replace(StringLookup.GetString(-1377233156), string.Empty).Replace(StringLookup.GetString(-1377233182), string.Empty).Replace("step", string.Empty).Replace("mode", string.Empty).Replace(StringLookup.GetString(-1377233176), string.Empty).Replace(StringLookup.GetString(-1377233126), string.Empty).Replace(StringLookup.GetString(-1377233138), string.Empty).Replace(StringLookup.GetString(-1377233092), string.Empty).Replace(StringLookup.GetString(-1377233117), string.Empty).Replace(StringLookup.GetString(-1377233245), string.Empty).Replace(StringLookup.GetString(-1377233186), string.Empty).Replace("  ", string.Empty).Split('@');
            // These defaults hold whenever settings have fewer than six fields; each later field
            // overrides its value only when present.
            referenceLevel = 0.0;
            cableLoss = 0f;
            attenuation = 0.0;
            isLogScale = true;
            if (fields.Length >= 6)
            {
                if (fields.Length >= 6)
                {
                    referenceLevel = double.Parse(fields[5], CultureInfo.InvariantCulture);
                }
                if (fields.Length >= 7)
                {
                    cableLoss = (float)double.Parse(fields[6], CultureInfo.InvariantCulture);
                }
                if (fields.Length >= 8)
                {
                    attenuation = double.Parse(fields[7], CultureInfo.InvariantCulture);
                }
                if (fields.Length >= 9)
                {
                    isLogScale = fields[8].Equals("1");
                }
            }
        }
        if (!string.IsNullOrEmpty(header))
        {
            // '-' is turned into '@' as well, so dash-separated header text splits into the same
            // fields as '@'-separated text.
            string[] parts = header.Replace("FREQ:START", string.Empty).ToLower().Replace('-', '@').Replace("end", string.Empty).Replace("sweep", string.Empty).Replace("sweeps", string.Empty).Replace("hmc1031", string.Empty).Replace("amp:startup", string.Empty).Replace(StringLookup.GetString(-1377232998), string.Empty).Replace("stop", string.Empty).Replace(StringLookup.GetString(-1377232970), TraceData.DeviceModel.MODEL_NONE.ToString().ToLower()).Replace("  ", string.Empty).Split('@');
            // Model fields and altFormat are reset before the length check, so a header with five
            // or fewer parts leaves no model detected.
            deviceId = string.Empty;
            deviceModel = TraceData.DeviceModel.MODEL_NONE;
            secondaryModel = TraceData.DeviceModel.MODEL_NONE;
            detectedModel = TraceData.DeviceModel.MODEL_NONE;
            altFormat = false;
            if (parts.Length > 5)
            {
                string mainModel = parts[2];
                string expansionModel = parts[3];
                altFormat = false;
                // The marker substring in the expansion model sets altFormat. It is then stripped
                // from both model names so that ParseModel sees plain names.
                if (expansionModel.Contains("ZALRENIA_UPCONVERTER_INFO_ADDED".ToLower()))
                {
                    altFormat = true;
                }
                mainModel = mainModel.Replace("ZALRENIA_UPCONVERTER_INFO_ADDED".ToLower(), string.Empty);
                expansionModel = expansionModel.Replace("ZALRENIA_UPCONVERTER_INFO_ADDED".ToLower(), string.Empty);
                if (mainModel.Equals("ultra_wideband"))
                {
                    mainModel = "ultra_wide_band";
                }
                deviceModel = ParseModel(mainModel);
                secondaryModel = ParseModel(expansionModel);
                // With altFormat the expansion model becomes the detected model; otherwise the
                // main model does.
                if (altFormat)
                {
                    detectedModel = secondaryModel;
                }
                else
                {
                    detectedModel = deviceModel;
                }
                deviceId = parts[1];
                startFrequency = double.Parse(parts[4], CultureInfo.InvariantCulture);
                stopFrequency = double.Parse(parts[5], CultureInfo.InvariantCulture);
                sweepPosition = 0.0;
            }
        }
    }

    /// <summary>
    /// Always stores the mode but sends only when apply is true and a main model is known (or
    /// WSUB3G is detected). A powered, non-inverted input gets SendHoldMax for any mode other than
    /// max hold; otherwise max hold gets SendRelease. Each send waits 500 ms first.
    /// </summary>
    private void ApplyHoldMode(TraceData.TraceType mode, bool apply)
    {
        holdSetting = mode;
        if (!apply)
        {
            return;
        }
        if (detectedModel == TraceData.DeviceModel.MODEL_WSUB3G || IsNotGenerator(true))
        {
            if (powered && !invertedInput)
            {
                if (holdSetting != TraceData.TraceType.MAX_HOLD)
                {
                    LogMessage("Max hold otff", false);
                    System.Threading.Thread.Sleep(500);
                    SendHoldMax();
                }
            }
            else if (holdSetting == TraceData.TraceType.MAX_HOLD)
            {
                LogMessage("Max hold on", false);
                System.Threading.Thread.Sleep(500);
                SendRelease();
            }
        }
    }

    /// <summary>
    /// Silently skipped when not connected. Write errors are logged, not thrown, and the port lock
    /// is released in finally.
    /// </summary>
    public void WriteBytes(byte[] data, int count)
    {
        if (!isConnected)
        {
            return;
        }
        try
        {
            Monitor.Enter(port);
            port.Write(data, 0, count);
        }
        catch (Exception ex)
        {
            LogMessage("PortWrite3: " + ex.ToString(), true);
        }
        finally
        {
            if (port != null)
            {
                Monitor.Exit(port);
            }
        }
    }

    /// <summary>
    /// Debug messages get a "DbgMsg: " prefix; both kinds go through DispatchNotification.
    /// </summary>
    private void LogMessage(string message, bool debug)
    {
        if (debug)
        {
            DispatchNotification(new LogEventArgs("DbgMsg: " + message));
            return;
        }
        DispatchNotification(new LogEventArgs(message));
    }

    /// <summary>
    /// Saves the active sampler to path with device info and a status report. The calibration table
    /// is passed only when includeCalibration is set, otherwise null.
    /// </summary>
    public bool ExecuteSweep(string path, bool includeCalibration)
    {
        if (includeCalibration)
        {
            return activeSampler.SaveFile(path, BuildDeviceInfo(), BuildStatusReport(), calibrationTable, calibrationText, rawLevelText);
        }
        return activeSampler.SaveFile(path, BuildDeviceInfo(), BuildStatusReport(), null, calibrationText, rawLevelText);
    }

    /// <summary>
    /// Needs a strong signal and a non-generator device. Writes signalMeter as a one-sweep file
    /// with the parent's header data.
    /// </summary>
    public bool RunBackgroundSweep(string path)
    {
        if (!HasStrongSignal())
        {
            return false;
        }
        if (IsRfGenerator(false))
        {
            return false;
        }
        SampleBuffer buffer = new SampleBuffer(1);
        buffer.SetSingleSweep(signalMeter);
        double previousOffset = parent.GetOffsetValue();
        // In log scale the offset is held by this analyzer, so it is copied into the parent for
        // the save and the parent's own value is restored afterwards.
        if (isLogScale)
        {
            parent.SetOffsetValue(this.GetOffsetValue());
        }
        buffer.SaveFile(path, parent.BuildDeviceInfo(), parent.BuildStatusReport(), null, calibrationText, rawLevelText);
        parent.SetOffsetValue(previousOffset);
        return true;
    }

    /// <summary>
    /// Loads the file's first sweep into signalMeter. Files whose header lacks the freq_points
    /// marker are parsed as a settings line, and the step comes from the parent's sweep duration;
    /// otherwise the step comes from this analyzer. The return value is false when the load or the
    /// settings parse fails.
    /// </summary>
    private bool LoadDeviceData(string path)
    {
        bool result = false;
        SampleBuffer buffer = new SampleBuffer(1);
        buffer.SetReadMode(SweepReader.ReadMode.SWEEP_MODE_NONE);
        string header;
        string settings;
        string extra;
        string notes;
        if (buffer.LoadFile(path, out header, out settings, out extra, out notes))
        {
            if (!header.Contains("spectrum_analyzer.freq_points"))
            {
                result = ParseCalibrationLine(settings, header);
                buffer.GetSweep(0).SetStep(parent.GetSweepDuration());
            }
            else
            {
                buffer.GetSweep(0).SetStep(GetSweepDuration());
                result = true;
            }
            signalMeter = buffer.GetSweep(0);
        }
        return result;
    }

    /// <summary>
    /// Reads lines of whitespace-separated columns, skipping blank lines, '#' lines and lines with
    /// fewer than two columns. Column 0 is the frequency and column 1 the value. A read or parse
    /// error, or a file with no usable rows, returns false.
    /// </summary>
    public bool LoadCalibrationFile(string path)
    {
        try
        {
            List<string[]> rows = new List<string[]>();
            string[] lines = File.ReadAllLines(path);
            foreach (string line in lines)
            {
                if (!string.IsNullOrWhiteSpace(line) && !line.Trim().StartsWith("#"))
                {
                    string[] columns = Regex.Split(line, "\\s+");
                    if (columns.Length >= 2)
                    {
                        rows.Add(columns);
                    }
                }
            }
            double start = Convert.ToDouble(rows[0][0], CultureInfo.InvariantCulture);
            // Assumes even spacing: step = (last - first) / (rows - 1). For example, rows at 100,
            // 150 and 200 give start 100, step 50 and 3 points.
            CalibrationCurve curve = new CalibrationCurve(
                start,
                (Convert.ToDouble(rows[rows.Count - 1][0], CultureInfo.InvariantCulture) - start) / (rows.Count - 1),
                (ushort)rows.Count
            );
            ushort index = 0;
            foreach (string[] row in rows)
            {
                string value = row[1];
                curve.SetPoint(index, (float)Convert.ToDouble(value, CultureInfo.InvariantCulture));
                index += 1;
            }
            signalMeter = curve;
            return true;
        }
        catch
        {
            return false;
        }
    }

    public SampleTable GetLimits()
    {
        return calibrationTable;
    }

    public bool HasNamedValue(string name)
    {
        return calibrationTable.GetSourceName() == name;
    }

    public float GetValueAt(int index)
    {
        return calibrationTable.GetValue(index);
    }

    /// <summary>
    /// Chooses a loader by the path's ending, ignoring case. A "spectrum_analyzer" file goes into
    /// the active sampler and refreshes the display values; an "app_state" file goes through
    /// LoadDeviceData and needs an active parent analyzer. Any other path, or a generator device,
    /// returns false.
    /// </summary>
    public bool LoadSweepFile(string path)
    {
        if (IsRfGenerator(false))
        {
            return false;
        }

        if (EndsWithIgnoreCase(path, "spectrum_analyzer"))
        {
            activeSampler.SetReadMode(SweepReader.ReadMode.SWEEP_MODE_FREQ);
            attenuation = 0.0;
            cableLoss = 0f;

            if (activeSampler.LoadFile(path, out var header, out string settings, out string extra, out string notes))
            {
                // The device is marked paused and offline, so the display shows the loaded data
                // and not live sweeps.
                isPaused2 = true;
                isOffline = true;
                double low, high;
                // The out values land in low and high in that order, and the markers below use the
                // second value minus 5 and the first plus 15, the same placement as
                // UpdateSweepInfo.
                activeSampler.GetFrequencyRange(out low, out high, calibrationTable);
                ParseDeviceHeader(settings, header);
                SetDisplaySecondMarker(high - 5.0);
                SetDisplayMarker(low + 15.0);

                CalibrationCurve sweep = activeSampler.GetSweep(0);
                SetMarkerDistance(sweep.GetStart());
                searchSpan = sweep.GetStep();
                sweepSettings.SetMaxIndex((ushort)(sweep.GetPointCount() - 1));

                if (sweep.HasStandardSampleCount())
                {
                    measureMode = TraceData.AppMode.MODE_WIFI_ANALYZER;
                }
                else
                {
                    measureMode = TraceData.AppMode.MODE_SPECTRUM_ANALYZER;
                }

                hardwareRevision = sweep.GetPointCount().ToString() + "ch";

                if (activeSampler.GetSweepCount() > 1)
                {
                    averageRate = 0.0;
                    TimeSpan ts = activeSampler.GetSweep((ushort)(activeSampler.GetSweepCount() - 1)).GetTimestamp() - sweep.GetTimestamp();
                    averageRate = ts.TotalHours * 3600.0 / (activeSampler.GetSweepCount() - 1);

                    if (averageRate < 1.0)
                    {
                        hardwareRevision = "Rescan " + (averageRate * 1000.0).ToString("##########0") + "ms, " + hardwareRevision;
                    }
                    else
                    {
                        hardwareRevision = "Rescan " + averageRate.ToString("#######0.0") + "s, " + hardwareRevision;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        else if (!EndsWithIgnoreCase(path, "app_state"))
        {
            return false;
        }
        else
        {
            if (parent == null || !parent.IsAnalyzerActive())
            {
                return false;
            }
            return LoadDeviceData(path);
        }

        return true;
    }

    /// <summary>
    /// Appends a sweep and recomputes the same markers, mode and rescan label as UpdateSweepInfo,
    /// but picks the mode with HasStandardSampleCount. A null curve is ignored.
    /// </summary>
    public void ApplySweep(CalibrationCurve curve)
    {
        if (curve == null)
        {
            return;
        }
        activeSampler.AddSweep(curve);
        isOffline = true;
        double highest;
        double lowest;
        activeSampler.GetFrequencyRange(out highest, out lowest, calibrationTable);
        SetDisplaySecondMarker(lowest - 5.0);
        SetDisplayMarker(highest + 15.0);
        CalibrationCurve sweep = activeSampler.GetSweep(0);
        SetMarkerDistance(sweep.GetStart());
        searchSpan = sweep.GetStep();
        sweepSettings.SetMaxIndex((ushort)(sweep.GetPointCount() - 1));
        if (sweep.HasStandardSampleCount())
        {
            measureMode = TraceData.AppMode.MODE_WIFI_ANALYZER;
        }
        else
        {
            measureMode = TraceData.AppMode.MODE_SPECTRUM_ANALYZER;
        }
        hardwareRevision = sweep.GetPointCount().ToString() + "ch";
        if (activeSampler.GetSweepCount() > 1)
        {
            averageRate = 0.0;
            TimeSpan timeSpan = activeSampler.GetSweep((ushort)(activeSampler.GetSweepCount() - 1)).GetTimestamp() - sweep.GetTimestamp();
            averageRate = timeSpan.TotalHours * 3600.0 / (activeSampler.GetSweepCount() - 1);
            if (averageRate < 1.0)
            {
                hardwareRevision = "Rescan " + (averageRate * 1000.0).ToString("##########0") + "ms, " + hardwareRevision;
                return;
            }
            hardwareRevision = "Rescan " + averageRate.ToString("#######0.0") + "s, " + hardwareRevision;
        }
    }

    public void StopAndReset()
    {
        GetSweepSettings().Clear();
        SetPointIndex(0);
    }

    /// <summary>
    /// Moves bit 0 of levelHigh to bit 1, and bits 1 to 4 (mask 30) to bits 4 to 7; higher bits are
    /// dropped. For example, 27 gives 2 | (26 &lt;&lt; 3) = 210.
    /// </summary>
    public byte PackFlags()
    {
        byte packed = 0;
        if ((levelHigh & 1) == 1)
        {
            packed = 2;
        }
        packed |= (byte)((levelHigh & 30) << 3);
        return packed;
    }

    /// <summary>
    /// Undoes PackFlags: 210 gives (208 &gt;&gt; 3) = 26, and bit 1 being set adds 1, giving 27
    /// again.
    /// </summary>
    private void UnpackFlags(byte packed)
    {
        levelHigh = (byte)((packed & 240) >> 3);
        if ((packed & 2) == 2)
        {
            levelHigh |= 1;
        }
    }

    /// <summary>
    /// Runs one byte, most significant bit first, through a CRC-16 with the CCITT polynomial 0x1021
    /// (4129). Call it once per byte and pass the previous result back in as crc.
    /// </summary>
    public static ushort ComputeCrc16(byte value, ushort crc)
    {
        for (ushort bit = 0; bit < 8; bit++)
        {
            ushort dataBit = Convert.ToUInt16((value >> 7 - bit & 1) == 1);
            ushort topBit = Convert.ToUInt16((crc >> 15 & 1) == 1);
            crc <<= 1;
            if ((topBit ^ dataBit) == 1)
            {
                crc ^= 4129;
            }
        }
        return crc;
    }

    public void ApplyConfig()
    {
        state.SetStartOffset(startOffset);
        state.SetMarkerPosition(GetRawMarkerPosition());
        state.SetReferenceLevel(referenceLevel);
    }

    /// <summary>
    /// Takes the next queued frame under the queue's lock. Behaviour on an empty queue depends on
    /// CommandQueue.Dequeue.
    /// </summary>
    public CommandQueue TakeFrame()
    {
        CommandQueue result = null;
        try
        {
            Monitor.Enter(commandQueue);
            result = commandQueue.Dequeue();
        }
        finally
        {
            Monitor.Exit(commandQueue);
        }
        return result;
    }

    public bool HasQueuedFrames()
    {
        bool result = false;
        try
        {
            Monitor.Enter(commandQueue);
            result = (commandQueue != null && commandQueue.GetCount() > 0);
        }
        finally
        {
            Monitor.Exit(commandQueue);
        }
        return result;
    }

    private void DiscardFrame()
    {
        try
        {
            Monitor.Enter(commandQueue);
            commandQueue.RemoveAt(0);
        }
        finally
        {
            Monitor.Exit(commandQueue);
        }
    }

    /// <summary>
    /// Busy from the moment tracking is requested until the tracking loop reports it has finished.
    /// </summary>
    public bool IsBusy()
    {
        return trackingInProgress || trackingRequested;
    }

    public ushort GetPeakIndex()
    {
        return peakIndex;
    }

    public bool IsTracking()
    {
        return tracking;
    }

    public ushort GetTrackCount()
    {
        return trackCount;
    }

    public double ConvertPowerToLevel(double power)
    {
        return powerConverter.ToLevel(power, hasReading, modeCode);
    }

    /// <summary>
    /// Raises values below -60 to -60, and values below -40 to -40 when clamp is set (otherwise it
    /// flags them). It then applies an upper bound chosen by the maximum level, and finally a
    /// global cap of 10. For example, with maximum level 2500 and amplitude 20, the value becomes
    /// 15 and then 10 with clamp; without clamp it returns 15 and flags it out of range.
    /// </summary>
    public double ClampAmplitude(double amplitude, bool clamp, out bool outOfRange)
    {
        outOfRange = false;
        if (amplitude < -60.0)
        {
            amplitude = -60.0;
        }
        if (amplitude < -40.0)
        {
            if (clamp)
            {
                amplitude = -40.0;
            }
            else
            {
                outOfRange = true;
            }
        }
        if (GetMaximumLevel() <= 1.0)
        {
            if (amplitude > 0.0)
            {
                if (clamp)
                {
                    amplitude = 0.0;
                }
                else
                {
                    outOfRange = true;
                }
            }
        }
        else if (GetMaximumLevel() <= 10.0)
        {
            if (amplitude > 5.0)
            {
                if (clamp)
                {
                    amplitude = 5.0;
                }
                else
                {
                    outOfRange = true;
                }
            }
        }
        else if (GetMaximumLevel() <= 3200.0)
        {
            // This band and the one up to 5200 cut to 15 even when clamp is false; the final check
            // at 10 then still applies.
            if (amplitude > 15.0)
            {
                amplitude = 15.0;
            }
        }
        else if (GetMaximumLevel() <= 3650.0)
        {
            if (amplitude > 10.0)
            {
                if (clamp)
                {
                    amplitude = 10.0;
                }
                else
                {
                    outOfRange = true;
                }
            }
        }
        else if (GetMaximumLevel() <= 5200.0)
        {
            if (amplitude > 15.0)
            {
                amplitude = 15.0;
            }
        }
        else if (amplitude > 0.0)
        {
            if (clamp)
            {
                amplitude = 0.0;
            }
            else
            {
                outOfRange = true;
            }
        }
        if (amplitude > 10.0)
        {
            if (clamp)
            {
                amplitude = 10.0;
            }
            else
            {
                outOfRange = true;
            }
        }
        return amplitude;
    }

    public bool HasCalibrationData()
    {
        return rawData != null && rawData.Length != 0;
    }

    public PowerConverter GetConverter()
    {
        return powerConverter;
    }

    private string BuildStatusText()
    {
        string text = "@";
        if (altFormat)
        {
            text += GetDeltaA().ToString("##0.0");
        }
        else
        {
            if (HasReading())
            {
                text += "00";
            }
            else
            {
                text += "0";
            }
            text += GetModeCode();
        }
        return text;
    }

    /// <summary>
    /// Refused for generators and when the parent analyzer is inactive. Stores the current range
    /// and bounds so StopTracking can restore them, starts the parent's measuring sweep, waits 500
    /// ms, then sends the tracking command. Returns true whenever it gets past the two checks.
    /// </summary>
    public bool StartTracking(bool resetSession)
    {
        AppendLog(LogSource.START_TRACKING, string.Empty);
        bool result = true;
        if (IsRfGenerator(false))
        {
            LogMessage("Tracking generator not supported", false);
            return false;
        }
        if (parent == null || !parent.IsAnalyzerActive())
        {
            LogMessage("Spectrum analyzer not supported", false);
            return false;
        }
        peakIndex = 0;
        tracking = resetSession;
        if (resetSession)
        {
            ClearSession();
        }
        trackingRequested = true;
        savedStartOffset = startOffset;
        savedMarkerPosition = GetRawMarkerPosition();
        savedLeftBound = leftBound;
        savedRightBound = rightBound;
        trackCount = 0;
        parent.SendMeasureSweep(true);
        parent.autoRange = true;
        System.Threading.Thread.Sleep(500);
        // Both values are scaled by 1000 and truncated to unsigned integers. For example, minimum
        // 2400.0 plus offset 0.5 and duration 0.1 give "hmc1031: 2400500@100".
        SendCommand("hmc1031: " + ((uint)((parent.GetMinimumLevel() + GetOffsetValue()) * 1000.0)).ToString("########0") + "@" + ((uint)(parent.GetSweepDuration() * 1000.0)).ToString("########0"));
        return result;
    }

    public double GetSweepDuration()
    {
        // The average-to-minimum span split over the point limit. For example, (2500 - 2400) / 100
        // = 1.0.
        return (averageLevel - minimumLevel) / pointLimit;
    }

    /// <summary>
    /// Skipped when no mode is active. Clears the request flags, stops the parent's stream, and
    /// waits in 100 ms steps for the tracking loop to finish. After 101 checks (about 10 s) the
    /// in-progress flag is forced off, and the range saved by StartTracking is sent back.
    /// </summary>
    public void StopTracking()
    {
        if (measureMode == TraceData.AppMode.MODE_NONE)
        {
            return;
        }
        AppendLog(LogSource.STOP_TRACKING, string.Empty);
        trackingRequested = false;
        tracking = false;
        parent.StopStream();
        int num = 0;
        while (trackingInProgress)
        {
            System.Threading.Thread.Sleep(100);
            num++;
            if (num > 100)
            {
                trackingInProgress = false;
                break;
            }
        }
        SendSweepRange(savedStartOffset, savedMarkerPosition, savedLeftBound, savedRightBound, 0.0, 500);
    }

    /// <summary>
    /// Connected devices take the limit from the converter at the maximum level; disconnected ones
    /// use a fixed 3.0 here and -40.0 in GetLowerLimit.
    /// </summary>
    public double GetUpperLimit()
    {
        if (isConnected)
        {
            return GetConverter().ToLevel(GetMaximumLevel(), true, 3);
        }
        return 3.0;
    }

    public double GetLowerLimit()
    {
        if (isConnected)
        {
            return GetConverter().ToLevel(GetMaximumLevel(), false, 0);
        }
        return -40.0;
    }

    public bool UsesCachedNames()
    {
        return useCachedNames;
    }

    public void SetUseCachedNames(bool value)
    {
        useCachedNames = value;
    }

    public string[] GetPortNames()
    {
        return foundNames;
    }

    private void RefreshPortNames()
    {
        allowedNames = SerialPort.GetPortNames();
        for (int index = 0; index < allowedNames.Length; index++)
        {
            // Splitting on a single '\0' keeps only the text before the first null character of
            // each port name.
            string[] parts = allowedNames[index].Split(new char[1]);
            allowedNames[index] = parts[0];
        }
    }

    /// <summary>
    /// True only when RefreshNames leaves at least one found name. Exceptions are logged and give
    /// false; verbose mode also logs the names found or that none were found.
    /// </summary>
    public bool ScanPorts(bool verbose)
    {
        try
        {
            RefreshNames(verbose);
            if (foundNames != null && foundNames.Length != 0)
            {
                if (verbose)
                {
                    string text = string.Empty;
                    foreach (string text2 in foundNames)
                    {
                        text = text + text2 + "  ";
                    }
                    LogMessage("Detected USB products: " + text.Trim(), false);
                }
                return true;
            }
            if (verbose)
            {
                LogMessage("No compatible products found", false);
            }
        }
        catch (Exception ex)
        {
            LogMessage("Error scanning USB products " + ex.Message, false);
        }
        return false;
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are compiled only where UNIX_LIKE
    /// is defined; elsewhere they are removed.
    /// </summary>
    [System.Diagnostics.Conditional("UNIX_LIKE")]
    private void RunSystemCommand(string portName, int baudRate)
    {
        try
        {
            // A non-empty name must consist only of word characters, '.', '/', ':' and '-' before
            // it is passed to the shell. An empty name passes the check.
            if (!string.IsNullOrEmpty(portName) && !Regex.IsMatch(portName, "^[\\w./:-]+$"))
            {
                this.LogMessage("Invalid port name: " + portName, false);
                return;
            }
            string arguments = string.Format("./stty.sh {0} {1}", portName, baudRate);
            this.LogMessage("Command: " + arguments, true);
            Process process = new Process
            {
                EnableRaisingEvents = false,
                StartInfo =
                {
                    FileName = "/bin/bash",
                    Arguments = arguments
                }
            };
            process.Start();
            process.WaitForExit();
        }
        catch (Exception ex)
        {
            this.LogMessage(ex.Message, false);
            this.LogMessage(ex.ToString(), true);
        }
    }

    /// <summary>
    /// Marks the analyzer disconnected, then sets 8N1 framing, a 100 ms read timeout and the buffer
    /// sizes, and opens the port under its lock. A baud rate of -1, or quiet mode, keeps the port's
    /// current rate. A failed open is logged, and OnRefreshed is still raised.
    /// </summary>
    public void OpenPort(string portName, int baudRate, bool probe, bool quiet)
    {
        if (string.IsNullOrEmpty(portName))
        {
            return;
        }
        isConnected = false;
        portInitialized = false;
        try
        {
            Monitor.Enter(port);
            if (baudRate != -1 && !quiet)
            {
                port.BaudRate = baudRate;
            }
            port.DataBits = 8;
            port.StopBits = StopBits.One;
            port.Parity = Parity.None;
            port.PortName = portName;
            port.ReadTimeout = 100;
            port.WriteBufferSize = 1024;
            port.ReadBufferSize = 8192;
            port.Open();
            port.Handshake = Handshake.None;
            // Code page 28591 maps chars 0 to 255 one-to-one to bytes, so byte values built with
            // Convert.ToChar keep their value when written through this encoding.
            port.Encoding = Encoding.GetEncoding(28591);
            isConnected = true;
            AppendLog(LogSource.CONNECT, string.Empty);
            isPaused2 = false;
            isOffline = false;
            outputMode = TraceData.InputPath.Direct;
            LogMessage("Port " + port.PortName.ToString() + " BaudRate " + port.BaudRate.ToString() + " opened.", false);
        }
        catch (Exception ex)
        {
            LogMessage("Error opening " + portName + " BaudRate " + baudRate.ToString() + " " + ex.ToString(), false);
        }
        finally
        {
            if (port != null)
            {
                Monitor.Exit(port);
            }
        }
        // Events and the follow-up flag command run after the lock is released. Quiet opens skip
        // both.
        if (!quiet && port.IsOpen)
        {
            OnValueChanged(new EventArgs());
        }
        System.Threading.Thread.Sleep(500);
        if (autoScale && !quiet && port.IsOpen)
        {
            SendFlag(false);
            System.Threading.Thread.Sleep(500);
        }
        OnRefreshed(new EventArgs());
    }

    /// <summary>
    /// Under the port lock, optionally sends shutdown commands, closes the port and drops every
    /// queued outbound message. Then it resets the model, session and converter state whether or
    /// not closing succeeded. Events and the rescan run only on the main thread.
    /// </summary>
    public void ClosePort(bool sendExitCommands)
    {
        bool wasConnected = true;
        try
        {
            Monitor.Enter(port);
            if (port.IsOpen)
            {
                try
                {
                    if (mainThreadId == Thread.CurrentThread.ManagedThreadId)
                    {
                        OnStatusChanged(new EventArgs());
                    }
                    AppendLog(LogSource.DISCONNECT, string.Empty);
                }
                catch (Exception ex)
                {
                    LogMessage(ex.ToString(), true);
                }
                if (sendExitCommands)
                {
                    System.Threading.Thread.Sleep(200);
                    if (IsNotGenerator(false))
                    {
                        // In sniffer mode the stored range is sent back as start and marker (both
                        // scaled by 1000) plus the two bounds. Other active modes get
                        // SendFlag(false) instead.
                        if (measureMode == TraceData.AppMode.MODE_SNIFFER)
                        {
                            object[] array = new object[8];
                            array[0] = "hmc1031: ";
                            double value = startOffset * 1000.0;
                            array[1] = value.ToString();
                            array[2] = "@";
                            value = GetRawMarkerPosition() * 1000.0;
                            array[3] = value.ToString();
                            array[4] = "@";
                            array[5] = leftBound.ToString();
                            array[6] = "@";
                            array[7] = rightBound.ToString();
                            SendCommand(string.Concat(array));
                        }
                        if (measureMode != TraceData.AppMode.MODE_NONE && measureMode != TraceData.AppMode.MODE_SNIFFER)
                        {
                            SendFlag(false);
                        }
                        System.Threading.Thread.Sleep(200);
                        SendReset();
                        System.Threading.Thread.Sleep(200);
                        // Below 115200 baud an extra 2 s wait follows the reset.
                        if (port.BaudRate < 115200)
                        {
                            System.Threading.Thread.Sleep(2000);
                        }
                    }
                    else
                    {
                        StopStream();
                        System.Threading.Thread.Sleep(200);
                    }
                    System.Threading.Thread.Sleep(200);
                    ClearPendingRecords();
                    SendHold();
                    SendPrevious();
                }
                LogMessage("Port closing", false);
                port.Close();
                // Drains the outbox so messages queued for the closed port are not sent on the
                // next connection.
                while (outbox.TryDequeue(out var pending))
                {
                }
            }
            // Captured before clearing, so the port rescan at the end happens only for a
            // connection that was actually live.
            wasConnected = isConnected;
            isConnected = false;
            if (Volatile.Read(ref mainThreadId) == Thread.CurrentThread.ManagedThreadId)
            {
                OnUpdated(new EventArgs());
            }
        }
        catch (Exception ex)
        {
            LogMessage("Could not close the port: " + ex.ToString(), false);
        }
        finally
        {
            if (port != null)
            {
                Monitor.Exit(port);
            }
        }
        isConnected = false;
        portInitialized = false;

        deviceModel = TraceData.DeviceModel.MODEL_NONE;
        secondaryModel = TraceData.DeviceModel.MODEL_NONE;
        autoPending = false;
        altFormat = false;
        manualPending = false;
        configReceived = false;
        detectedModel = TraceData.DeviceModel.MODEL_NONE;
        pendingMessage = string.Empty;
        lastMessage = string.Empty;
        outputMode = TraceData.InputPath.Direct;
        lastSampleTime = new DateTime(2000, 1, 1);
        retryCount = 0;
        messageReady = false;
        serialNumber = string.Empty;
        firmwareVersion = string.Empty;
        unlocked = false;
        deviceId = StringLookup.GetString(-1377259166);
        lastSweep = null;
        lastConfig = null;
        rawData = null;
        ClearSession();
        powerConverter.Reset();
        ClearRecords();
        errorCount = 0;
        isClosing = false;
        pendingReport = true;
        // The port rescan runs only on the main thread and only after a real disconnect.
        if (mainThreadId == Thread.CurrentThread.ManagedThreadId && wasConnected)
        {
            ScanPorts(true);
        }
    }
}
