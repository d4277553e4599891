/*
 * An ordered store of sweeps, index 0 the oldest and Count - 1 the newest, that drops its oldest
 * sweep when full, with a running max hold. It saves to and loads from one plain text file:
 *   line 1 to 4: the header, settings, extra and notes texts
 *   line 5: the number of sweeps
 *   one line per sweep: timestamp ticks;start MHz;step MHz;point count;level;level;...
 * Numbers use the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal static class SweepReader
{
    public enum ReadMode
    {
        SWEEP_MODE_NONE,
        SWEEP_MODE_FREQ
    }
}

internal sealed class SampleBuffer
{
    private List<CalibrationCurve> sweeps = new List<CalibrationCurve>();

    /// <summary>
    /// 0 stands for no limit.
    /// </summary>
    private ushort capacity;

    private CalibrationCurve maxHold;

    private SweepReader.ReadMode readMode = SweepReader.ReadMode.SWEEP_MODE_FREQ;

    public SampleBuffer(ushort capacity)
    {
        this.capacity = capacity;
    }

    public ushort GetCount()
    {
        return (ushort)sweeps.Count;
    }

    public ushort GetSweepCount()
    {
        return GetCount();
    }

    public ushort GetTraceCount()
    {
        return GetCount();
    }

    public ushort GetCapacity()
    {
        return capacity;
    }

    /// <summary>
    /// A smaller capacity drops the oldest sweeps at once.
    /// </summary>
    public void SetCapacity(ushort value)
    {
        capacity = value;
        while (capacity > 0 && sweeps.Count > capacity)
        {
            sweeps.RemoveAt(0);
        }
    }

    /// <summary>
    /// Null past the end.
    /// </summary>
    public CalibrationCurve GetTrace(ushort index)
    {
        return index < sweeps.Count ? sweeps[index] : null;
    }

    public CalibrationCurve GetSweep(ushort index)
    {
        return GetTrace(index);
    }

    public CalibrationCurve GetCurve(ushort index)
    {
        return GetTrace(index);
    }

    /// <summary>
    /// Appends the sweep as the newest, dropping the oldest when full, and folds it into the max
    /// hold when updateMaxHold is set.
    /// </summary>
    public void AddTrace(CalibrationCurve curve, bool updateMaxHold)
    {
        sweeps.Add(curve);
        SetCapacity(capacity);
        if (updateMaxHold)
        {
            UpdateMaxHold(curve, null, false);
        }
    }

    public void AddSweep(CalibrationCurve curve)
    {
        AddTrace(curve, true);
    }

    public void Clear()
    {
        sweeps.Clear();
        maxHold = null;
    }

    public void ClearTraces()
    {
        Clear();
    }

    public void SetSingleSweep(CalibrationCurve curve)
    {
        Clear();
        AddTrace(curve, true);
    }

    public void SetReadMode(SweepReader.ReadMode mode)
    {
        readMode = mode;
    }

    public CalibrationCurve GetMaxHold()
    {
        return maxHold;
    }

    /// <summary>
    /// Folds a complete sweep and the received points of a live one into the running max hold.
    /// reset, or a sweep on another axis, starts the max hold over.
    /// </summary>
    public void UpdateMaxHold(CalibrationCurve curve, CommandQueue partial, bool reset)
    {
        if (reset)
        {
            maxHold = null;
        }
        if (curve != null)
        {
            Fold(curve, curve.GetPointCount());
        }
        if (partial != null)
        {
            Fold(partial, partial.GetFilledCount());
        }
    }

    private void Fold(CalibrationCurve curve, ushort count)
    {
        if (maxHold == null || maxHold.GetPointCount() != curve.GetPointCount() || maxHold.GetStart() != curve.GetStart() || maxHold.GetStep() != curve.GetStep())
        {
            maxHold = new CalibrationCurve(curve.GetStart(), curve.GetStep(), curve.GetPointCount());
            for (ushort i = 0; i < maxHold.GetPointCount(); i++)
            {
                maxHold.SetPoint(i, float.MinValue);
            }
        }
        for (ushort i = 0; i < count; i++)
        {
            maxHold.SetPoint(i, Math.Max(maxHold.GetValue(i), curve.GetValue(i)));
        }
    }

    /// <summary>
    /// The point-by-point maximum of sweeps from to to, both included, on the axis of sweep from;
    /// null when the range holds no sweep.
    /// </summary>
    public CalibrationCurve ComputeMaxHold(ushort from, ushort to)
    {
        CalibrationCurve result = null;
        for (int index = from; index <= to && index < sweeps.Count; index++)
        {
            CalibrationCurve curve = sweeps[index];
            if (result == null)
            {
                result = curve.Clone();
                continue;
            }
            for (ushort i = 0; i < result.GetPointCount() && i < curve.GetPointCount(); i++)
            {
                result.SetPoint(i, Math.Max(result.GetValue(i), curve.GetValue(i)));
            }
        }
        return result;
    }

    public CalibrationCurve GetRange(ushort from, ushort to)
    {
        return ComputeMaxHold(from, to);
    }

    /// <summary>
    /// The highest and the lowest level over all stored sweeps, corrected by the table when one is
    /// given; both are 0 when the buffer is empty.
    /// </summary>
    public void GetFrequencyRange(out double highest, out double lowest, SampleTable table)
    {
        highest = double.MinValue;
        lowest = double.MaxValue;
        foreach (CalibrationCurve curve in sweeps)
        {
            for (ushort i = 0; i < curve.GetPointCount(); i++)
            {
                double value = curve.GetCorrectedValue(i, table, false);
                highest = Math.Max(highest, value);
                lowest = Math.Min(lowest, value);
            }
        }
        if (highest < lowest)
        {
            highest = lowest = 0.0;
        }
    }

    public bool SaveFile(string path, string header, string settings, SampleTable table, string extra, string notes)
    {
        try
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                foreach (string text in new string[] { header, settings, extra, notes })
                {
                    writer.WriteLine((text ?? string.Empty).Replace("\r", " ").Replace("\n", " "));
                }
                writer.WriteLine(sweeps.Count.ToString(CultureInfo.InvariantCulture));
                foreach (CalibrationCurve curve in sweeps)
                {
                    writer.Write(string.Join(";", curve.GetTimestamp().Ticks.ToString(CultureInfo.InvariantCulture), curve.GetStart().ToString("R", CultureInfo.InvariantCulture), curve.GetStep().ToString("R", CultureInfo.InvariantCulture), curve.GetPointCount().ToString(CultureInfo.InvariantCulture)));
                    for (ushort i = 0; i < curve.GetPointCount(); i++)
                    {
                        writer.Write(";" + ((float)curve.GetCorrectedValue(i, table, false)).ToString("R", CultureInfo.InvariantCulture));
                    }
                    writer.WriteLine();
                }
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Replaces the stored sweeps with the file's. A file that does not follow the format returns
    /// false and leaves the buffer as it was.
    /// </summary>
    public bool LoadFile(string path, out string header, out string settings, out string extra, out string notes)
    {
        header = settings = extra = notes = string.Empty;
        try
        {
            string[] lines = File.ReadAllLines(path);
            int count = int.Parse(lines[4], CultureInfo.InvariantCulture);
            List<CalibrationCurve> loaded = new List<CalibrationCurve>();
            for (int line = 5; line < 5 + count; line++)
            {
                string[] fields = lines[line].Split(';');
                float[] values = new float[ushort.Parse(fields[3], CultureInfo.InvariantCulture)];
                if (fields.Length != values.Length + 4)
                {
                    return false;
                }
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = float.Parse(fields[i + 4], CultureInfo.InvariantCulture);
                }
                loaded.Add(new CalibrationCurve(double.Parse(fields[1], CultureInfo.InvariantCulture), double.Parse(fields[2], CultureInfo.InvariantCulture), ref values, new DateTime(long.Parse(fields[0], CultureInfo.InvariantCulture))));
            }
            header = lines[0];
            settings = lines[1];
            extra = lines[2];
            notes = lines[3];
            Clear();
            foreach (CalibrationCurve curve in loaded)
            {
                AddTrace(curve, true);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
