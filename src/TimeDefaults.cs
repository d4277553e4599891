/*
 * Holds a shared timeout default of TimeSpan.MinValue, the most negative span.
 */
using System;

internal static class TimeDefaults
{
    public static readonly TimeSpan MinimumTimeout = TimeSpan.MinValue;
}
