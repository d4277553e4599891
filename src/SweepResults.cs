/*
 * What SweepProcessor computes and hands out through ScanState: the marker table, the frame of
 * trace polylines in screen coordinates, the history annotations, and the bundle an export takes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RFEDataUtilities
{
    /// <summary>
    /// The chart library's point list, under the name the sweep code uses.
    /// </summary>
    internal sealed class PointPairList : ZedGraph.PointPairList
    {
    }
}

/// <summary>
/// Ten marker rows by the five trace kinds: per row an enabled and a stored flag, a frequency and
/// readout texts; per row and kind a level and its screen position.
/// </summary>
internal sealed class MarkerTable
{
    private bool[] enabled = new bool[10];

    private bool[] stored = new bool[10];

    private double[] frequencies = new double[10];

    private float?[,] values = new float?[10, 5];

    private PointF[,] positions = new PointF[10, 5];

    private string[] titles = new string[10];

    private string[,] valueTexts = new string[10, 5];

    private string[] deltaTitles = new string[10];

    private string[] deltaTexts = new string[10];

    private string[,] deltaValueTexts = new string[10, 5];

    private double referenceLevel;

    private TraceData.ScaleUnit unit;

    public static string GetMarkerLabel(TraceData.Marker type)
    {
        return type.ToString() + ": ";
    }

    public bool IsEnabled(ushort row)
    {
        return enabled[row];
    }

    public void SetEnabled(ushort row, bool value)
    {
        enabled[row] = value;
    }

    public bool IsStored(ushort row)
    {
        return stored[row];
    }

    public void SetStored(ushort row, bool value)
    {
        stored[row] = value;
    }

    public double GetFrequency(ushort row)
    {
        return frequencies[row];
    }

    public void SetFrequency(ushort row, double frequency)
    {
        frequencies[row] = frequency;
    }

    public double[] GetFrequencies()
    {
        return (double[])frequencies.Clone();
    }

    public void SetMarker(ushort row, TraceData.Marker type, float value, float y, float x)
    {
        values[row, (int)type] = value;
        positions[row, (int)type] = new PointF(x, y);
    }

    public bool HasValue(ushort row, TraceData.Marker type)
    {
        return values[row, (int)type].HasValue;
    }

    public float GetValue(ushort row, TraceData.Marker type)
    {
        return values[row, (int)type] ?? -140f;
    }

    public void SetReferenceLevel(double level, TraceData.ScaleUnit unit)
    {
        referenceLevel = level;
        this.unit = unit;
    }

    public void SetTitle(string text, ushort row)
    {
        titles[row] = text;
    }

    public void SetValueText(string text, ushort row, TraceData.Marker type, bool missing, bool selected, bool highlight)
    {
        valueTexts[row, (int)type] = text;
    }

    public void SetDeltaTitle(string text, ushort row)
    {
        deltaTitles[row] = text;
    }

    public void SetDeltaText(string text, ushort row, bool highlight)
    {
        deltaTexts[row] = text;
    }

    public void SetDeltaValueText(string text, ushort row, TraceData.Marker type)
    {
        deltaValueTexts[row, (int)type] = text;
    }
}

/// <summary>
/// One trace as a polyline in screen coordinates.
/// </summary>
internal sealed class SweepPoint
{
    private float[] x;

    private float[] y;

    public SweepPoint(float[] x, float[] y)
    {
        this.x = x;
        this.y = y;
    }

    public float[] GetX()
    {
        return x;
    }

    public float[] GetY()
    {
        return y;
    }

    /// <summary>
    /// The index of the first point with a finite position, or -1 when there is none.
    /// </summary>
    public int GetFirstValidIndex()
    {
        for (int i = 0; x != null && i < x.Length && i < y.Length; i++)
        {
            if (!float.IsNaN(x[i]) && !float.IsInfinity(x[i]) && !float.IsNaN(y[i]) && !float.IsInfinity(y[i]))
            {
                return i;
            }
        }
        return -1;
    }
}

/// <summary>
/// The five traces of one pass in the fixed kind order, a null slot for each kind not shown, with
/// the plot margins they were drawn for.
/// </summary>
internal sealed class SweepFrame
{
    private SweepPoint[] points = new SweepPoint[5];

    private float leftMargin;

    private float rightMargin;

    private float padding;

    public SweepFrame(float[] x, float[][] y, float leftMargin, float rightMargin, float padding)
    {
        for (int type = 0; type < points.Length; type++)
        {
            if (x != null && y[type] != null)
            {
                points[type] = new SweepPoint(x, y[type]);
            }
        }
        this.leftMargin = leftMargin;
        this.rightMargin = rightMargin;
        this.padding = padding;
    }

    public SweepPoint[] GetPoints()
    {
        return points;
    }
}

/// <summary>
/// History rows: each row holds the points (frequency, level + offset, 0) of the sweeps added to
/// it, with levels kept inside the range. At most maxRows rows are kept.
/// </summary>
internal sealed class AnnotationSet
{
    private List<RFEDataUtilities.PointPairList> rows = new List<RFEDataUtilities.PointPairList>();

    private RFEDataUtilities.PointPairList current;

    private ushort maxRows;

    private double low = double.MinValue;

    private double high = double.MaxValue;

    public AnnotationSet(ushort maxRows)
    {
        this.maxRows = maxRows;
    }

    public void SetRange(float bottom, float top)
    {
        low = Math.Min(bottom, top);
        high = Math.Max(bottom, top);
    }

    public void NextRow()
    {
        Finish();
        current = new RFEDataUtilities.PointPairList();
    }

    public void AddTrace(CalibrationCurve trace, bool newRow, float levelOffset)
    {
        if (newRow || current == null)
        {
            NextRow();
        }
        for (ushort i = 0; i < trace.GetPointCount(); i++)
        {
            current.Add(trace.GetPosition(i), Math.Min(high, Math.Max(low, trace.GetValue(i) + levelOffset)), 0.0);
        }
    }

    /// <summary>
    /// Closes the open row; an empty row, or one past maxRows, is dropped.
    /// </summary>
    public void Finish()
    {
        if (current != null && current.Count > 0 && rows.Count < maxRows)
        {
            rows.Add(current);
        }
        current = null;
    }

    public List<RFEDataUtilities.PointPairList> GetRows()
    {
        return rows;
    }
}

/// <summary>
/// What one export takes out of ScanState; any part may be null.
/// </summary>
internal sealed class ExportBundle
{
    private SweepFrame frame;

    private MarkerTable markers;

    private RFEDataUtilities.PointPairList[] barLists;

    private Bitmap image;

    private AnnotationSet annotations;

    private RFEDataUtilities.PointPairList mainTrace;

    private RFEDataUtilities.PointPairList auxTrace;

    public ExportBundle(SweepFrame frame, MarkerTable markers, RFEDataUtilities.PointPairList[] barLists, Bitmap image, AnnotationSet annotations, RFEDataUtilities.PointPairList mainTrace, RFEDataUtilities.PointPairList auxTrace)
    {
        this.frame = frame;
        this.markers = markers;
        this.barLists = barLists;
        this.image = image;
        this.annotations = annotations;
        this.mainTrace = mainTrace;
        this.auxTrace = auxTrace;
    }

    public SweepFrame GetFrame()
    {
        return frame;
    }

    public MarkerTable GetMarkers()
    {
        return markers;
    }

    public Bitmap GetImage()
    {
        return image;
    }

    public AnnotationSet GetAnnotations()
    {
        return annotations;
    }

    public RFEDataUtilities.PointPairList GetAuxTrace()
    {
        return auxTrace;
    }
}
