/*
 * Wraps a SourceSwitch and a TraceSource named by looked-up strings; ShouldTrace answers from the
 * switch's level.
 */
using System.Diagnostics;

internal static class TraceLog
{
    private static readonly SourceSwitch DefaultSwitch = new System.Diagnostics.SourceSwitch(StringLookup.cqu(-1873681691));
    private static readonly TraceSource DefaultSource = new System.Diagnostics.TraceSource(StringLookup.cqu(-1873681776));

    public static bool ShouldTrace(TraceEventType traceEventType)
    {
        return TraceLog.DefaultSwitch.ShouldTrace(traceEventType);
    }

    /// <summary>
    /// Calls vanish unless the calling code is compiled with DEBUG defined, and the body is empty.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Trace(string message)
    {
    }
}
