/*
 * Holds one trace as signed 16-bit samples in hundredths of a dB, with a reference level in the
 * same scale, a label, a timestamp and optional raw bytes. Setters and getters convert between
 * float dB and the stored hundredths. The statistics methods (minimum, maximum, average and total
 * power) scan the sample array in place. Static helpers correct readings above 6000 by input path
 * and convert between dBm, dBµV and watts, and they share no state with an instance.
 */
#define TRACE
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

internal partial class TraceData
{
    public enum TraceType
    {
        NORMAL,
        MAX,
        AVG,
        OVERWRITE,
        MAX_HOLD,
        MAX_HISTORICAL,
        UNKNOWN = 255
    }

    /// <summary>
    /// Its ordinal picks the column in each CorrectionTable row, and Total_Inputs comes after the
    /// last path, so its value equals the number of paths.
    /// </summary>
    public enum InputPath
    {
        Direct,
        Attenuator_30dB,
        LNA_25dB,
        Attenuator_60dB,
        LNA_12dB,
        Total_Inputs
    }

    public enum AppMode
    {
        MODE_SPECTRUM_ANALYZER = 0,
        MODE_TRANSMITTER = 1,
        MODE_WIFI_ANALYZER = 2,
        MODE_TRACKING = 5,
        MODE_SNIFFER = 6,
        MODE_FIELD_METER = 8,
        MODE_POWER_METER = 10,
        MODE_ZERO_SPAN = 11,
        MODE_GEN_CW = 60,
        MODE_GEN_SWEEP_FREQ = 61,
        MODE_GEN_SWEEP_AMP = 62,
        MODE_NONE = 255
    }

    public enum DeviceModel
    {
        MODEL_433 = 0,
        MODEL_868 = 1,
        MODEL_915 = 2,
        MODEL_WSUB1G = 3,
        MODEL_2400 = 4,
        MODEL_WSUB3G = 5,
        MODEL_6G = 6,
        MODEL_WSUB1G_PLUS = 10,
        MODEL_AUDIOPRO = 11,
        MODEL_2400_PLUS = 12,
        MODEL_4G_PLUS = 13,
        MODEL_6G_PLUS = 14,
        MODEL_W5G3G = 16,
        MODEL_W5G4G = 17,
        MODEL_W5G5G = 18,
        MODEL_RFETABPRO = 20,
        MODEL_RFGEN = 60,
        MODEL_RFGEN_EXPANSION = 61,
        MODEL_NONE = 255
    }

    /// <summary>
    /// Rows are ordered by descending threshold so that ApplyCorrection can take the first row at
    /// or below the frequency. Each row holds one offset for each of the first three input paths.
    /// </summary>
    private static readonly (double, short[])[] CorrectionTable = new (double, short[])[22]
    {
        (7500.0, new short[3] { 900, 300, 1500 }),
        (7440.0, new short[3] { 900, 300, 1300 }),
        (7400.0, new short[3] { 850, 253, 1150 }),
        (7350.0, new short[3] { 850, 250, 1050 }),
        (7300.0, new short[3] { 800, 250, 950 }),
        (7250.0, new short[3] { 800, 350, 850 }),
        (7200.0, new short[3] { 800, 400, 750 }),
        (7150.0, new short[3] { 800, 400, 650 }),
        (7075.0, new short[3] { 750, 400, 550 }),
        (7030.0, new short[3] { 700, 450, 500 }),
        (6960.0, new short[3] { 650, 400, 300 }),
        (6910.0, new short[3] { 600, 400, 200 }),
        (6810.0, new short[3] { 550, 400, 150 }),
        (6750.0, new short[3] { 500, 300, 150 }),
        (6705.0, new short[3] { 450, 200, 0 }),
        (6655.0, new short[3] { 400, 150, 0 }),
        (6560.0, new short[3] { 350, 100, 0 }),
        (6495.0, new short[3] { 300, 300, -100 }),
        (6300.0, new short[3] { 250, 150, 0 }),
        (6220.0, new short[3] { 200, 0, -100 }),
        (6055.0, new short[3] { 150, -50, -100 }),
        (6000.0, new short[3] { 100, -50, -100 })
    };

    /// <summary>
    /// Number of points; the sized constructors allocate Samples with exactly this length.
    /// </summary>
    protected ushort PointCount;

    private byte[] rawData;

    /// <summary>
    /// Stored in hundredths of a dB, like each entry of Samples.
    /// </summary>
    protected short ReferenceLevel;

    private string label = string.Empty;

    /// <summary>
    /// short.MinValue (-32768) marks a point with no reading; the sized constructor and ClearPoints
    /// both fill with it.
    /// </summary>
    protected short[] Samples;

    private System.DateTime timestamp;

    public TraceData()
    {
    }

    public TraceData(ushort pointCount)
    {
        timestamp = System.DateTime.Now;
        PointCount = pointCount;
        Samples = new short[PointCount];
        for (int i = 0; i < PointCount; i++)
        {
            Samples[i] = -32768;
        }
    }

