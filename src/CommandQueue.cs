/*
 * The live sweep that the reader fills point by point: the axis of the whole sweep and the levels
 * received so far. Callers lock on the instance while they read or change it.
 */
using System;

internal sealed class CommandQueue : CalibrationCurve
{
    private ushort filled;

    public CommandQueue()
        : base(0.0, 0.0, 0)
    {
    }

    /// <summary>
    /// The number of points received so far; GetFilledCount is the same count.
    /// </summary>
    public ushort GetCount()
    {
        return filled;
    }

    public ushort GetFilledCount()
    {
        return filled;
    }

    /// <summary>
    /// Moves the fill position; points past it count as not yet received.
    /// </summary>
    public void SetPosition(ushort position)
    {
        filled = Math.Min(position, GetPointCount());
    }

    /// <summary>
    /// Starts a new sweep of count points on the same axis.
    /// </summary>
    public void ClearPoints(ushort count)
    {
        values = new float[count];
        filled = 0;
    }

    /// <summary>
    /// Starts a new sweep of count points on a new axis.
    /// </summary>
    public void Begin(double start, double step, ushort count)
    {
        this.start = start;
        this.step = step;
        ClearPoints(count);
    }

    /// <summary>
    /// Stores the next point; points beyond the sweep's length are dropped.
    /// </summary>
    public void Add(float value)
    {
        if (filled < GetPointCount())
        {
            values[filled++] = value;
        }
    }

    public CommandQueue GetSnapshot()
    {
        CommandQueue copy = new CommandQueue();
        copy.Begin(start, step, GetPointCount());
        Array.Copy(values, copy.values, values.Length);
        copy.filled = filled;
        return copy;
    }

    /// <summary>
    /// Hands out the points received so far and starts over on the same axis.
    /// </summary>
    public CommandQueue Dequeue()
    {
        CommandQueue copy = GetSnapshot();
        ClearPoints(GetPointCount());
        return copy;
    }

    /// <summary>
    /// Drops one received point; the later points move down by one.
    /// </summary>
    public void RemoveAt(int index)
    {
        if (index < filled)
        {
            Array.Copy(values, index + 1, values, index, filled - index - 1);
            filled--;
        }
    }
}
