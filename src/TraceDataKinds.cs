/*
 * The trace kinds, sweep modes and level units that the sweep code shares with TraceData.
 */
internal partial class TraceData
{
    /// <summary>
    /// Trace kinds; SweepProcessor indexes its per-kind arrays by these values, so they stay 0 to
    /// 4 in this order. None marks a request for no trace kind.
    /// </summary>
    public enum Marker
    {
        REALTIME,
        AVERAGE,
        MAX,
        MIN,
        MAX_HOLD,
        None
    }

    /// <summary>
    /// LIVE works on sweeps as they arrive; REPLAY works on stored sweeps up to a chosen index.
    /// </summary>
    public enum SweepMode
    {
        LIVE,
        REPLAY
    }

    public enum ScaleUnit
    {
        DBM,
        DBUV,
        WATT
    }

    public enum TraceOption
    {
    }
}
