/*
 * One sweep on an evenly spaced frequency axis: a start and a step in MHz and one float level per
 * point, with the time the sweep was taken. Levels are kept as floats because watt values span
 * 1e-15 to 1e-3.
 */
using System;

internal class CalibrationCurve
{
    protected double start;

    protected double step;

    protected float[] values;

    private DateTime timestamp;

    public CalibrationCurve(double start, double step, ushort count)
    {
        this.start = start;
        this.step = step;
        this.values = new float[count];
        this.timestamp = DateTime.Now;
    }

    /// <summary>
    /// Copies the caller's array, so later changes to either do not affect the other.
    /// </summary>
    public CalibrationCurve(double start, double step, ref float[] values, DateTime time)
        : this(start, step, (ushort)values.Length)
    {
        Array.Copy(values, this.values, values.Length);
        this.timestamp = time;
    }

    public ushort GetPointCount()
    {
        return (ushort)values.Length;
    }

    public double GetStart()
    {
        return start;
    }

    public double GetStep()
    {
        return step;
    }

    public void SetStep(double value)
    {
        step = value;
    }

    public double GetEnd()
    {
        return GetPosition((ushort)Math.Max(0, values.Length - 1));
    }

    public DateTime GetTimestamp()
    {
        return timestamp;
    }

    public double GetPosition(ushort index)
    {
        return start + step * index;
    }

    public float GetValue(ushort index)
    {
        return values[index];
    }

    /// <summary>
    /// An out-of-range index is ignored, as in TraceData.
    /// </summary>
    public void SetPoint(ushort index, float value)
    {
        if (index < values.Length)
        {
            values[index] = value;
        }
    }

    /// <summary>
    /// The level plus the table's correction at the point's whole-MHz position, read from the
    /// secondary column when secondary is set. A null table adds nothing.
    /// </summary>
    public double GetCorrectedValue(ushort index, SampleTable table, bool secondary)
    {
        double value = values[index];
        if (table != null)
        {
            int position = (int)Math.Round(GetPosition(index));
            value += secondary ? table.GetSecondaryValue(position) : table.GetValue(position);
        }
        return value;
    }

    /// <summary>
    /// Ties resolve to the earliest index; with no points the result is 0.
    /// </summary>
    public ushort IndexOfMax()
    {
        ushort result = 0;
        for (ushort i = 1; i < values.Length; i++)
        {
            if (values[i] > values[result])
            {
                result = i;
            }
        }
        return result;
    }

    public ushort IndexOfMin()
    {
        ushort result = 0;
        for (ushort i = 1; i < values.Length; i++)
        {
            if (values[i] < values[result])
            {
                result = i;
            }
        }
        return result;
    }

    public double GetFullPeakPosition()
    {
        return values.Length == 0 ? 0.0 : GetPosition(IndexOfMax());
    }

    /// <summary>
    /// Linear interpolation between the two points around the frequency; outside the axis the
    /// nearest end point is returned.
    /// </summary>
    public double InterpolateValue(double frequency)
    {
        double position = (frequency - start) / step;
        if (step == 0.0 || position <= 0.0)
        {
            return values[0];
        }
        if (position >= values.Length - 1)
        {
            return values[values.Length - 1];
        }
        int index = (int)position;
        double fraction = position - index;
        return values[index] + (values[index + 1] - values[index]) * fraction;
    }

    /// <summary>
    /// The 13 and 28 channel sweeps of the Wi-Fi analyzer bands.
    /// </summary>
    public bool HasStandardSampleCount()
    {
        return values.Length == 13 || values.Length == 28;
    }

    public CalibrationCurve Clone()
    {
        return new CalibrationCurve(start, step, ref values, timestamp);
    }
}
