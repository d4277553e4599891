/*
 * Computes channel and band power by converting trace points to watts, summing them and converting
 * back, taking points from the live command queue first and from the stored calibration curve
 * after that. It also holds the sweep, marker and level settings, in pairs where a raw value is
 * stored and the offset, cable loss or attenuation is applied on read, and builds device and
 * status text from them. Sweep commands for the serial link are built from clamped frequency and
 * level limits. Stored memory is read frame by frame: ReadAllRecords scans index frames from 256,
 * RequestRecord sends a frame request and polls for an acknowledgement, and StoreRecord sorts each
 * reply into the record, fragment and noise lists. SaveRecords relies on the lists that scan
 * filled to fetch each channel's blocks, parse them into traces and write one file per channel.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using AppMode = TraceData.AppMode;
using DeviceModel = TraceData.DeviceModel;
using Marker = TraceData.Marker;
using ScaleUnit = TraceData.ScaleUnit;

internal sealed partial class Analyzer : IDisposable
{
    /// <summary>
    /// Returns the channel power in the requested unit. dBm is passed to MeasureBandPower with live
    /// data on. The dBuV and Watt branches do their own sum over points whose position lies in
    /// [start, end). Any marker other than None skips the sum, so the floor value is returned, and
    /// a unit matching no branch returns 0.
    /// </summary>
    public double MeasureChannelPower(
        ushort record,
        double start,
        double end,
        Marker marker,
        ScaleUnit unit
    )
    {
        double result = 0.0;
        double power = 0.0;

        if (unit == ScaleUnit.DBM)
        {
            result = MeasureBandPower(record, start, end, marker, true);
        }
        else if (unit == ScaleUnit.DBUV)
        {
            if (marker == Marker.None)
            {
                // May be null when the record has no curve; the null check below guards only the
                // stored-curve branch, not the live points.
                CalibrationCurve data = activeSampler.GetCurve(record);
                try
                {
                    // Holding the commandQueue monitor for the whole loop keeps the filled count,
                    // positions and values consistent with each other while they are summed.
                    Monitor.Enter(commandQueue);
                    // One index addresses both the queue and the stored curve, so the two are read
                    // point for point at the same position in the sweep.
                    for (ushort cnt = 0; cnt < commandQueue.GetPointCount(); cnt++)
                    {
                        // Points the live sweep has already filled take priority and the stored
                        // curve supplies the rest; with 100 points and 40 filled, indexes 0–39 are
                        // live and 40–99 come from the curve.
                        if (cnt < commandQueue.GetFilledCount())
                        {
                            // The interval is half-open, so a point lying exactly on end belongs
                            // to the next channel and is not counted twice across adjacent
                            // channels.
                            if (
                                commandQueue.GetPosition(cnt) >= start
                                && commandQueue.GetPosition(cnt) < end
                            )
                            {
                                // Power is summed in watts because decibel values cannot be added;
                                // two points of −30 dBm give 2 µW, about −27 dBm.
                                power += TraceData.DbmToWatts(commandQueue.GetValue(cnt));
                            }
                        }
                        else if (
                            data != null
                            && data.GetPosition(cnt) >= start
                            && data.GetPosition(cnt) < end
                        )
                        {
                            power += TraceData.DbmToWatts(data.GetValue(cnt));
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(commandQueue);
                }
            }

            // A zero sum means no point fell in the range or the marker branch was skipped; the
            // floor is used then, since the log of zero has no value.
            if (power > 0)
            {
                // The linear sum is turned back into a logarithmic level and then expressed in
                // dBuV.
                result = TraceData.DbmToDbuv(TraceData.LinearToDbmv(power));
            }
            else
            {
                result = TraceData.DbmToDbuv(GetMinimumAmplitude());
            }
        }
        else if (unit == ScaleUnit.WATT)
        {
            // Same summation as the dBuV branch; only the final conversion differs.
            if (marker == Marker.None)
            {
                CalibrationCurve data = activeSampler.GetCurve(record);
                try
                {
                    Monitor.Enter(commandQueue);
                    for (ushort cnt = 0; cnt < commandQueue.GetPointCount(); cnt++)
                    {
                        if (cnt < commandQueue.GetFilledCount())
                        {
                            if (
                                commandQueue.GetPosition(cnt) >= start
                                && commandQueue.GetPosition(cnt) < end
                            )
                            {
                                power += TraceData.DbmToWatts(commandQueue.GetValue(cnt));
                            }
                        }
                        else if (
                            data != null
                            && data.GetPosition(cnt) >= start
                            && data.GetPosition(cnt) < end
                        )
                        {
                            power += TraceData.DbmToWatts(data.GetValue(cnt));
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(commandQueue);
                }
            }

            if (power > 0)
            {
                // In watt mode the linear sum is returned without conversion.
                result = power;
            }
            else
            {
                // With nothing summed, the floor level goes through DbToLinear so the result stays
                // in linear form.
                result = TraceData.DbToLinear(GetMinimumAmplitude());
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the band power as a level from LinearToDbmv, or the floor when nothing was summed.
    /// When online, it sums under the commandQueue lock and uses live queue points only if
    /// useLiveData is set. Offline, it walks the stored curve alone with the curve's own point
    /// count. A marker other than None skips both paths and yields the floor.
    /// </summary>
    public double MeasureBandPower(
        ushort record,
        double start,
        double end,
        Marker marker,
        bool useLiveData
    )
    {
        double power = 0.0;
        double result = 0.0;

        if (marker == Marker.None)
        {
            // Fetched before the online check because both paths read it.
            CalibrationCurve data = activeSampler.GetCurve(record);
            if (!isOffline)
            {
                try
                {
                    Monitor.Enter(commandQueue);
                    for (ushort cnt = 0; cnt < commandQueue.GetPointCount(); cnt++)
                    {
                        double position = 0.0;
                        // With useLiveData false every index reads the stored curve, even inside
                        // the range the live sweep has filled.
                        if (useLiveData && commandQueue != null && cnt < commandQueue.GetFilledCount())
                        {
                            position = commandQueue.GetPosition(cnt);
                            if (position >= start && position < end)
                            {
                                power += TraceData.DbmToWatts(commandQueue.GetValue(cnt));
                            }
                        }
                        else if (data != null)
                        {
                            position = data.GetPosition(cnt);
                            if (position >= start && position < end)
                            {
                                power += TraceData.DbmToWatts(data.GetValue(cnt));
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(commandQueue);
                }
            }
            else
            {
                // The offline path takes no lock because the queue is not read, and the loop is
                // bounded by the curve's point count rather than the queue's.
                for (ushort cnt = 0; data != null && cnt < data.GetPointCount(); cnt++)
                {
                    double position = data.GetPosition(cnt);
                    if (position >= start && position < end)
                    {
                        power += TraceData.DbmToWatts(data.GetValue(cnt));
                    }
                }
            }
        }

        // Zero means no point lay in [start, end); the floor is returned instead of a log of zero.
        if (power > 0)
        {
            result = TraceData.LinearToDbmv(power);
        }
        else
        {
            result = GetMinimumAmplitude();
        }

        return result;
    }

    /// <summary>
    /// Sums array elements in the index range [start, end), converting each from the current scale
    /// unit to watts. For example, start 10 and end 20 sums ten elements. start equal to end gives
    /// a zero sum and the floor. end must not exceed the array length or the indexer throws.
    /// </summary>
    public double MeasureBandPower(float[] dataByte, ushort start, ushort end)
    {
        double result = 0.0;

        double power = 0.0;
        for (ushort cnt = start; cnt < end; cnt++)
        {
            power += TraceData.ConvertUnits(GetMode(), dataByte[cnt], ScaleUnit.WATT);
        }

        if (power > 0)
        {
            result = TraceData.LinearToDbmv(power);
        }
        else
        {
            result = GetMinimumAmplitude();
        }

        return result;
    }

    /// <summary>
    /// Rescales a value in seconds in place and returns the matching unit label. Each branch is a
    /// factor of 1000, and a branch applies while the value is below half of the next larger unit.
    /// For example, 0.0003 is below 0.0005, so it becomes 300 with the ×1e6 label, while 0.0006
    /// takes the ×1000 branch and becomes 0.6. Values of 0.5 or more are left unchanged with the
    /// default label.
    /// </summary>
    public string ScaleToDisplayUnit(ref double timeScale)
    {
        string timeUnit = StringLookup.GetString(-1377231329);

        // The thresholds are checked from smallest to largest, so the first match is the finest
        // unit that fits.
        if (timeScale < 5e-22)
        {
            timeScale *= 1e+24;
            timeUnit = StringLookup.GetString(-1377231357);
        }
        else if (timeScale < 5e-19)
        {
            timeScale *= 1e+21;
            timeUnit = StringLookup.GetString(-1377231351);
        }
        else if (timeScale < 5e-16)
        {
            timeScale *= 1e+18;
            timeUnit = StringLookup.GetString(-1377231297);
        }
        else if (timeScale < 5e-13)
        {
            timeScale *= 1e+15;
            timeUnit = StringLookup.GetString(-1377231323);
        }
        else if (timeScale < 5e-10)
        {
            timeScale *= 1e+12;
            timeUnit = StringLookup.GetString(-1377231317);
        }
        else if (timeScale < 5e-07)
        {
            timeScale *= 1e+09;
            timeUnit = StringLookup.GetString(-1377231279);
        }
        else if (timeScale < 0.0005)
        {
            timeScale *= 1e+06;
            timeUnit = StringLookup.GetString(-1377231289);
        }
        else if (timeScale < 0.5)
        {
            timeScale *= 1000.0;
            timeUnit = StringLookup.GetString(-1377231283);
        }

        return timeUnit;
    }

    public DeviceModel GetDeviceModel()
    {
        return deviceModel;
    }

    /// <summary>
    /// BuildDeviceInfo treats this model as the locked one, and MODEL_NONE means nothing is locked.
    /// </summary>
    public DeviceModel GetSelectedModel()
    {
        return secondaryModel;
    }

    public DeviceModel GetDetectedModel()
    {
        return detectedModel;
    }

    public bool IsLocked()
    {
        return altFormat;
    }

    public uint GetSessionId()
    {
        return sessionId;
    }

    public void SetSessionId(uint value)
    {
        sessionId = value;
    }

    /// <summary>
    /// Returns 0 instead of throwing when no port object exists, so callers can query it before
    /// connecting.
    /// </summary>
    public int GetBaudRate()
    {
        if (port != null)
        {
            return port.BaudRate;
        }

        return 0;
    }

    public string GetSerialNumber()
    {
        // The placeholder returned here is the same lookup string IsSerialAtLeast rejects, so a
        // disconnected device never passes a version check through this text.
        if (string.IsNullOrEmpty(deviceId) || !isConnected)
            return StringLookup.GetString(-1377259166);

        return deviceId;
    }

    /// <summary>
    /// Strips leading zeros from the device id, parses its first four characters as an
    /// invariant-culture number and compares that with the target. For example, an id starting
    /// "003.15" becomes "3.15", which passes a 3.1 check. An id shorter than four characters after
    /// trimming, or a non-numeric prefix, throws; the exception is caught and logged, and the
    /// result is false.
    /// </summary>
    public bool IsSerialAtLeast(double targetVersion)
    {
        bool result = false;

        try
        {
            if (
                !string.IsNullOrEmpty(deviceId)
                && deviceId != StringLookup.GetString(-1377259166)
                && double.Parse(
                        deviceId.TrimStart('0').Substring(0, 4),
                        CultureInfo.InvariantCulture
                    ) >= targetVersion
            )
            {
                result = true;
            }
        }
        catch (Exception e)
        {
            // The log carries the target version and the raw id, so a failed parse can be traced
            // to the exact input.
            LogMessage(
                e.ToString() + StringLookup.GetString(-1377231245) + targetVersion.ToString()
                    + StringLookup.GetString(-1377292583) + deviceId,
                true
            );
        }

        return result;
    }

    /// <summary>
    /// VNA devices must be in [3.1, 3.19): 3.15 passes and 3.19 fails. Other devices must be below
    /// 1.28. Because IsSerialAtLeast returns false when the id cannot be parsed, an unreadable id
    /// makes a VNA incompatible but makes any other device count as compatible.
    /// </summary>
    public bool IsFirmwareCompatible()
    {
        bool result = false;
        if (SupportsOptions())
        {
            result = this.IsSerialAtLeast(3.1d) && !this.IsSerialAtLeast(3.19d);
        }
        else
        {
            result = !this.IsSerialAtLeast(1.28d);
        }

        return result;
    }

    /// <summary>
    /// Returns the default lookup text unless a device is connected or traces are loaded. When a
    /// model is selected, the suffix goes on the scanning model if the detected model differs from
    /// it and on the locked model if they match, so exactly one of the two gets it.
    /// </summary>
    public string BuildDeviceInfo()
    {
        string result = StringLookup.GetString(-1377231259);

        if (isConnected || activeSampler.GetTraceCount() > 0)
        {
            // labels is indexed by the enum's integer value, so it needs an entry for every
            // DeviceModel.
            string scanningModel = labels[(int)deviceModel];
            if (detectedModel != secondaryModel)
            {
                scanningModel += StringLookup.GetString(-1377231216);
            }

            string lockedModel;
            if (secondaryModel == DeviceModel.MODEL_NONE)
            {
                lockedModel = StringLookup.GetString(-1377231229);
            }
            else
            {
                lockedModel = StringLookup.GetString(-1377231186) + labels[(int)secondaryModel];
                if (detectedModel == secondaryModel)
                {
                    lockedModel += StringLookup.GetString(-1377231216);
                }
            }
            // The version comes from the running assembly, so the text shows the tool's build
            // together with the device id and frequency range.
            result = StringLookup.GetString(-1377231163)
                + Assembly.GetExecutingAssembly().GetName().Version.ToString()
                + StringLookup.GetString(-1377231116) + this.deviceId
                + StringLookup.GetString(-1377231136) + scanningModel + lockedModel
                + StringLookup.GetString(-1377231088) + startFrequency.ToString()
                + StringLookup.GetString(-1377277792) + stopFrequency.ToString()
                + StringLookup.GetString(-1377231093);
        }
        return result;
    }

    /// <summary>
    /// Builds one of two layouts. The analyzer layout appears when IsNotGenerator(false) holds and
    /// a device or traces are present. The generator layout appears when IsGeneratorMode holds.
    /// Otherwise the default text is returned. Every number is formatted with the invariant
    /// culture, so the decimal separator does not follow the user's locale.
    /// </summary>
    private string BuildStatusReport()
    {
        string result = StringLookup.GetString(-1377231259);

        CultureInfo ci = CultureInfo.InvariantCulture;

        if (IsNotGenerator(false))
        {
            if (isConnected || activeSampler.GetTraceCount() > 0)
            {
                // searchSpan is scaled by 1000 here, one factor of 1000 less than in
                // GetStepSizeHz.
                result = StringLookup.GetString(-1377231055)
                    + GetMarkerDistance().ToString(StringLookup.GetString(-1377277156), ci)
                    + StringLookup.GetString(-1377231069)
                    + GetMarkerPosition().ToString(StringLookup.GetString(-1377277156), ci)
                    + StringLookup.GetString(-1377231023)
                    + GetDisplayPosition().ToString(StringLookup.GetString(-1377277156), ci)
                    + StringLookup.GetString(-1377231027)
                    + GetBinWidth().ToString(StringLookup.GetString(-1377277156), ci)
                    + StringLookup.GetString(-1377230981)
                    + (searchSpan * 1000.0).ToString(StringLookup.GetString(-1377256130), ci)
                    + StringLookup.GetString(-1377230957);

                // The reference level appears only when it is positive.
                if (referenceLevel > 0)
                    result = result + StringLookup.GetString(-1377230951)
                        + referenceLevel.ToString(StringLookup.GetString(-1377256130), ci)
                        + StringLookup.GetString(-1377230957);

                result = result + StringLookup.GetString(-1377230965)
                    + cableLoss.ToString(StringLookup.GetString(-1377256130), ci)
                    + StringLookup.GetString(-1377274545);

                result = result + StringLookup.GetString(-1377230940)
                    + attenuation.ToString(StringLookup.GetString(-1377277156), ci)
                    + StringLookup.GetString(-1377231093);

                // The scale-type text is appended last in both layouts.
                if (isLogScale)
                {
                    result += StringLookup.GetString(-1377230882);
                }
                else
                {
                    result += StringLookup.GetString(-1377230859);
                }
            }
        }
        else if (IsRfGenerator(false))
        {
            // The generator layout reports the stored level, duration and code fields instead of
            // the marker and bin values.
            result = StringLookup.GetString(-1377230872)
                + maximumLevel.ToString(StringLookup.GetString(-1377277156), ci)
                + StringLookup.GetString(-1377231841)
                + minimumLevel.ToString(StringLookup.GetString(-1377277156), ci)
                + StringLookup.GetString(-1377231069)
                + averageLevel.ToString(StringLookup.GetString(-1377277156), ci)
                + StringLookup.GetString(-1377231862)
                + GetSweepDuration().ToString(StringLookup.GetString(-1377277156), ci)
                + StringLookup.GetString(-1377231816)
                + modeCode.ToString(StringLookup.GetString(-1377274487))
                + StringLookup.GetString(-1377231792) + hasReading.ToString()
                + StringLookup.GetString(-1377231754)
                + pointLimit.ToString(StringLookup.GetString(-1377231773))
                + StringLookup.GetString(-1377231768)
                + lastIndex.ToString(StringLookup.GetString(-1377257142))
                + StringLookup.GetString(-1377246119);

            result = result + StringLookup.GetString(-1377230940)
                + attenuation.ToString(StringLookup.GetString(-1377277156), ci)
                + StringLookup.GetString(-1377231093);

            if (isLogScale)
            {
                result += StringLookup.GetString(-1377230882);
            }
            else
            {
                result += StringLookup.GetString(-1377230859);
            }
        }
        return result;
    }

    public string GetProductName()
    {
        return this.fullStatus;
    }

    public string GetFirmwareVersion()
    {
        return this.firmwareVersion;
    }

    public string GetHardwareRevision()
    {
        return this.hardwareRevision;
    }

    public AppMode GetMeasureMode()
    {
        return measureMode;
    }

    public double GetReferenceOffset()
    {
        return this.referenceOffset;
    }

    public void SetReferenceOffset(double value)
    {
        this.referenceOffset = value;
    }

    public double GetSweepPosition()
    {
        return this.sweepPosition;
    }

    public void SetSweepPosition(double value)
    {
        this.sweepPosition = value;
    }

    public double GetStartFrequency()
    {
        return this.startFrequency;
    }

    public void SetStartFrequency(double value)
    {
        this.startFrequency = value;
    }

    /// <summary>
    /// Adds the offset from GetOffsetValue to the start frequency, clamps at zero and caches the
    /// result in effectiveStart. This overwrites any value set through SetEffectiveStart. For
    /// example, start 1.0 with offset −2.5 gives 0.
    /// </summary>
    public double GetEffectiveStart()
    {
        this.effectiveStart = this.startFrequency + GetOffsetValue();
        if (this.effectiveStart < 0.0)
        {
            this.effectiveStart = 0.0;
        }

        return this.effectiveStart;
    }

    public void SetEffectiveStart(double value)
    {
        this.effectiveStart = value;
    }

    public double GetStopFrequency()
    {
        return this.stopFrequency;
    }

    public void SetStopFrequency(double value)
    {
        this.stopFrequency = value;
    }

    /// <summary>
    /// Unlike the start, the stop is not clamped at zero; the result is also cached, replacing any
    /// value set directly.
    /// </summary>
    public double GetEffectiveStop()
    {
        this.effectiveStop = this.stopFrequency + GetOffsetValue();
        return this.effectiveStop;
    }

    public void SetEffectiveStop(double value)
    {
        this.effectiveStop = value;
    }

    /// <summary>
    /// Returns measuredFrequency, the field SetSpanStart writes.
    /// </summary>
    public double GetSpanStart()
    {
        return this.measuredFrequency;
    }

    public void SetSpanStart(double value)
    {
        this.measuredFrequency = value;
    }

    public double GetCenterFrequency()
    {
        return this.centerFrequency;
    }

    public void SetCenterFrequency(double value)
    {
        this.centerFrequency = value;
    }

    /// <summary>
    /// The raw marker level; the display variants add cable loss and the level offset.
    /// </summary>
    public double GetMarkerFrequency()
    {
        return this.leftBound;
    }

    public void SetMarkerFrequency(double value)
    {
        this.leftBound = value;
    }

    /// <summary>
    /// The displayed value is leftBound + cableLoss + level offset, and SetDisplayMarker subtracts
    /// the same terms, so setting and then reading gives the same value while those terms are
    /// unchanged. For example, −50 raw with loss 2 and offset 3 shows −45.
    /// </summary>
    public double GetDisplayMarker()
    {
        return this.leftBound + this.cableLoss + this.GetPathOffset();
    }

    public void SetDisplayMarker(double value)
    {
        this.leftBound = value - this.cableLoss - this.GetPathOffset();
    }

    public double GetSecondMarker()
    {
        return this.rightBound;
    }

    public void SetSecondMarker(double value)
    {
        this.rightBound = value;
    }

    /// <summary>
    /// Uses the same display arithmetic as the first marker, applied to rightBound.
    /// </summary>
    public double GetDisplaySecondMarker()
    {
        return this.rightBound + this.cableLoss + this.GetPathOffset();
    }

    public void SetDisplaySecondMarker(double value)
    {
        this.rightBound = value - this.cableLoss - this.GetPathOffset();
    }

    /// <summary>
    /// Reads and clears the flag in one call, so each completion is reported to only one caller.
    /// </summary>
    public bool TakeSweepDone()
    {
        bool result = this.sweepDoneFlag;
        this.sweepDoneFlag = false;
        return result;
    }

    /// <summary>
    /// Uses the same read-and-clear pattern as TakeSweepDone.
    /// </summary>
    public bool TakeMarkerFlag()
    {
        bool result = this.markerFlag;
        this.markerFlag = false;
        return result;
    }

    public bool TakeTriggerFlag()
    {
        bool result = this.triggerFlag;
        this.triggerFlag = false;
        return result;
    }

    public bool IsAutoScale()
    {
        return this.autoScale;
    }

    public void SetAutoScale(bool value)
    {
        this.autoScale = value;
    }

    public double GetReferenceLevel()
    {
        return this.referenceLevel;
    }

    public void SetReferenceLevel(double value)
    {
        this.referenceLevel = value;
    }

    public float GetLevelStep()
    {
        return this.levelStep;
    }

    public void SetLevelStep(float value)
    {
        this.levelStep = value;
    }

    public float GetCableLoss()
    {
        return this.cableLoss;
    }

    public void SetCableLoss(float value)
    {
        this.cableLoss = value;
    }

    /// <summary>
    /// The value is the attenuation field, and it is added to frequencies in GetEffectiveStart and
    /// GetEffectiveStop and to marker distance and position.
    /// </summary>
    public double GetOffsetValue()
    {
        return this.attenuation;
    }

    public void SetOffsetValue(double value)
    {
        this.attenuation = value;
    }

    public void SetLogScale(bool value)
    {
        this.isLogScale = value;
    }

    /// <summary>
    /// Unlike GetBaudRate, this reads through port without a null check, so it requires a port
    /// object.
    /// </summary>
    public string GetPortName()
    {
        return this.port.PortName;
    }

    public string GetLabelText()
    {
        return this.labelText;
    }

    public void SetLabelText(string value)
    {
        this.labelText = value;
    }

    public SampleBuffer GetPrimaryTraces()
    {
        return primarySampler;
    }

    public Calibration GetCalibration()
    {
        return calibration;
    }

    public SampleBuffer GetTraces()
    {
        return activeSampler;
    }

    public SweepConfig GetSweepSettings()
    {
        return this.sweepSettings;
    }

    public ushort GetPointIndex()
    {
        return this.pointIndex;
    }

    /// <summary>
    /// Values beyond the sweep's maximum index are clamped to it; with a maximum of 599, a request
    /// for 700 stores 599.
    /// </summary>
    public void SetPointIndex(ushort value)
    {
        if (value > this.sweepSettings.GetMaxIndex())
        {
            this.pointIndex = this.sweepSettings.GetMaxIndex();
            return;
        }

        this.pointIndex = value;
    }

    /// <summary>
    /// Both conditions are required: armed and not paused.
    /// </summary>
    public bool IsArmedAndActive()
    {
        return this.isArmed && !isPaused2;
    }

    public void SetArmed(bool value)
    {
        this.isArmed = value;
    }

    public double GetStartOffset()
    {
        return this.startOffset;
    }

    public void SetStartOffset(double value)
    {
        this.startOffset = value;
    }

    /// <summary>
    /// Returns startOffset plus attenuation, floored at zero; the setter subtracts attenuation, so
    /// the stored startOffset stays raw. For example, startOffset 1 with attenuation −3 reads as 0.
    /// </summary>
    public double GetMarkerDistance()
    {
        if (this.startOffset + this.attenuation < 0.0)
        {
            return 0.0;
        }

        return this.startOffset + this.attenuation;
    }

    public void SetMarkerDistance(double value)
    {
        this.startOffset = value - this.attenuation;
    }

    public double GetStepSize()
    {
        return this.searchSpan;
    }

    public void SetStepSize(double value)
    {
        this.searchSpan = value;
    }

    /// <summary>
    /// searchSpan multiplied by 1000 twice.
    /// </summary>
    public double GetStepSizeHz()
    {
        return this.searchSpan * 1000.0 * 1000.0;
    }

    /// <summary>
    /// Gives the far edge of the bin span, startOffset + searchSpan × binCount, without
    /// attenuation; GetMarkerPosition adds it, and GetAbsoluteMarker uses the same formula.
    /// </summary>
    public double GetRawMarkerPosition()
    {
        return this.startOffset + this.searchSpan * binCount;
    }

    public double GetMarkerPosition()
    {
        return this.GetRawMarkerPosition() + this.attenuation;
    }

    /// <summary>
    /// In Wi-Fi analyzer mode, both 6G models use the fixed width 645; every other case derives the
    /// width from searchSpan × binCount.
    /// </summary>
    public double GetBinWidth()
    {
        if (this.measureMode == AppMode.MODE_WIFI_ANALYZER)
        {
            if (this.detectedModel == DeviceModel.MODEL_6G
                 || this.detectedModel == DeviceModel.MODEL_6G_PLUS)
            {
                return 645;
            }
        }
        return this.searchSpan * binCount;
    }

    /// <summary>
    /// The midpoint of the bin span measured from the raw startOffset.
    /// </summary>
    public double GetBinCenter()
    {
        return this.startOffset + this.GetBinWidth() / 2.0;
    }

    /// <summary>
    /// When the marker distance is clamped to zero, the center is measured from 0 rather than from
    /// a negative raw start; for example, width 20 gives 10. Otherwise the raw center is shifted by
    /// the offset.
    /// </summary>
    public double GetDisplayPosition()
    {
        if (this.GetMarkerDistance() == 0.0)
            return this.GetMarkerDistance() + this.GetBinWidth() / 2;

        return this.GetBinCenter() + this.GetOffsetValue();
    }

    public double GetPeakLevel()
    {
        return this.peakLevel;
    }

    public void SetPeakLevel(double value)
    {
        this.peakLevel = value;
    }

    public double GetMinimumLevel()
    {
        return this.minimumLevel;
    }

    public void SetMinimumLevel(double value)
    {
        this.minimumLevel = value;
    }

    public double GetMaximumLevel()
    {
        return this.maximumLevel;
    }

    /// <summary>
    /// Rounds to three decimals before storing: 12.34567 becomes 12.346.
    /// </summary>
    public void SetMaximumLevel(double value)
    {
        this.maximumLevel = Math.Round(1000.0 * value) / 1000.0;
    }

    public double GetAverageLevel()
    {
        return this.averageLevel;
    }

    public void SetAverageLevel(double value)
    {
        this.averageLevel = value;
    }

    /// <summary>
    /// Floors at zero in the same way as GetMarkerDistance; the setter stores the raw value.
    /// </summary>
    public double GetAdjustedMinimum()
    {
        if (this.minimumLevel + this.attenuation < 0.0)
        {
            return 0.0;
        }

        return this.minimumLevel + this.attenuation;
    }

    public void SetAdjustedMinimum(double value)
    {
        this.minimumLevel = value - this.attenuation;
    }

    /// <summary>
    /// When the adjusted maximum would be negative, ResetScale is called and the fixed value 23.438
    /// is returned instead of the sum.
    /// </summary>
    public double GetAdjustedMaximum()
    {
        if (this.maximumLevel + this.attenuation < 0.0)
        {
            this.ResetScale();
            return 23.438;
        }

        return this.maximumLevel + this.attenuation;
    }

    public void SetAdjustedMaximum(double value)
    {
        this.maximumLevel = value - this.attenuation;
    }

    /// <summary>
    /// Unlike the minimum and maximum, the adjusted average is not clamped.
    /// </summary>
    public double GetAdjustedAverage()
    {
        return this.averageLevel + this.attenuation;
    }

    public void SetAdjustedAverage(double value)
    {
        this.averageLevel = value - this.attenuation;
    }

    public ushort GetPointLimit()
    {
        return this.pointLimit;
    }

    public void SetPointLimit(ushort value)
    {
        this.pointLimit = value;
    }

    public ushort GetLastIndex()
    {
        return this.lastIndex;
    }

    public void SetLastIndex(ushort value)
    {
        this.lastIndex = value;
    }

    public bool HasReading()
    {
        return this.hasReading;
    }

    public void SetHasReading(bool value)
    {
        this.hasReading = value;
    }

    public byte GetModeCode()
    {
        return this.modeCode;
    }

    public void SetModeCode(byte value)
    {
        this.modeCode = value;
    }

    public bool IsAutoRange()
    {
        return this.autoRange;
    }

    public bool IsHoldEnabled()
    {
        return this.holdEnabled;
    }

    public void SetHoldEnabled(bool value)
    {
        this.holdEnabled = value;
    }

    public byte GetTrackingCode()
    {
        return this.trackingCode;
    }

    public void SetTrackingCode(byte value)
    {
        this.trackingCode = value;
    }

    public bool IsCalibrated()
    {
        return this.calibrated;
    }

    public void SetCalibrated(bool value)
    {
        this.calibrated = value;
    }

    public byte GetDetectorCode()
    {
        return this.detectorCode;
    }

    public void SetDetectorCode(byte value)
    {
        this.detectorCode = value;
    }

    public double GetDeltaA()
    {
        return this.deltaA;
    }

    public void SetDeltaA(double value)
    {
        this.deltaA = value;
    }

    public double GetDeltaB()
    {
        return this.deltaB;
    }

    public void SetDeltaB(double value)
    {
        this.deltaB = value;
    }

    public double GetDeltaC()
    {
        return this.deltaC;
    }

    public void SetDeltaC(double value)
    {
        this.deltaC = value;
    }

    public double GetDeltaD()
    {
        return this.deltaD;
    }

    public void SetDeltaD(double value)
    {
        this.deltaD = value;
    }

    /// <summary>
    /// Returns the averageRate field.
    /// </summary>
    public double GetNoiseFloor()
    {
        return this.averageRate;
    }

    public SweepProcessor GetPoller()
    {
        return this.poller;
    }

    public bool IsPaused()
    {
        return this.isPaused2;
    }

    public void SetPaused(bool value)
    {
        this.isPaused2 = value;
    }

    public bool IsOffline()
    {
        return this.isOffline;
    }

    public bool IsRecording()
    {
        return this.isRecording;
    }

    public void SetRecording(bool value)
    {
        this.isRecording = value;
    }

    public int GetSweepCount()
    {
        return this.burstCount;
    }

    public bool IsReady()
    {
        return this.isReady;
    }

    public void SetReady(bool value)
    {
        this.isReady = value;
    }

    /// <summary>
    /// Read-and-clear; RequestRecord and ReadStatusByte call it before sending to discard an old
    /// acknowledgement and then poll it until a new one arrives.
    /// </summary>
    public bool TakeAckReceived()
    {
        bool result = this.hasPendingAck;
        this.hasPendingAck = false;
        return result;
    }

    public void SetAckPending(bool value)
    {
        this.hasPendingAck = value;
    }

    public Analyzer.AnalyzerState GetState()
    {
        return this.state;
    }

    public void SetState(Analyzer.AnalyzerState value)
    {
        this.state = value;
    }

    /// <summary>
    /// Releases managed resources and suppresses the finalizer, so cleanup does not run a second
    /// time from the finalizer.
    /// </summary>
    public void Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// StopReader runs before the disposed check, so every call stops the reader. The port and
    /// fileLock are released only when disposing is true, because the finalizer passes false. Both
    /// are nulled after release, and the disposed flag keeps them from being released twice.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        this.StopReader();
        if (!this.disposed)
        {
            if (disposing)
            {
                if (port != null)
                {
                    if (port.IsOpen)
                    {
                        port.Close();
                    }
                    port.Dispose();
                    port = null;
                }

                if (fileLock != null)
                {
                    fileLock.Dispose();
                    fileLock = null;
                }
            }
            disposed = true;
        }
    }

    /// <summary>
    /// Clears the running flag first so the reader loop can see it and exit, then stops the poller
    /// worker. It waits up to 2 s for the thread and logs and aborts it if the thread has not
    /// ended. Exceptions are swallowed so ClosePort still runs afterwards with the autoScale
    /// setting.
    /// </summary>
    public void StopReader()
    {
        try
        {
            if (readerRunning)
            {
                readerRunning = false;
                poller.StopWorker();
                if (readerThread != null && readerThread.IsAlive)
                {
                    if (!readerThread.Join(2000))
                    {
                        LogMessage(StringLookup.GetString(-1377231737), true);
                        readerThread.Abort();
                    }
                }
            }
        }
        catch { }
        ClosePort(autoScale);
    }

    /// <summary>
    /// Passes false, so only the reader is stopped and no other managed object is touched.
    /// </summary>
    ~Analyzer()
    {
        this.ReleaseResources(false);
    }

    /// <summary>
    /// Compares with the current culture, ignoring case.
    /// </summary>
    public static bool EndsWithIgnoreCase(string sFull, string sEnd)
    {
        return sFull.EndsWith(sEnd, StringComparison.CurrentCultureIgnoreCase);
    }

    private void ResetScale()
    {
        this.attenuation = 0.0;
        this.maximumLevel = 23.438;
    }

    public double GetAbsoluteMarker()
    {
        return this.startOffset + this.searchSpan * binCount;
    }

    /// <summary>
    /// Calls to this method are kept only where NOT_RFETABPRO is defined at the call site, which
    /// the project file does for every file. It clamps frequencies to the device range and levels
    /// to [−120, 35], scales frequencies by 1000 into uint and truncates levels to short. Both levels are formatted with a sign-dependent
    /// format and padded to four characters. A step is added only when points lies in [3, 620].
    /// Nothing is sent while disconnected.
    /// </summary>
    [Conditional("NOT_RFETABPRO")]
    public void SendSweepRange(
        double minFrequency,
        double maxFrequency,
        double topLevel,
        double bottomLevel,
        double points,
        int sleep
    )
    {
        if (isConnected)
        {
            if (minFrequency < GetStartFrequency())
            {
                minFrequency = GetStartFrequency();
            }
            if (maxFrequency > this.stopFrequency)
            {
                maxFrequency = this.stopFrequency;
            }
            if (topLevel > 35.0)
            {
                topLevel = 35.0;
            }
            if (bottomLevel < -120.0)
            {
                bottomLevel = -120.0;
            }

            string indexOutSTR;
            string rbwOutSTR;
            uint intStartOutSTR;
            string serialOut;

            uint startCS = (uint)(minFrequency * 1000);
            uint stopCS = (uint)(maxFrequency * 1000);

            // The cast truncates toward zero, so −45.7 becomes −45.
            short rbwS = (short)topLevel;
            short cbwS = (short)bottomLevel;

            indexOutSTR = string.Empty;
            if (rbwS >= 0)
            {
                indexOutSTR = rbwS.ToString(StringLookup.GetString(-1377231773));
            }
            else
            {
                indexOutSTR = rbwS.ToString(StringLookup.GetString(-1377274487));
            }

            rbwOutSTR = string.Empty;
            if (cbwS >= 0)
            {
                rbwOutSTR = cbwS.ToString(StringLookup.GetString(-1377231773));
            }
            else
            {
                rbwOutSTR = cbwS.ToString(StringLookup.GetString(-1377274487));
            }

            // The prefix is added once, so any text shorter than four characters gets a single
            // prefix.
            if (indexOutSTR.Length < 4)
                indexOutSTR = StringLookup.GetString(-1377289659) + indexOutSTR;
            if (rbwOutSTR.Length < 4)
                rbwOutSTR = StringLookup.GetString(-1377289659) + rbwOutSTR;

            serialOut = StringLookup.GetString(-1377231680) + startCS.ToString(StringLookup.GetString(-1377231628))
                + StringLookup.GetString(-1377274769) + stopCS.ToString(StringLookup.GetString(-1377231628))
                + StringLookup.GetString(-1377274769) + indexOutSTR
                + StringLookup.GetString(-1377274769) + rbwOutSTR;
            // Step = round(span × 1000 / points), clamped to [111, 65535], then the point count is
            // recomputed from that step. For example, span 100 with 200 points gives step 500 and
            // 200 points, which is appended. Span 10 gives step 50, clamped to 111, or about 90
            // points, which is appended. Span 0.1 gives step 111 and 0.9 points, which is only
            // logged.
            if (points >= 3 && points <= 620)
            {
                intStartOutSTR = Convert.ToUInt32(Math.Round((maxFrequency - minFrequency) * 1000 / points));

                if (intStartOutSTR < 111)
                    intStartOutSTR = 111;
                if (intStartOutSTR > 65535)
                    intStartOutSTR = 65535;

                points = Math.Round((maxFrequency - minFrequency) * 1000) / intStartOutSTR;
                if (points >= 3 && points <= 620)
                {
                    serialOut = serialOut + StringLookup.GetString(-1377274769)
                        + intStartOutSTR.ToString(StringLookup.GetString(-1377257142));
                }
                else
                {
                    LogMessage(
                        StringLookup.GetString(-1377231619) + points.ToString() + StringLookup.GetString(-1377231640),
                        false
                    );
                }
            }

            // The sleep after sending gives the device time before the next command.
            this.SendCommand(serialOut);
            Thread.Sleep(sleep);
        }
    }

    /// <summary>
    /// Computes points = ceil((stop − start) / 25) in the ×1000 units, clamps it to [100, 65534],
    /// makes it even and sends points + 1. For example, 2400 to 2500 gives 100000 / 25 = 4000, so
    /// 4001 is sent. Nothing is sent while disconnected.
    /// </summary>
    public void SendSweepSteps(double minFrequency, double maxFrequency, int sleep)
    {
        if (isConnected)
        {
            if (minFrequency < GetStartFrequency())
            {
                minFrequency = GetStartFrequency();
            }
            if (maxFrequency > this.stopFrequency)
            {
                maxFrequency = this.stopFrequency;
            }

            uint points;
            uint startf5Out = (uint)(minFrequency * 1000);
            uint stopf5Out = (uint)(maxFrequency * 1000);
            points = 1023u;
            points = Convert.ToUInt32(Math.Ceiling((stopf5Out - startf5Out) / 25.0));
            if (points > 65534)
            {
                points = 65534;
                LogMessage(StringLookup.GetString(-1377231586) + points.ToString(), false);
            }
            else if (points < 100)
            {
                points = 100;
                LogMessage(StringLookup.GetString(-1377231565) + points.ToString(), false);
            }
            // An odd count is raised by one, so the value sent is always odd; 101 becomes 102 and
            // 103 is sent.
            if (points % 2 == 1)
                points++;
            string serialOut = StringLookup.GetString(-1377231532)
                + startf5Out.ToString(StringLookup.GetString(-1377231628))
                + StringLookup.GetString(-1377274769)
                + stopf5Out.ToString(StringLookup.GetString(-1377231628))
                + StringLookup.GetString(-1377274769)
                + (points + 1).ToString(StringLookup.GetString(-1377257142));

            this.SendCommand(serialOut);
            Thread.Sleep(sleep);
        }
    }

    /// <summary>
    /// Accepts a frame only when the buffer is longer than sweepDataLength and byte 1 matches
    /// writeType. A channelID of 0 takes the length from byte 2. At least channelID + 4 bytes are
    /// then needed, and channelID + 2 bytes go to the outbox. For example, length 10 needs 14 bytes
    /// and extracts 12. Returning false leaves the buffer as it was so more bytes can arrive.
    /// </summary>
    private bool TryParseFrame(FrameBuffer frameBuffer, ReadOnlySpan<byte> newBytes, int sweepDataLength, char writeType, ushort channelID)
    {
        bool result = false;
        if (frameBuffer.GetLength() > sweepDataLength && newBytes[1] == writeType)
        {
            if (channelID == 0)
                channelID = newBytes[2];
            if (frameBuffer.GetLength() >= channelID + 4)
            {
                result = true;
                this.outbox.Enqueue(frameBuffer.Extract(channelID + 2, false));
                if (frameBuffer.HasMarkerAt(0))
                {
                    frameBuffer.ConsumeData(2);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// All four lists are filled by the same scan, so they are cleared together to keep the indexes
    /// consistent.
    /// </summary>
    public void ClearRecords()
    {
        this.records.Clear();
        this.fragments.Clear();
        this.allRecords.Clear();
        this.harmonicRecords.Clear();
    }

    public int GetRecordCount()
    {
        return this.records.Count;
    }

    public string GetRecordText(ushort index)
    {
        return GetRecord(index).ToString();
    }

    /// <summary>
    /// An index past the end is clamped to the last record; with 3 records, index 7 returns record
    /// 2. An empty list gives null.
    /// </summary>
    public Record GetRecord(ushort index)
    {
        if (this.records.Count == 0)
        {
            return null;
        }
        if (index > this.records.Count - 1)
        {
            index = (ushort)(records.Count - 1);
        }
        return this.records[index];
    }

    /// <summary>
    /// Uses the same clamping as GetRecord, applied to the combined list that also holds noise
    /// records.
    /// </summary>
    public Record GetAllRecord(ushort index)
    {
        if (index > this.allRecords.Count - 1)
        {
            index = (ushort)(this.allRecords.Count - 1);
        }

        return this.allRecords[index];
    }

    /// <summary>
    /// The key is 1-based and is decremented first. A key of 0 wraps to 65535, fails the range
    /// check and is logged. Any exception is logged and gives false.
    /// </summary>
    private bool RemoveRecord(ushort key)
    {
        bool result = true;

        key--;
        try
        {
            result = key < this.records.Count;
            if (result)
            {
                this.records.Remove(GetRecord(key));
            }
            else
            {
                LogMessage(StringLookup.GetString(-1377231528) + key.ToString(), true);
            }
        }
        catch (Exception a)
        {
            result = false;
            LogMessage(StringLookup.GetString(-1377231462) + a.ToString(), true);
        }
        return result;
    }

    public ushort GetRecordId(ushort index)
    {
        // Returns the record's count field, so any index past the end reads the last record's
        // count.
        return GetRecord(index).GetCount();
    }

    /// <summary>
    /// Reads the packet type byte at index in the frame and dispatches on it. A Channel with count
    /// 65535 is logged but not stored, yet recordCounter still increments, so ReadAllRecords' final
    /// check then fails. A Sweep packet is parsed into traces, with cmdSubID as the allRecords
    /// index. A Noise packet goes to both the noise and the combined lists. Exceptions are logged.
    /// </summary>
    private void StoreRecord(ushort targetLocation, byte index, ushort channelLength, ushort cmdSubID)
    {
        try
        {
            uint start = 0u;
            string indstr;
            // The frame bytes are fetched once and passed by reference to the record, fragment and
            // parser.
            byte[] bytes = frames[targetLocation].GetBytes();
            indstr = string.Empty;
            PacketType type = (PacketType)frames[targetLocation].GetBytes()[(int)start + index];
            switch (type)
            {
                case PacketType.Channel:
                    {
                        Record item = new Record(ref bytes, start + index, PacketType.Channel);
                        if (item.GetCount() != 65535)
                        {
                            records.Add(item);
                            allRecords.Add(item);

                            LogMessage(StringLookup.GetString(-1377231441) + indstr + item.ToString(), true);
                            // This time becomes the base timestamp for the traces ParseTraceData
                            // builds from later blocks.
                            this.lastDataTime = DateTime.Now;
                        }
                        else
                        {
                            string invalidText = StringLookup.GetString(-1377231413);
                            byte number = item.GetNumber();
                            LogMessage(invalidText + number.ToString(), true);
                        }
                        this.errorCount = 0u;
                        this.recordCounter++;
                        break;
                    }
                case PacketType.Sweep:
                    {
                        Fragment sweepData = new Fragment(ref bytes, start + index);
                        this.fragments.Add(sweepData);

                        // The length passed is what remains of the block after the type offset.
                        if (ParseTraceData(ref bytes, start + index, channelLength - index, cmdSubID))
                        {
                            LogMessage(StringLookup.GetString(-1377234403) + indstr + sweepData.ToString(), true);
                        }
                        else
                        {
                            LogMessage(StringLookup.GetString(-1377234374) + cmdSubID.ToString(), true);
                        }
                        break;
                    }
                case PacketType.Noise:
                    {
                        Record item = new Record(ref bytes, start + index, PacketType.Noise);
                        this.harmonicRecords.Add(item);
                        this.allRecords.Add(item);

                        string noiseText = StringLookup.GetString(-1377234357);
                        byte number = item.GetNumber();
                        LogMessage(noiseText + number.ToString() + StringLookup.GetString(-1377234287) + item.GetName(), true);
                        break;
                    }
                case PacketType.None:
                    {
                        LogMessage(indstr + StringLookup.GetString(-1377234303), true);
                        break;
                    }
                default:
                    {
                        LogMessage(indstr + StringLookup.GetString(-1377234260), true);
                        break;
                    }
            }
        }
        catch (Exception e)
        {
            LogMessage(StringLookup.GetString(-1377279292) + e.ToString(), false);
        }
    }

    /// <summary>
    /// Splits the buffer into blocks of channelPoints bytes. Byte 0 must be 0, byte 1 × 16 must
    /// equal the block length, and the next headerSz bytes are values. Each complete block becomes
    /// a CalibrationCurve stamped from lastDataTime, which then advances by one interval. Bad
    /// blocks are skipped and counted in errorCount. traceList is not cleared here, so the new
    /// sampler also holds traces from earlier calls.
    /// </summary>
    private bool ParseTraceData(
        ref byte[] dataBytes,
        uint offset,
        int buffLength,
        ushort channel
    )
    {
        int cnt;
        byte[] dtBuff;
        float level;
        ushort channelPoints;
        ushort headerSz;

        // channel is an index into allRecords and is clamped there, and its record gives the
        // per-trace point count and the block length.
        Record zndChItem = GetAllRecord(channel);
        headerSz = zndChItem.GetPointCount();
        channelPoints = zndChItem.GetLength();

        dtBuff = new byte[buffLength];
        //copy the data from the byte array into the dtBuff starting at "offset" and going for "buffLength"
        Array.Copy(dataBytes, offset, dtBuff, 0L, buffLength);

        zndChItem.GetCount();
        float[] values = new float[headerSz];

        // A rate of 0 is replaced by 10, which avoids dividing by zero in the interval below.
        if (zndChItem.GetRate() == 0)
        {
            zndChItem.SetRate(10);
            LogMessage(StringLookup.GetString(-1377234238), true);
        }

        // interval = round(1000 / rate) milliseconds; a rate of 10 gives 100 ms between trace
        // timestamps.
        TimeSpan interval = new TimeSpan(
            0,
            0,
            0,
            0,
            (int)Math.Round(Convert.ToDouble(1.0 / zndChItem.GetRate() * 1000))
        );
        cnt = 0;
        int cntBuffPos = 0;

        #region Process each Point of RAW Data
        while (cnt < dtBuff.Length)
        {
            // The position within the current block decides how each byte is read.
            cntBuffPos = cnt % channelPoints;
            if (cntBuffPos == 0)
            {
                // A nonzero first byte marks a bad block, so the whole block is skipped.
                if (dtBuff[cnt] != 0)
                {
                    LogMessage(StringLookup.GetString(-1377234173) + dtBuff[cnt].ToString(), true);
                    this.errorCount += 1u;
                    cnt += channelPoints;
                }
                else
                {
                    cnt++;
                }
            }
            else if (cntBuffPos == 1)
            {
                // The second byte × 16 must equal the block length; a 640-byte block needs 40. On
                // a mismatch the cursor is already one byte in, so it moves on by channelPoints −
                // 1.
                if (channelPoints != dtBuff[cnt] * 16)
                {
                    LogMessage(StringLookup.GetString(-1377234117) + dtBuff[cnt].ToString(), true);
                    this.errorCount += 1u;
                    cnt += channelPoints - 1;
                }
                else
                {
                    cnt++;
                }
            }
            else if (cntBuffPos >= 2 && cntBuffPos < headerSz + 2)
            {
                // Each byte is a level in negative half steps: 90 becomes −45.0.
                level = dtBuff[cnt] / -2f;
                values[cntBuffPos - 2] = level;
                cnt++;
            }
            else
            {
                // Once past the values, the block is turned into a curve, with its start divided
                // by 1000 and its step divided by 1e6.
                CalibrationCurve value = new CalibrationCurve(zndChItem.GetStartFrequency() / 1000.0, zndChItem.GetStepFrequency() / 1000000.0, ref values, this.lastDataTime);
                this.traceList.Add(value);
                this.lastDataTime = this.lastDataTime.Add(interval);
                // Skips the block's trailing bytes. With channelPoints 640 and headerSz 600 the
                // cursor is at 602 and moves by 640 % 602 = 38 to 640, the next block. This lands
                // exactly while the block is shorter than twice headerSz + 2.
                cnt += channelPoints % (headerSz + 2);
            }
        }
        #endregion

        // Counts every trace in traceList, including traces from earlier calls.
        bool result = this.traceList.Count > 0;

        if (result)
        {
            this.activeSampler.SetCapacity((ushort)this.traceList.Count);
            this.activeSampler.ClearTraces();
            this.traceList.ForEach(this.activeSampler.AddSweep);
        }

        if (this.errorCount > 0u)
        {
            LogMessage(StringLookup.GetString(-1377234082) + zndChItem.GetNumber().ToString()
                + StringLookup.GetString(-1377234056) + zndChItem.GetCount().ToString()
                + StringLookup.GetString(-1377234029) + this.errorCount.ToString(), true);
        }

        return result;
    }

    /// <summary>
    /// A Channel request starts 32 bytes into the frame. blockCount = (target − offset) / 16 − 1:
    /// 4000 for a Channel gives 247, 4096 for a Sweep gives 255, and 32 for None gives 1. The old
    /// ack is cleared, the request is sent and the ack is polled every 100 ms for up to 5 s. The
    /// reply type must be Channel, Sweep or Noise. A Sweep seen during the index scan (index None)
    /// is accepted but not stored.
    /// </summary>
    private bool RequestRecord(ushort indexLocation, ushort targetChannelID, PacketType index, ushort cmdSubID)
    {
        byte indexOfChannel = 0;
        TakeAckReceived();
        bool result = true;
        PacketType received = PacketType.None;

        if (index == PacketType.Channel)
        {
            indexOfChannel = 32;
        }

        uint address = frames[indexLocation].GetAddress() + indexOfChannel;
        byte blockCount = (byte)((targetChannelID - indexOfChannel) / 16 - 1);
        SendCommandFrame(address, blockCount, true);

        DateTime now = DateTime.Now;
        do
        {
            Thread.Sleep(100);

            string response;
            ReadResponse(false, out response);
            result = TakeAckReceived();
        }
        while (!result && !(DateTime.Now - now > new TimeSpan(0, 0, 5)));

        if (result)
        {
            received = (PacketType)frames[indexLocation].GetBytes()[indexOfChannel];
            result = received == PacketType.Channel || received == PacketType.Sweep || received == PacketType.Noise;
        }
        else
        {
            LogMessage(StringLookup.GetString(-1377234040), true);
        }

        if (result)
        {
            if (received != PacketType.Sweep || index != PacketType.None)
            {
                StoreRecord(indexLocation, indexOfChannel, targetChannelID, cmdSubID);
            }
        }
        return result;
    }

    /// <summary>
    /// Frame 256 plus the block counts of all earlier allRecords entries. For example, if records 0
    /// and 1 use 2 and 3 blocks, record 2 starts at frame 261.
    /// </summary>
    private ushort ComputeOffset(ushort channelNr)
    {
        ushort result = 256;

        for (ushort num = 0; num < channelNr; num++)
        {
            result += this.ComputeBlockCount(num);
        }

        return result;
    }

    /// <summary>
    /// Returns the number of 4k buffers this channel took up
    /// </summary>
    private ushort ComputeBlockCount(ushort channelListIndex)
    {
        int num = 0;

        Record zndChItem = this.allRecords[channelListIndex];

        // Rounds the record's end, offset + count × length, up to whole 4096-byte blocks: 96 + 100
        // × 640 = 64096 gives 16.
        return Convert.ToUInt16(
            Math.Ceiling(
                (uint)(num
                    + (zndChItem.GetOffset() + zndChItem.GetCount() * zndChItem.GetLength()))
                / 4096.0
            )
        );
    }

    /// <summary>
    /// Maps a 1-based position in records to its index in allRecords, which differs once noise
    /// records sit in between; a record not found maps to 65535.
    /// </summary>
    private ushort FindRecordIndex(ushort targetLocation)
    {
        Record zndChItem = this.records[targetLocation - 1];
        return (ushort)this.allRecords.IndexOf(zndChItem);
    }

    /// <summary>
    /// Uses the first noise record with a matching number and rounds its end up to 4096-byte
    /// blocks. With no match the result is 0.
    /// </summary>
    private ushort ComputeHarmonicSize(ushort channelId)
    {
        uint startOffset = 0u;
        bool foundId = false;

        for (int i = 0; i < harmonicRecords.Count && !foundId; i++)
        {
            Record zndChItem = harmonicRecords[i];
            foundId = zndChItem.GetNumber() == channelId;
            if (foundId)
            {
                startOffset = zndChItem.GetOffset() + zndChItem.GetCount() * (uint)zndChItem.GetLength();
            }
        }

        return Convert.ToUInt16(Math.Ceiling(startOffset / 4096.0));
    }

    /// <summary>
    /// Gives where the record ends inside its last 4096-byte block, since masking with 4095 is the
    /// same as modulo 4096, plus 96 when it spans more than one block. For example, an end of 64096
    /// gives 2656 + 96 = 2752. An end on an exact block boundary gives 0, or 96.
    /// </summary>
    private ushort ComputeLastBlockSize(ushort indexLocation, uint bufferLength)
    {
        uint inBufferOffset = 0u;

        Record zndChItem = allRecords[indexLocation];
        inBufferOffset += zndChItem.GetOffset() + zndChItem.GetCount() * (uint)zndChItem.GetLength();
        inBufferOffset &= 4095u;

        if (bufferLength > 1u)
        {
            inBufferOffset += 96u;
        }

        return Convert.ToUInt16(inBufferOffset);
    }

    /// <summary>
    /// Discards pending input, requests the frame at address 4096 with a block count of 0 and waits
    /// up to 5 s for the ack. It returns the first byte of frames[1], or −1 on timeout.
    /// </summary>
    public short ReadStatusByte()
    {
        bool result = true;
        short diagCheck = -1;
        Frame buffer = this.frames[1];

        string msg;
        ReadResponse(true, out msg);
        LogMessage(StringLookup.GetString(-1377233967), false);
        SendCommandFrame(4096u, 0, true);

        DateTime now = DateTime.Now;
        do
        {
            Thread.Sleep(100);

            string response;
            ReadResponse(false, out response);
            result = this.TakeAckReceived();
        }
        while (!result && !(DateTime.Now - now > new TimeSpan(0, 0, 5)));
        if (result)
        {
            diagCheck = buffer.GetBytes()[0];
            LogMessage(StringLookup.GetString(-1377233937) + diagCheck.ToString(), false);
        }
        else
        {
            LogMessage(StringLookup.GetString(-1377234889), true);
        }

        return diagCheck;
    }

    /// <summary>
    /// Requests the 32-byte header of each frame from 256 onward; channel data frames come back as
    /// Sweep and are not stored. After a new noise record appears, the loop skips the frames that
    /// record occupies, minus one for the loop's own increment. Success means recordCounter matches
    /// the number of stored channel records.
    /// </summary>
    public bool ReadAllRecords()
    {
        this.recordCounter = 0;
        string msg;
        ReadResponse(true, out msg);
        int harmonicIndex = 0;
        bool flag = true;
        // The scan ends at the first frame whose request fails or has an unknown type, or at the
        // end of frames.
        for (ushort num = 256; num < this.frames.Length & flag; num++)
        {
            flag = RequestRecord(num, 32, PacketType.None, 0);
            if (harmonicIndex < this.harmonicRecords.Count)
            {
                Record zndChItem = this.harmonicRecords[this.harmonicRecords.Count - 1];
                ushort harmonicSize = ComputeHarmonicSize(zndChItem.GetNumber());
                num += (ushort)(harmonicSize - 1);
                harmonicIndex++;
            }
        }
        bool allRead = (this.recordCounter == this.GetRecordCount());
        if (!allRead)
        {
            LogMessage(StringLookup.GetString(-1377234828), true);
        }

        return allRead;
    }

    /// <summary>
    /// An index of 0 saves every channel record from frame 256 on. A positive index is a 1-based
    /// records position. It is mapped into allRecords, and the bound is set to that same index, so
    /// only that one record is saved. Each Channel record's blocks are requested and parsed, and
    /// the traces are written to one file. Other records only advance the frame cursor. The loop
    /// stops at the first failure.
    /// </summary>
    public bool SaveRecords(ushort channelListIndex, string channelStoreLocation)
    {
        bool result = true;
        ushort fileNumber = 1;
        this.traceList.Clear();
        this.savedFiles.Clear();
        this.BeginAcquisition(false);

        PacketType dataType = PacketType.None;
        ushort cnt = 256;
        ushort channelPointsSum = (ushort)this.allRecords.Count;

        if (channelListIndex > 0)
        {
            // The 1-based number is kept for the file name before the index is mapped into
            // allRecords.
            fileNumber = channelListIndex;
            channelPointsSum = channelListIndex = FindRecordIndex(
                channelListIndex
            );
            cnt = ComputeOffset(channelListIndex);
        }

        do
        {
            ushort buffersUsed = ComputeBlockCount(channelListIndex);

            ushort indexLoc;
            Record channelRecord = GetAllRecord(channelListIndex);
            dataType = channelRecord.GetPacketType();
            if (dataType == PacketType.Channel)
            {
                // The first block is requested as a Channel of 4000 bytes, and later blocks as
                // Sweep blocks of 4096. The last block uses its partial size, which also replaces
                // 4000 when the record fits in one block.
                indexLoc = 4000;

                ushort cnt3 = 0;
                while ((cnt < this.frames.Length && cnt3 < buffersUsed) & result)
                {
                    if (cnt3 != 0)
                    {
                        dataType = PacketType.Sweep;
                        indexLoc = 4096;
                    }
                    if (cnt3 == buffersUsed - 1)
                    {
                        indexLoc = ComputeLastBlockSize(channelListIndex, buffersUsed);
                    }

                    result = RequestRecord(cnt, indexLoc, dataType, channelListIndex);
                    cnt3++;
                    cnt++;
                }

                string serialBuffer = string.Empty;

                if (result)
                {
                    // The name is built from lookup text, the running file number, the record name
                    // and the current time.
                    string filename = StringLookup.GetString(-1377234759)
                        + fileNumber.ToString()
                        + StringLookup.GetString(-1377281561)
                        + channelRecord.GetName()
                        + StringLookup.GetString(-1377281561)
                        + DateTime.Now.ToString(StringLookup.GetString(-1377244058))
                        + StringLookup.GetString(-1377243984);
                    serialBuffer = Path.Combine(channelStoreLocation, filename);
                    result = this.ExecuteSweep(serialBuffer, false);
                }

                if (result)
                {
                    LogMessage(StringLookup.GetString(-1377234736) + serialBuffer, false);
                    this.savedFiles.Add(serialBuffer);

                    fileNumber++;
                }
            }
            else
            {
                // Frames of non-channel records are skipped by their block count, so cnt stays on
                // the next record's first frame.
                cnt += buffersUsed;
            }

            channelListIndex++;
            // Traces are cleared only when another record follows, so after the last one its
            // traces stay loaded for UpdateSweepInfo.
            if (channelListIndex < channelPointsSum)
            {
                this.traceList.Clear();
                this.activeSampler.ClearTraces();
            }

        } while (channelListIndex < channelPointsSum & result);
        if (result)
        {
            this.UpdateSweepInfo();
        }

        return result;
    }
}
