/*
 * Small types of the device driver: the generator's output level model, the calibration held for
 * a session, the settings snapshot, and the enums for cached platform checks, log sources and
 * device information fields.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Converts a generator setting to its output level in dBm: the low or high power range, a power
/// code of 0 to 3 in 3 dB steps, and a roll-off of 1 dB per GHz. Results are cached per setting
/// until Reset.
/// </summary>
internal sealed class PowerConverter
{
    private Dictionary<Tuple<double, bool, byte>, double> cache = new Dictionary<Tuple<double, bool, byte>, double>();

    public double ToLevel(double frequencyMHz, bool high, byte code)
    {
        Tuple<double, bool, byte> key = Tuple.Create(frequencyMHz, high, code);
        double level;
        if (!cache.TryGetValue(key, out level))
        {
            level = (high ? -6.0 : -40.0) + 3.0 * Math.Min(code, (byte)3) - frequencyMHz / 1000.0;
            cache[key] = level;
        }
        return level;
    }

    public void Reset()
    {
        cache.Clear();
    }
}

internal sealed class Calibration
{
}

internal struct RecordingState
{
    public double StartOffset;

    public double MarkerPosition;

    public double LeftBound;

    public double RightBound;

    public ushort BinCount;

    public Analyzer.DspMode Mode;

    public TraceData.TraceType Hold;

    public TraceData.InputPath Output;

    public float CableLoss;

    public double Attenuation;
}

internal enum ScanLevel
{
    All,
    Unknown,
    Enabled,
    Disabled
}

internal enum LogSource
{
    CONNECT,
    DISCONNECT,
    MODULE_EXP,
    MODULE_MAIN,
    NEW_RES,
    START_TRACKING,
    STOP_TRACKING
}

internal enum InfoField
{
    EXPANSION_TEMPERATURE,
    DATE,
    MAIN_SN,
    EXPANSION_FW_CAL,
    GENERATOR_EXPANSION_SN
}
