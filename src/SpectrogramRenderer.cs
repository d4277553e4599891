/*
 * Draws the waterfall: one pixel per trace point across, one row per sweep with the newest on top.
 * A level is coloured from blue (low) to red (high) between two colour limits.
 */
using System;
using System.Drawing;

internal sealed class SpectrogramRenderer
{
    private double startFrequency;

    private double stopFrequency;

    private Bitmap image;

    private double[] binValues;

    private string log = string.Empty;

    public SpectrogramRenderer(double startFrequency, double stopFrequency)
    {
        this.startFrequency = startFrequency;
        this.stopFrequency = stopFrequency;
    }

    public Bitmap GetImage()
    {
        return image;
    }

    public void SetImage(Bitmap value)
    {
        image = value;
    }

    public bool LogIsEmpty()
    {
        return string.IsNullOrEmpty(log);
    }

    public string TakeLog()
    {
        string result = log;
        log = string.Empty;
        return result;
    }

    /// <summary>
    /// Levels are coloured in dB, so watt values are converted to dBm first.
    /// </summary>
    private static double ToColourLevel(double value, TraceData.ScaleUnit unit)
    {
        return unit == TraceData.ScaleUnit.WATT ? TraceData.ConvertUnits(unit, value, TraceData.ScaleUnit.DBM) : value;
    }

    /// <summary>
    /// Sets the two levels to the trace's highest and lowest value.
    /// </summary>
    public static void UpdateBounds(CalibrationCurve trace, ref float floorLevel, ref float span)
    {
        floorLevel = trace.GetValue(trace.IndexOfMax());
        span = trace.GetValue(trace.IndexOfMin());
    }

    /// <summary>
    /// Takes the trace's levels as the next row, clamped to the range the two levels bound. The
    /// trace already holds the level offset, so levelOffset is not added again.
    /// </summary>
    public void ComputeBinValues(CalibrationCurve trace, float floorLevel, float span, float levelOffset, TraceData.ScaleUnit unit)
    {
        double low = Math.Min(floorLevel, span);
        double high = Math.Max(floorLevel, span);
        binValues = new double[trace.GetPointCount()];
        for (ushort i = 0; i < binValues.Length; i++)
        {
            binValues[i] = Math.Min(high, Math.Max(low, ToColourLevel(trace.GetValue(i), unit)));
        }
    }

    /// <summary>
    /// Fixed limits take the threshold and reference levels. Inverted (automatic) limits follow the
    /// lowest and highest level drawn so far; the reset values -1000 and 1000 start them over.
    /// </summary>
    public void UpdateRange(bool inverted, float threshold, float reference, float level, ref float minLimit, ref float maxLimit)
    {
        if (!inverted)
        {
            minLimit = Math.Min(threshold, reference);
            maxLimit = Math.Max(threshold, reference);
            return;
        }
        foreach (double value in binValues)
        {
            minLimit = minLimit <= -1000f ? (float)value : Math.Min(minLimit, (float)value);
            maxLimit = maxLimit >= 1000f ? (float)value : Math.Max(maxLimit, (float)value);
        }
    }

    private static Color Colourise(double value, float minLimit, float maxLimit)
    {
        double heat = maxLimit > minLimit ? (value - minLimit) / (maxLimit - minLimit) : 0.0;
        heat = Math.Min(1.0, Math.Max(0.0, heat));
        return Color.FromArgb(255, (int)(255 * heat), 0, (int)(255 * (1.0 - heat)));
    }

    /// <summary>
    /// Moves the image down one row and draws the bin values on top. With peakHold the image does
    /// not move and each pixel of the top row keeps the hotter of its old and new colour.
    /// </summary>
    public void ColorizeImage(bool peakHold, float minLimit, float maxLimit)
    {
        if (image == null || binValues == null || image.Height == 0)
        {
            log += "no image to colour" + Environment.NewLine;
            return;
        }
        if (!peakHold)
        {
            for (int y = image.Height - 1; y > 0; y--)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    image.SetPixel(x, y, image.GetPixel(x, y - 1));
                }
            }
        }
        for (int x = 0; x < image.Width && x < binValues.Length; x++)
        {
            Color colour = Colourise(binValues[x], minLimit, maxLimit);
            if (peakHold && image.GetPixel(x, 0).R > colour.R)
            {
                colour = image.GetPixel(x, 0);
            }
            image.SetPixel(x, 0, colour);
        }
    }

    /// <summary>
    /// Redraws the whole image from traces, newest first, and reports the level range used.
    /// </summary>
    public void RenderSpectrogram(CalibrationCurve[] traces, bool peakHold, bool inverted, float threshold, float reference, float level, TraceData.ScaleUnit unit, out float floorLevel, out float span)
    {
        floorLevel = threshold;
        span = reference;
        if (inverted)
        {
            floorLevel = float.MinValue;
            span = float.MaxValue;
            foreach (CalibrationCurve trace in traces)
            {
                for (ushort i = 0; trace != null && i < trace.GetPointCount(); i++)
                {
                    floorLevel = Math.Max(floorLevel, (float)ToColourLevel(trace.GetValue(i), unit));
                    span = Math.Min(span, (float)ToColourLevel(trace.GetValue(i), unit));
                }
            }
        }
        float minLimit = Math.Min(floorLevel, span);
        float maxLimit = Math.Max(floorLevel, span);
        for (int row = 0; row < traces.Length && row < image.Height; row++)
        {
            for (ushort x = 0; traces[row] != null && x < image.Width && x < traces[row].GetPointCount(); x++)
            {
                Color colour = Colourise(ToColourLevel(traces[row].GetValue(x), unit), minLimit, maxLimit);
                if (peakHold && row > 0 && image.GetPixel(x, row - 1).R > colour.R)
                {
                    colour = image.GetPixel(x, row - 1);
                }
                image.SetPixel(x, row, colour);
            }
        }
    }

    /// <summary>
    /// The sweeps 0 to count - 1 as a running maximum: sweep i of the result is the maximum of
    /// sweeps 0 to i. Only the newest rows are kept.
    /// </summary>
    public SampleBuffer ComputeRunningMax(ushort count, SampleBuffer buffer, ushort rows)
    {
        SampleBuffer result = new SampleBuffer(rows);
        for (ushort i = 0; i < count && i < buffer.GetCount(); i++)
        {
            result.AddTrace(buffer.ComputeMaxHold(0, i), false);
        }
        return result;
    }

    /// <summary>
    /// A copy of the image with a vertical line at each marker frequency inside the span, a line
    /// under row lastIndex when it lies in the image, and a progress bar along the bottom.
    /// </summary>
    public Bitmap CreateLinedBitmap(CalibrationCurve trace, double[] markerFrequencies, int lastIndex, float progress)
    {
        Bitmap result = (Bitmap)image.Clone();
        using (Graphics graphics = Graphics.FromImage(result))
        {
            double span = stopFrequency - startFrequency;
            if (markerFrequencies != null && span > 0)
            {
                foreach (double frequency in markerFrequencies)
                {
                    if (frequency > startFrequency && frequency < stopFrequency)
                    {
                        float x = (float)((frequency - startFrequency) / span * result.Width);
                        graphics.DrawLine(Pens.White, x, 0, x, result.Height);
                    }
                }
            }
            if (lastIndex > 0 && lastIndex < result.Height)
            {
                graphics.DrawLine(Pens.Yellow, 0, lastIndex, result.Width, lastIndex);
            }
            if (progress > 0f)
            {
                graphics.DrawLine(Pens.Lime, 0, result.Height - 1, result.Width * Math.Min(1f, progress), result.Height - 1);
            }
        }
        return result;
    }
}
