/*
 * The driver's receive side. The reader thread (ReadPort) takes apart what the port delivers: text lines
 * ending in CR LF, sweep frames "$S" + length + levels, which it also copies point by point into
 * the live command queue, and memory frames "$M" + address + size + data. It hands the pieces to
 * the SweepProcessor's input queue: text lines as strings, a CalibrationCurve per finished sweep, a
 * SweepConfig when the settings change, and memory frames as bytes. ReadResponse, on the caller's thread,
 * drains the SweepProcessor's output queue and updates the driver from each item. The formats are
 * written down in stubs/README.md.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Threading;

internal sealed partial class Analyzer
{
    private readonly FrameBuffer received = new FrameBuffer();

    private void ReadPort()
    {
        byte[] chunk = new byte[4096];
        while (readerRunning)
        {
            try
            {
                int count = 0;
                if (!globalStop && port != null && port.IsOpen && port.BytesToRead > 0)
                {
                    count = port.Read(chunk, 0, Math.Min(chunk.Length, port.BytesToRead));
                    received.Append(chunk, count);
                }
                while (TakeItem())
                {
                }
                if (count == 0)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                LogMessage(ex.Message, true);
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// Takes one complete item from the front of the receive buffer; false when none is complete.
    /// </summary>
    private bool TakeItem()
    {
        ReadOnlySpan<byte> bytes = received.GetView();
        if (bytes.Length >= 2 && bytes[0] == '$' && bytes[1] == 'S')
        {
            return TakeSweep();
        }
        if (bytes.Length >= 7 && bytes[0] == '$' && bytes[1] == 'M')
        {
            return TryParseFrame(received, bytes, 6, 'M', (ushort)(5 + (bytes[6] + 1) * 16));
        }
        int end = received.IndexOfMarker();
        if (end < 0)
        {
            return false;
        }
        string line = Encoding.GetEncoding(28591).GetString(received.Extract(end, false));
        received.ConsumeData(2);
        if (line.StartsWith("#CFG:"))
        {
            TakeSettings(line.Substring(5).Split(','));
        }
        outbox.Enqueue(line);
        return true;
    }

    /// <summary>
    /// Copies the levels received so far into the command queue; once the frame is complete it
    /// becomes a CalibrationCurve on the axis of the current settings.
    /// </summary>
    private bool TakeSweep()
    {
        ReadOnlySpan<byte> bytes = received.GetView();
        if (bytes.Length < 3)
        {
            return false;
        }
        int points = bytes[2] - 1;
        lock (commandQueue)
        {
            if (commandQueue.GetPointCount() != points || commandQueue.GetStart() != sweepSettings.fStartMHZ || commandQueue.GetStep() != sweepSettings.fStepMHZ)
            {
                commandQueue.Begin(sweepSettings.fStartMHZ, sweepSettings.fStepMHZ, (ushort)points);
            }
            for (int i = commandQueue.GetFilledCount(); i < points && 3 + i < bytes.Length; i++)
            {
                commandQueue.Add(bytes[3 + i] / -2f);
            }
            if (commandQueue.GetFilledCount() < points || bytes.Length < points + 5)
            {
                return false;
            }
            float[] levels = new float[points];
            for (ushort i = 0; i < points; i++)
            {
                levels[i] = commandQueue.GetValue(i);
            }
            commandQueue.ClearPoints((ushort)points);
            outbox.Enqueue(new CalibrationCurve(sweepSettings.fStartMHZ, sweepSettings.fStepMHZ, ref levels, DateTime.Now));
        }
        received.ConsumeData(points + 5);
        return true;
    }

    /// <summary>
    /// "#CFG:" start MHz, step MHz, points, top level, bottom level, mode, DSP mode, input path,
    /// hold, cable loss.
    /// </summary>
    private void TakeSettings(string[] fields)
    {
        SweepConfig config = new SweepConfig();
        config.fStartMHZ = float.Parse(fields[0], CultureInfo.InvariantCulture);
        config.fStepMHZ = double.Parse(fields[1], CultureInfo.InvariantCulture);
        config.SetMaxIndex((ushort)(ushort.Parse(fields[2], CultureInfo.InvariantCulture) - 1));
        config.eMode = (TraceData.AppMode)byte.Parse(fields[5], CultureInfo.InvariantCulture);
        sweepSettings = config;
        outbox.Enqueue(new SweepConfig { fStartMHZ = config.fStartMHZ, fStepMHZ = config.fStepMHZ, FreqSpectrumSteps = config.FreqSpectrumSteps, eMode = config.eMode });
    }

    /// <summary>
    /// Drains what the SweepProcessor passed on and updates the driver from it. With all false it
    /// stops after the first text line and returns it; with all true it takes everything pending
    /// and returns the last text line. Every text line goes to the Warned and Changed handlers.
    /// </summary>
    public void ReadResponse(bool all, out string line)
    {
        line = string.Empty;
        ConcurrentQueue<object> queue = poller.GetOutputQueue();
        object item;
        while (queue.TryDequeue(out item))
        {
            try
            {
                if (item is CalibrationCurve)
                {
                    lastSweep = (CalibrationCurve)item;
                    activeSampler.AddSweep(lastSweep);
                    UpdateRate(lastSweep.GetPointCount(), lastSweep.GetTimestamp());
                    sweepDoneFlag = true;
                    continue;
                }
                if (item is SweepConfig)
                {
                    lastConfig = (SweepConfig)item;
                    configReceived = true;
                    continue;
                }
                if (item is byte[])
                {
                    TakeMemory((byte[])item);
                    continue;
                }
                string text = item as string;
                if (text == null)
                {
                    continue;
                }
                TakeLine(text);
                ReportWarning(text);
                RaiseChanged(EventArgs.Empty);
                line = text;
                if (!all)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                LogMessage(ex.ToString(), true);
            }
        }
    }

    /// <summary>
    /// "$M", address (4 bytes, little-endian), size byte, then (size + 1) * 16 bytes from that
    /// address.
    /// </summary>
    private void TakeMemory(byte[] frame)
    {
        uint address = BitConverter.ToUInt32(frame, 2);
        Array.Copy(frame, 7, frames[address >> 12].GetBytes(), (int)(address & 0xFFF), frame.Length - 7);
        hasPendingAck = true;
    }

    private void TakeLine(string text)
    {
        int colon = text.IndexOf(':');
        if (!text.StartsWith("#") || colon < 0)
        {
            return;
        }
        string[] fields = text.Substring(colon + 1).Split(',');
        CultureInfo ci = CultureInfo.InvariantCulture;
        switch (text.Substring(1, colon - 1))
        {
        case "ID":
            deviceId = fields[0];
            deviceModel = ParseModel(fields[1]);
            secondaryModel = ParseModel(fields[2]);
            altFormat = fields[3] == "1";
            detectedModel = altFormat ? secondaryModel : deviceModel;
            startFrequency = double.Parse(fields[4], ci);
            stopFrequency = double.Parse(fields[5], ci);
            portInitialized = true;
            break;
        case "CFG":
            startOffset = double.Parse(fields[0], ci);
            searchSpan = double.Parse(fields[1], ci);
            binCount = (ushort)(ushort.Parse(fields[2], ci) - 1);
            leftBound = double.Parse(fields[3], ci);
            rightBound = double.Parse(fields[4], ci);
            measureMode = (TraceData.AppMode)byte.Parse(fields[5], ci);
            dspMode = (DspMode)byte.Parse(fields[6], ci);
            outputMode = (TraceData.InputPath)byte.Parse(fields[7], ci);
            holdSetting = (TraceData.TraceType)byte.Parse(fields[8], ci);
            cableLoss = float.Parse(fields[9], ci);
            ApplyConfig();
            break;
        case "SN":
            serialNumber = fields[0];
            break;
        case "SNE":
            mainSerial = fields[0];
            break;
        case "OPT":
            optionFlags = byte.Parse(fields[0], NumberStyles.HexNumber, ci);
            unlocked = fields[1] == "1";
            break;
        case "CH":
            byte[] bytes = new byte[8];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(fields[0].Substring(2 * i, 2), NumberStyles.HexNumber, ci);
            }
            challenge = bytes;
            break;
        case "MF":
            measuredFrequency = double.Parse(fields[0], ci);
            break;
        }
    }
}
