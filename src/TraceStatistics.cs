/*
 * Wi-Fi channel tables for the channel bar view, and the level accumulator behind the bonded
 * channel bars. A sweep of the channel view has one point per 20 MHz channel: the 2.4 GHz band
 * (channel i + 1), 13 or 28 channels of the 5 GHz band, or the 59 channels of the 6 GHz band.
 * Bonded channels of 40 (TRFE), 80 (SRC) and 160 MHz (ANT) end on the last 20 MHz channel they
 * cover; their level is the power sum of the levels added for the channels they cover.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class TraceStatistics
{
    public enum SignalSource
    {
        TRFE,
        SRC,
        ANT
    }

    internal sealed class WifiChannel
    {
        public readonly int Channel;

        public readonly double Frequency;

        public WifiChannel(int channel, double frequency)
        {
            Channel = channel;
            Frequency = frequency;
        }
    }

    private static readonly int[] Band13 = { 36, 40, 44, 48, 52, 56, 60, 64, 149, 153, 157, 161, 165 };

    private static readonly int[] Band28 = { 36, 40, 44, 48, 52, 56, 60, 64, 100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140, 144, 149, 153, 157, 161, 165, 169, 173, 177 };

    private static readonly int[] Band28Trfe = { 38, 46, 54, 62, 102, 110, 118, 126, 134, 142, 151, 159, 167, 175 };

    private static readonly int[] Band28Src = { 42, 58, 106, 122, 138, 155, 171 };

    private static readonly int[] Band28Ant = { 50, 114, 163 };

    /// <summary>
    /// The number of 20 MHz channels each bonded width covers, in SignalSource order.
    /// </summary>
    private static readonly int[] Widths = { 2, 4, 8 };

    private static List<double> levels = new List<double>();

    public static void Reset()
    {
        levels.Clear();
    }

    public static void AddLevel(double level)
    {
        levels.Add(level);
    }

    /// <summary>
    /// The power sum, in dBm, of the last levels added that the bonded width covers.
    /// </summary>
    public static float GetLevel(SignalSource source)
    {
        double sum = levels.Skip(Math.Max(0, levels.Count - Widths[(int)source])).Sum(level => TraceData.DbToLinear(level));
        return (float)TraceData.LinearToDb(sum);
    }

    public static WifiChannel GetChannel(ushort index)
    {
        return index == 13 ? new WifiChannel(14, 2484.0) : new WifiChannel(index + 1, 2412.0 + 5.0 * index);
    }

    private static WifiChannel At5GHz(int channel)
    {
        return new WifiChannel(channel, 5000.0 + 5.0 * channel);
    }

    public static WifiChannel GetBand13Channel(ushort index)
    {
        return At5GHz(Band13[index]);
    }

    public static WifiChannel GetBand28Channel(ushort index)
    {
        return At5GHz(Band28[index]);
    }

    public static double GetBand28Frequency(ushort index)
    {
        return GetBand28Channel(index).Frequency;
    }

    public static bool IsBand28Active(ushort index)
    {
        return index < Band28.Length;
    }

    /// <summary>
    /// True on the last 20 MHz channel of a bonded channel of the table.
    /// </summary>
    private static bool EndsBonded(ushort index, int[] bonded, int width)
    {
        return bonded.Contains(Band28[index] - 2 * (width - 1));
    }

    public static bool IsBand28Trfe(ushort index)
    {
        return EndsBonded(index, Band28Trfe, 2);
    }

    public static bool IsBand28Src(ushort index)
    {
        return EndsBonded(index, Band28Src, 4);
    }

    public static bool IsBand28Ant(ushort index)
    {
        return EndsBonded(index, Band28Ant, 8);
    }

    public static WifiChannel GetBand28TrfeChannel(ushort index)
    {
        return At5GHz(Band28Trfe[index]);
    }

    public static WifiChannel GetBand28SrcChannel(ushort index)
    {
        return At5GHz(Band28Src[index]);
    }

    public static WifiChannel GetBand28AntChannel(ushort index)
    {
        return At5GHz(Band28Ant[index]);
    }

    public static double GetBand28TrfeFrequency(ushort index)
    {
        return GetBand28TrfeChannel(index).Frequency;
    }

    public static double GetBand28SrcFrequency(ushort index)
    {
        return GetBand28SrcChannel(index).Frequency;
    }

    public static double GetBand28AntFrequency(ushort index)
    {
        return GetBand28AntChannel(index).Frequency;
    }

    /// <summary>
    /// 6 GHz channel 1 + 4 i; the bonded channels of width w are numbered 4 w k + 2 w - 1.
    /// </summary>
    private static WifiChannel At6GHz(int channel)
    {
        return new WifiChannel(channel, 5950.0 + 5.0 * channel);
    }

    public static WifiChannel GetUltraHighChannel(ushort index)
    {
        return At6GHz(1 + 4 * index);
    }

    public static bool IsUltraHighTrfe(ushort index)
    {
        return index % 2 == 1;
    }

    public static bool IsUltraHighSrc(ushort index)
    {
        return index % 4 == 3;
    }

    public static bool IsUltraHighAnt(ushort index)
    {
        return index % 8 == 7;
    }

    public static WifiChannel GetUltraHighTrfeChannel(ushort index)
    {
        return At6GHz(8 * index + 3);
    }

    public static WifiChannel GetUltraHighSrcChannel(ushort index)
    {
        return At6GHz(16 * index + 7);
    }

    public static WifiChannel GetUltraHighAntChannel(ushort index)
    {
        return At6GHz(32 * index + 15);
    }
}