    /// <summary>
    /// Copies the caller's array, so later changes to either array do not affect the other.
    /// </summary>
    public TraceData(ref short[] samples, System.DateTime time)
    {
        timestamp = time;
        PointCount = (ushort)samples.Length;
        Samples = new short[PointCount];
        System.Array.Copy(samples, Samples, PointCount);
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    public void SetRawData(byte[] data)
    {
        rawData = data;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string text)
    {
        label = text;
    }

    public float GetReferenceLevel()
    {
        // Example: a stored 1250 reads back as 12.5.
        return ReferenceLevel / 100f;
    }

    public void SetReferenceLevel(float level)
    {
        // Example: -45.67 is stored as -4567.
        ReferenceLevel = (short)System.Math.Round(level * 100f);
    }

    public ushort GetLastIndex()
    {
        return (ushort)(PointCount - 1);
    }

    public ushort GetPointCount()
    {
        return PointCount;
    }

    public System.DateTime GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(System.DateTime time)
    {
        timestamp = time;
    }

    public string GetTimestampText()
    {
        return timestamp.ToString(StringLookup.GetString(-1377274576));
    }

    /// <summary>
    /// Readings at or below 6000 pass through unchanged. Above it, the first row whose threshold is
    /// not above the frequency wins. For example, 7420 with LNA_25dB (column 2) skips the 7500 and
    /// 7440 rows, matches 7400 and adds 1150. A path without a column in the rows (the 60 dB
    /// attenuator and the 12 dB LNA) passes through unchanged.
    /// </summary>
    public static short ApplyCorrection(double frequency, short value, InputPath inputPath)
    {
        if (frequency > 6000.0)
        {
            int column = (int)inputPath;
            (double, short[])[] table = CorrectionTable;
            for (int i = 0; i < table.Length; i++)
            {
                (double, short[]) entry = table[i];
                var (threshold, offsets) = entry;
                if (frequency >= threshold)
                {
                    value += column < offsets.Length ? offsets[column] : (short)0;
                    // The break stops a frequency from also collecting the offsets of every lower
                    // row.
                    break;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// offset is in whole dB and is scaled by 100, so the samples and the reference level move
    /// together in the stored hundredths; offset 3 adds 300 to each. Points still holding
    /// short.MinValue are shifted as well.
    /// </summary>
    public void Shift(short offset)
    {
        for (int i = 0; i < Samples.Length; i++)
        {
            Samples[i] += (short)(offset * 100);
        }
        ReferenceLevel += (short)(offset * 100);
    }

    /// <summary>
    /// Returns false and leaves target untouched when no raw bytes are stored. Otherwise target is
    /// replaced by a new array sized to the point count, and a failed copy is traced and also
    /// reported as false.
    /// </summary>
    public bool TryCopyRawData(ref byte[] target)
    {
        if (rawData == null || rawData.Length == 0)
        {
            return false;
        }
        try
        {
            target = new byte[GetPointCount()];
            rawData.CopyTo(target, 0);
        }
        catch (System.Exception ex)
        {
            // Trace.WriteLine is compiled in because TRACE is defined at the top of the file.
            System.Diagnostics.Trace.WriteLine(ex.ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// A stored label is returned as it is. Only when it is empty and generate is true is a new
    /// label built and kept, one character per sample. Each sample is scaled by -0.02 and rounded
    /// to a byte code, so -3250 gives 65, the character 'A'. A sample whose scaled value falls
    /// outside 0 to 255, such as 100 (which scales to -2), makes Convert.ToByte throw and is
    /// replaced by character 240.
    /// </summary>
    public string BuildLabel(bool generate)
    {
        if (string.IsNullOrEmpty(label) & generate)
        {
            label = string.Empty;
            short[] samples = Samples;
            checked
            {
                foreach (short sample in samples)
                {
                    try
                    {
                        byte code = System.Convert.ToByte(System.Math.Round(sample * -0.02f));
                        label += System.Convert.ToChar(code);
                    }
                    catch
                    {
                        label += System.Convert.ToChar(240);
                    }
                }
            }
        }
        return label;
    }

    /// <summary>
    /// An out-of-range index is ignored rather than throwing, and the value is stored in
    /// hundredths.
    /// </summary>
    public void SetPoint(ushort index, float value)
    {
        if (index < PointCount)
        {
            Samples[index] = (short)System.Math.Round(value * 100f);
        }
    }

    /// <summary>
    /// Stores a value that is already in hundredths, with the same silent bounds check.
    /// </summary>
    public void SetPointRaw(ushort index, short value)
    {
        if (index < PointCount)
        {
            Samples[index] = value;
        }
    }

    /// <summary>
    /// The strict comparison keeps the first index among equal minima. With no points, or when
    /// every sample equals 32767, the result stays 0.
    /// </summary>
    public ushort IndexOfMin()
    {
        ushort result = 0;
        checked
        {
            short minimum = 32767;
            for (ushort i = 0; i < PointCount; i++)
            {
                if (minimum > Samples[i])
                {
                    minimum = Samples[i];
                    result = i;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// With no points the result is 0, and ties resolve to the earliest index.
    /// </summary>
    public ushort IndexOfMax()
    {
        ushort result = 0;
        checked
        {
            short maximum = short.MinValue;
            for (ushort i = 0; i < PointCount; i++)
            {
                if (maximum < Samples[i])
                {
                    maximum = Samples[i];
                    result = i;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Each worker sums its share of samples into a local subtotal, and the subtotals are merged
    /// with Interlocked.Add, so the shared sum is touched once per worker. The total is divided by
    /// the point count and by 100 to give dB; samples -5000 and -3000 give -8000 / 200 = -40. With
    /// no points the float division yields NaN.
    /// </summary>
    public float GetAveragePower()
    {
        long sum = 0L;
        Parallel.For(0, PointCount, () => 0L, (int index, ParallelLoopState _, long subtotal) => subtotal + Samples[index], delegate (long subtotal)
        {
            Interlocked.Add(ref sum, subtotal);
        });
        return sum / (PointCount * 100f);
    }

    public float GetMaxValue()
    {
        return Samples[IndexOfMax()] / 100f;
    }

    public float GetMinValue()
    {
        return Samples[IndexOfMin()] / 100f;
    }

    /// <summary>
    /// Adds the points as linear power instead of averaging dB values, then converts the total back
    /// to dB. Two points at -30 give 0.001 + 0.001, which is about -27.0. The starting value, 140
    /// below the reference level, is returned only when the linear sum is not positive, which
    /// includes a trace with no points.
    /// </summary>
    public double GetPowerDbm()
    {
        double power = -140f + ReferenceLevel / 100f;
        double linearSum = 0.0;
        checked
        {
            for (ushort i = 0; i < PointCount; i++)
            {
                linearSum += DbToLinear(Samples[i] / 100f);
            }
            if (linearSum > 0.0)
            {
                power = LinearToDb(linearSum);
            }
            return power;
        }
    }

    /// <summary>
    /// count is clamped to the array length, so a larger request clears every point instead of
    /// throwing. Cleared points get the same empty-point marker as a new trace.
    /// </summary>
    public void ClearPoints(ushort count)
    {
        checked
        {
            count = (ushort)System.Math.Min(Samples.Length, count);
            Parallel.For(0, count, delegate (int index)
            {
                Samples[index] = short.MinValue;
            });
        }
    }

    /// <summary>
    /// The fixed 107 offset converts between the two log scales, so -107 dBm becomes 0 dBµV.
    /// </summary>
    public static double DbmToDbuv(double value)
    {
        return value + 107.0;
    }

    public static double DbuvToDbm(double value)
    {
        return value - 107.0;
    }

    public static double DbToLinear(double value)
    {
        return System.Math.Pow(10.0, value / 10.0);
    }

    /// <summary>
    /// Divides by 1000 because DbToLinear of a dBm value gives milliwatts, so 30 dBm gives 1 W.
    /// </summary>
    public static double DbmToWatts(double value)
    {
        return DbToLinear(value) / 1000.0;
    }

    public static double LinearToDb(double value)
    {
        return 10.0 * System.Math.Log10(value);
    }

    /// <summary>
    /// Adds 30 to the dB value of a watt figure to give dBm, so 1 W gives 30.
    /// </summary>
    public static double LinearToDbmv(double value)
    {
        return 30.0 + LinearToDb(value);
    }

    /// <summary>
    /// Equal units return the value untouched. From DBM or DBUV, every target other than the other
    /// log unit is treated as watts. Any other source is treated as watts and passes through dBm,
    /// so 1 W to DBUV gives 30 + 107 = 137.
    /// </summary>
    public static double ConvertUnits(ScaleUnit from, double value, ScaleUnit to)
    {
        if (to == from)
        {
            return value;
        }
        if (from == ScaleUnit.DBM)
        {
            if (to == ScaleUnit.DBUV)
            {
                return DbmToDbuv(value);
            }
            return DbmToWatts(value);
        }
        if (from == ScaleUnit.DBUV)
        {
            if (to == ScaleUnit.DBM)
            {
                return DbuvToDbm(value);
            }
            return DbmToWatts(DbuvToDbm(value));
        }
        if (to == ScaleUnit.DBM)
        {
            return LinearToDbmv(value);
        }
        return DbmToDbuv(LinearToDbmv(value));
    }

    /// <summary>
    /// Only WATT gets its own label; every other unit shares one.
    /// </summary>
    public static string GetUnitLabel(ScaleUnit unit)
    {
        if (unit == ScaleUnit.WATT)
        {
            return StringLookup.GetString(-1377274541);
        }
        return StringLookup.GetString(-1377274536);
    }

    /// <summary>
    /// A unit without its own case falls back to the DBM name.
    /// </summary>
    public static string GetUnitName(ScaleUnit unit)
    {
        string name = string.Empty;
        switch (unit)
        {
            case ScaleUnit.DBM:
                name = StringLookup.GetString(-1377274545);
                break;
            case ScaleUnit.DBUV:
                name = StringLookup.GetString(-1377274507);
                break;
            case ScaleUnit.WATT:
                name = StringLookup.GetString(-1377274504);
                break;
            default:
                name = StringLookup.GetString(-1377274545);
                break;
        }
        return name;
    }
}
