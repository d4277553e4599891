/*
 * Calibrates a receiver capacitor code (levelHigh) so that the measured carrier lands on a
 * reference frequency. Each routine first sets a sweep window centred on the target and then
 * alternates three steps: wait, read the measured peak, and adjust the code and publish it to the
 * device with PublishState. Two routines (CalibrateChannel, CalibrateFullRange) move the code one
 * unit per iteration and stop when the carrier crosses the target. The other two make at most two
 * proportional jumps from a peak measurement. All four share the levelHigh, coarseCode and
 * measuredFrequency fields and report through the status, error and sample events; ResetDevice and
 * FinishSession restore defaults and close out.
 */
#define NOT_RFETABPRO

using System;
using System.Threading;

internal sealed partial class Analyzer : IDisposable
{
    /// <summary>
    /// Performs a one-unit linear search on levelHigh over codes 0 to 31, comparing
    /// measuredFrequency with a fixed 540000 kHz target after each wait of waitSeconds. It returns
    /// OK when within tolerance or when the offset changes sign, NO_ACCURATE when steps or range
    /// run out, and FAILED when the offset is too far above the target.
    /// </summary>
    public Analyzer.CalibrationResult CalibrateChannel(int span, int waitSeconds)
    {
        this.LogStart();
        string text = "[cus] Target frequency " + span.ToString() + " KHz:";
        this.ReportStatus("[led] " + text);
        this.SendInitialize();
        double targetFrequency = 540000.0;
        // span is halved with integer division, so span 112 gives 56 and a window of (540000 - 56)
        // / 1000 = 539.944 to 540.056; an odd span such as 113 gives the same window.
        double startFrequency = this.RoundToThousandth((targetFrequency - span / 2) / 1000.0);
        double stopFrequency = this.RoundToThousandth((targetFrequency + span / 2) / 1000.0);
        this.LogMessage(text + " Rx Range:" + targetFrequency.ToString() + " KHz", true);
        System.Threading.Thread.Sleep(1000);
        this.SendSweepRange(startFrequency, stopFrequency, -10.0, -120.0, 0.0, 500);
        bool done = false;
        // Allows at most 32 iterations, one more than the number of code steps between 0 and 31,
        // so a full sweep from either end fits.
        int remainingSteps = 32;
        int direction = 0;
        do
        {
            // The wait lets the device finish at least one sweep with the new code before
            // ReadResponse reads it back.
            System.Threading.Thread.Sleep(1000 * waitSeconds);
            string response;
            this.ReadResponse(true, out response);
            this.OnSampleReceived(null);
            // measuredFrequency is scaled by 1e6 and the target by 1e3, so diff is in the unit
            // that the log later divides by 1000 and labels KHz; for example 540.0035 gives
            // 540003500 - 540000000 = 3500, logged as 3.5 KHz. Convert.ToInt32 rounds to nearest
            // and throws OverflowException if the difference exceeds the Int32 range.
            int diff = Convert.ToInt32(this.measuredFrequency * 1000.0 * 1000.0 - targetFrequency * 1000.0);
            // Only a positive diff above 100000 aborts here; a large negative diff falls through
            // to the stepping branches below.
            if (diff > 100000)
            {
                string failMessage = StringLookup.GetString(-1377238253);
                this.LogMessage(failMessage, false);
                this.RaiseError(failMessage);
                return Analyzer.CalibrationResult.FAILED;
            }
            text = "Diff:" + (diff / 1000.0).ToString() + " KHz, Cap:" + this.levelHigh.ToString("X2");
            this.LogMessage(text + ", Flag:" + direction.ToString() + ", Anchor Step:" + remainingSteps.ToString() + ", Transmission Power(dBm):" + this.centerFrequency.ToString(), true);
            this.ReportStatus(text);
            // A tolerance of ±2000 in diff units ends the search successfully without changing the
            // code.
            if (Math.Abs(diff) <= 2000)
            {
                done = true;
                direction = 0;
            }
            else if (diff < 0)
            {
                // direction remembers the previous move. A negative diff after a run of increments
                // means the carrier has crossed the target, so the search stops with the code left
                // at the value just past the crossing.
                if (direction > 0)
                {
                    done = true;
                }
                else
                {
                    direction = -1;
                    // When the code is already 0, setting remainingSteps to 1 lets the decrement
                    // below end the loop with done still false, which yields NO_ACCURATE.
                    if (this.levelHigh == 0)
                    {
                        remainingSteps = 1;
                    }
                    else
                    {
                        this.levelHigh -= 1;
                        this.PublishState();
                    }
                }
            }
            else if (direction < 0)
            {
                done = true;
            }
            else
            {
                direction = 1;
                if (this.levelHigh == 31)
                {
                    remainingSteps = 1;
                }
                else
                {
                    this.levelHigh += 1;
                    this.PublishState();
                }
            }
            // This decrement runs on every iteration, including the limit case above, so the loop
            // always terminates.
            remainingSteps--;
        } while (!done && remainingSteps > 0);
        // LogResult receives the last measured frequency and records the coarse and fine codes
        // alongside the outcome.
        this.LogResult(this.measuredFrequency, done ? Analyzer.CalibrationResult.OK : Analyzer.CalibrationResult.NO_ACCURATE);
        if (!done)
        {
            return Analyzer.CalibrationResult.NO_ACCURATE;
        }
        return Analyzer.CalibrationResult.OK;
    }

    /// <summary>
    /// Tunes with a fixed span of 112 and a fixed target of 540000 kHz. It confirms that the sweep
    /// window took effect, then makes up to two proportional corrections to levelHigh (clamped to 0
    /// to 31), using a fixed divisor of 914 per code from TryMeasure.
    /// </summary>
    public Analyzer.CalibrationResult AutoTuneDefault()
    {
        Analyzer.CalibrationResult result = Analyzer.CalibrationResult.OK;
        int span = 112;
        this.LogMessage("[cus] Low-IF spur fine-tune start", true);
        string text = "[cus] Target frequency " + span.ToString() + " KHz:";
        this.ReportStatus("[led] " + text);
        this.SendInitialize();
        double targetFrequency = 540000.0;
        double startFrequency = this.RoundToThousandth((targetFrequency - span / 2) / 1000.0);
        double stopFrequency = this.RoundToThousandth((targetFrequency + span / 2) / 1000.0);
        this.LogMessage(text + " Rx Range:" + targetFrequency.ToString() + " KHz", true);
        System.Threading.Thread.Sleep(1000);
        // Aborts before any code change if the device never reports a sweep width matching the
        // requested window.
        if (!this.VerifyFrequency(startFrequency, stopFrequency))
        {
            return Analyzer.CalibrationResult.FAILED;
        }
        bool done = false;
        int remainingAttempts = 2;
        double carrierFrequency = 0.0;
        int offset = 0;
        int anchorStep = 1000;
        // The tolerance is 5000 diff units, logged as 5.0.
        double targetDelta = 5000.0;
        this.LogMessage("Target Delta:" + (targetDelta / 1000.0).ToString("0.0"), false);
        do
        {
            this.LogAttempt(remainingAttempts);
            // The fixedStep flag set to true makes TryMeasure return 914 as anchorStep. A failed
            // or out-of-range measurement ends the routine with FAILED, and the result is not
            // logged.
            if (!this.TryMeasure(targetFrequency, span, this.levelHigh, out carrierFrequency, out offset, out anchorStep, false, true))
            {
                return Analyzer.CalibrationResult.FAILED;
            }
            bool isPositive = offset > 0;
            if (Math.Abs(offset) <= targetDelta)
            {
                done = true;
                continue;
            }
            // The number of codes to move is the offset divided by the per-code divisor and
            // rounded; for example an offset of 12000 with anchorStep 914 gives 13.13, which
            // rounds to 13 codes.
            byte step = (byte)Math.Round(Math.Abs(offset) / (double)anchorStep);
            if (isPositive)
            {
                // The step is checked against the bounds in int arithmetic before it is applied,
                // so the byte is clamped to 31 or 0 instead of wrapping past them.
                if (this.levelHigh + step > 31)
                {
                    this.levelHigh = 31;
                    this.LogMessage("[cus] low-IF spur step to min", true);
                }
                else
                {
                    this.levelHigh += step;
                }
            }
            else if (this.levelHigh - step < 0)
            {
                this.levelHigh = 0;
                this.LogMessage("[cus] low-IF spur step to max", true);
            }
            else
            {
                this.levelHigh -= step;
            }
            this.PublishState();
            System.Threading.Thread.Sleep(50);
            remainingAttempts--;
        }
        while (!done && remainingAttempts > 0);
        // Reaching tolerance skips the decrement through continue, so remainingAttempts can only
        // be 0 when the second correction was applied and not yet measured; in that case the
        // result is NO_ACCURATE.
        if (!done || remainingAttempts == 0)
        {
            this.LogMessage("[cus] low-IF spur fine-tune fail", true);
            result = Analyzer.CalibrationResult.NO_ACCURATE;
        }
        this.LogResult(carrierFrequency, result);
        return result;
    }

    /// <summary>
    /// Works like CalibrateChannel, but the target comes from GetReferenceFrequency, the code range
    /// is 0 to 127 with up to 127 steps, and CheckCodeLimit can turn the final outcome into FAILED.
    /// </summary>
    public Analyzer.CalibrationResult CalibrateFullRange(int span, int waitSeconds)
    {
        this.LogStart();
        this.LogMessage("[cus] Auto Fine-Tune Start", true);
        string text = "[cus] Target frequency " + span.ToString() + " KHz:";
        this.ReportStatus("[led] " + text);
        this.SendFinalize();
        // The target is 560000 or 525000 kHz depending on the device serial check, so the window
        // centre varies per device.
        double targetFrequency = this.GetReferenceFrequency();
        double startFrequency = this.RoundToThousandth((targetFrequency - span / 2) / 1000.0);
        double stopFrequency = this.RoundToThousandth((targetFrequency + span / 2) / 1000.0);
        this.LogMessage(text + " Rx Range:" + targetFrequency.ToString() + " KHz", true);
        System.Threading.Thread.Sleep(1000);
        this.SendSweepRange(startFrequency, stopFrequency, -10.0, -120.0, 0.0, 500);
        bool done = false;
        int remainingSteps = 127;
        int direction = 0;
        string failMessage;
        do
        {
            System.Threading.Thread.Sleep(1000 * waitSeconds);
            string response;
            this.ReadResponse(true, out response);
            this.OnSampleReceived(null);
            int diff = Convert.ToInt32(this.measuredFrequency * 1000.0 * 1000.0 - targetFrequency * 1000.0);
            if (diff > 100000)
            {
                failMessage = StringLookup.GetString(-1377238253);
                this.LogMessage(failMessage, false);
                this.RaiseError(failMessage);
                return Analyzer.CalibrationResult.FAILED;
            }
            text = "Diff:" + (diff / 1000.0).ToString() + " KHz, Cap:" + this.levelHigh.ToString("X2");
            this.LogMessage(text + ", Flag:" + direction.ToString() + ", Anchor Step:" + remainingSteps.ToString() + ", Transmission Power(dBm):" + this.centerFrequency.ToString(), true);
            if (Math.Abs(diff) <= 2000)
            {
                done = true;
                direction = 0;
            }
            else if (diff < 0)
            {
                if (direction > 0)
                {
                    done = true;
                }
                else
                {
                    direction = -1;
                    if (this.levelHigh == 0)
                    {
                        remainingSteps = 1;
                    }
                    else
                    {
                        this.levelHigh -= 1;
                        this.PublishState();
                    }
                }
            }
            else if (direction < 0)
            {
                done = true;
            }
            else
            {
                direction = 1;
                // The upper stop here is 127, which matches the limit used by the CheckCodeLimit
                // call below.
                if (this.levelHigh == 127)
                {
                    remainingSteps = 1;
                }
                else
                {
                    this.levelHigh += 1;
                    this.PublishState();
                }
            }
            remainingSteps--;
        }
        while (!done && remainingSteps > 0);
        Analyzer.CalibrationResult finalResult = Analyzer.CalibrationResult.OK;
        // A code at either end of the range (0 or 127) is treated as a failure even if the search
        // converged; CheckCodeLimit also raises the error event.
        if (!this.CheckCodeLimit(this.levelHigh, true))
        {
            finalResult = Analyzer.CalibrationResult.FAILED;
        }
        else
        {
            finalResult = (done ? Analyzer.CalibrationResult.OK : Analyzer.CalibrationResult.NO_ACCURATE);
        }
        this.LogResult(this.measuredFrequency, finalResult);
        return finalResult;
    }

    /// <summary>
    /// Makes a proportional correction like AutoTuneDefault, but the target comes from
    /// GetReferenceFrequency, the code range is 0 to 127, the tolerance is derived from searchSpan,
    /// and the per-code divisor depends on span and the sign and size of the offset.
    /// </summary>
    public Analyzer.CalibrationResult CalibrateWithTolerance(int span)
    {
        Analyzer.CalibrationResult result = Analyzer.CalibrationResult.OK;
        this.LogMessage("[cus] Auto Low-IF Spur Fine-Tune Start", true);
        string text = "[cus] Target frequency " + span.ToString() + " KHz:";
        this.ReportStatus("[led] " + text);
        this.SendFinalize();
        double targetFrequency = this.GetReferenceFrequency();
        double startFrequency = this.RoundToThousandth((targetFrequency - span / 2) / 1000.0);
        double stopFrequency = this.RoundToThousandth((targetFrequency + span / 2) / 1000.0);
        this.LogMessage(text + " Rx Range:" + targetFrequency.ToString() + " KHz", true);
        System.Threading.Thread.Sleep(1000);
        if (!this.VerifyFrequency(startFrequency, stopFrequency))
        {
            return Analyzer.CalibrationResult.FAILED;
        }
        bool done = false;
        int anchorStep = 1000;
        int remainingAttempts = 2;
        double carrierFrequency = 0.0;
        int offset = 0;
        // searchSpan is scaled by 1e6 and doubled; for example, searchSpan 0.0025 gives a
        // tolerance of 5000, logged as 5.0.
        double targetDelta = this.searchSpan * 1000.0 * 1000.0 * 2.0;
        this.LogMessage("Target Delta:" + (targetDelta / 1000.0).ToString("0.0"), false);
        do
        {
            this.LogAttempt(remainingAttempts);
            // With both flags false, TryMeasure picks ResolveCodeAlt when span is 300 and
            // ResolveCodeLow for any other span.
            if (!this.TryMeasure(targetFrequency, span, this.levelHigh, out carrierFrequency, out offset, out anchorStep, false, false))
            {
                return Analyzer.CalibrationResult.FAILED;
            }
            bool isPositive = offset > 0;
            if (Math.Abs(offset) <= targetDelta)
            {
                done = true;
                continue;
            }
            byte step = (byte)Math.Round(Math.Abs(offset) / (double)anchorStep);
            if (isPositive)
            {
                if (this.levelHigh + step > 127)
                {
                    this.levelHigh = 127;
                    this.LogMessage("[cus] low-IF spur step to min", true);
                }
                else
                {
                    this.levelHigh += step;
                }
            }
            else if (this.levelHigh - step < 0)
            {
                this.levelHigh = 0;
                this.LogMessage("[cus] low-IF spur step to max", true);
            }
            else
            {
                this.levelHigh -= step;
            }
            this.PublishState();
            System.Threading.Thread.Sleep(50);
            remainingAttempts--;
        }
        while (!done && remainingAttempts > 0);
        // The limit check takes precedence: a final code of 0 or 127 gives FAILED even when the
        // offset reached tolerance.
        if (!this.CheckCodeLimit(this.levelHigh, true))
        {
            result = Analyzer.CalibrationResult.FAILED;
        }
        else if (!done || remainingAttempts == 0)
        {
            this.LogMessage("[cus] low-IF spur fine-tune fail", true);
            result = Analyzer.CalibrationResult.NO_ACCURATE;
        }
        this.LogResult(carrierFrequency, result);
        return result;
    }

    /// <summary>
    /// Turns a countdown value into a 1-based step number: remaining 2 is logged as Step 1 and
    /// remaining 1 as Step 2; the constant matches the initial attempt count in both callers.
    /// </summary>
    private void LogAttempt(int remainingAttempts)
    {
        this.LogMessage("Step : " + (2 - remainingAttempts + 1).ToString(), true);
    }

    /// <summary>
    /// Both codes are written as two-digit hex and the passed value with one decimal place; callers
    /// pass a frequency.
    /// </summary>
    private void LogResult(double power, Analyzer.CalibrationResult result)
    {
        string text = "[cus] Test Result : " + result.ToString() + " (TRx Cap : " + this.coarseCode.ToString("X2") + " Rx Cap : " + this.levelHigh.ToString("X2") + "  Tx dbm : " + power.ToString("0.0") + " )";
        this.LogMessage(text, true);
    }

    private void LogStart()
    {
        this.LogMessage("Auto Process Start ( version " + "4.0.1912.0" + " )", true);
    }

    /// <summary>
    /// Returns the calibration target in kHz: 560000 by default, or 525000 when
    /// IsSerialAtLeast(3.33) is true.
    /// </summary>
    private double GetReferenceFrequency()
    {
        double frequency = 560000.0;
        if (this.IsSerialAtLeast(3.33))
        {
            frequency = 525000.0;
        }
        return frequency;
    }

    /// <summary>
    /// Acquires sweeps, finds the strongest point over the last three, and reports its position,
    /// its offset from targetFrequency and a per-code divisor for that offset. It returns false if
    /// no sweeps arrive, if the values are out of range, or on any exception; the out parameters
    /// keep their defaults or the last computed values in that case.
    /// </summary>
    private bool TryMeasure(double targetFrequency, int span, byte code, out double carrierFrequency, out int offset, out int anchorStep, bool highRange, bool fixedStep)
    {
        bool success = true;
        carrierFrequency = -120.0;
        offset = 300;
        anchorStep = 1000;
        try
        {
            this.BeginAcquisition(true);
            int retries;
            // Polls up to 300 times with 10 ms pauses until the sampler holds at least three
            // sweeps; if the counter reaches 0, the measurement is abandoned.
            for (retries = 300; this.activeSampler.GetSweepCount() < 3 && retries > 0; retries--)
            {
                string response;
                this.ReadResponse(true, out response);
                System.Threading.Thread.Sleep(10);
            }
            if (retries <= 0)
            {
                this.LogMessage("Cannot measure Carrier Offset.", true);
                return false;
            }
            // The range covers the three most recent sweep indices, count-3 to count-1; for
            // example, a count of 5 selects sweeps 2 to 4.
            CalibrationCurve curve = this.activeSampler.GetRange((ushort)(this.activeSampler.GetSweepCount() - 3), (ushort)(this.activeSampler.GetSweepCount() - 1));
            ushort peakIndex = curve.IndexOfMax();
            carrierFrequency = curve.GetPosition(peakIndex);
            // Uses the same scaling as diff in the stepping routines; a peak at 525.01 against
            // 525000 gives an offset of 10000.
            offset = Convert.ToInt32(carrierFrequency * 1000.0 * 1000.0 - targetFrequency * 1000.0);
            int absOffset = Math.Abs(offset);
            double level = curve.GetValue(peakIndex);
            double minLevel = -60.0;
            // The highRange branch lowers the level floor to -110 for models other than
            // MODEL_WSUB1G_PLUS and picks a divisor by span. Without highRange, the floor stays at
            // -60.
            if (highRange)
            {
                if (this.detectedModel != TraceData.DeviceModel.MODEL_WSUB1G_PLUS)
                {
                    minLevel = -110.0;
                }
                if (span == 600)
                {
                    anchorStep = this.ResolveCodeHigh(offset / 1000.0);
                }
                else
                {
                    anchorStep = this.ResolveCodeMid(offset / 1000.0);
                }
            }
            else if (fixedStep)
            {
                anchorStep = 914;
            }
            else if (span == 300)
            {
                anchorStep = this.ResolveCodeAlt(offset / 1000.0);
            }
            else
            {
                anchorStep = this.ResolveCodeLow(offset / 1000.0);
            }
            this.LogMessage(string.Concat(new object[]
            {
                "Rx value:",
                offset / 1000.0,
                " KHz, Cap:",
                code.ToString("X2"),
                ", Anchor Step:",
                anchorStep,
                ", Rx Fixed Step:",
                this.activeSampler.GetSweepCount(),
                ", S/N:",
                level.ToString("0.0"),
                ", Carrier Offset(KHz):",
                carrierFrequency.ToString("0.0"),
                " )"
            }), true);
            // A peak more than 500000 from the target, or weaker than the floor, is logged, raised
            // as an error and makes the call return false; the status update below is skipped in
            // that case.
            if (absOffset > 500000 || level < minLevel)
            {
                string text = "(Target:" + (targetFrequency / 1000.0).ToString("0.0") + StringLookup.GetString(-1377237080);
                this.LogMessage("Measurement values are out of range." + text, false);
                this.RaiseError(text);
                success = false;
            }
            if (success)
            {
                this.ReportStatus("Diff:" + (offset / 1000.0).ToString() + " KHz, Cap:" + code.ToString("X2"));
            }
        }
        catch (Exception ex)
        {
            this.LogMessage("Measurement values are out of range." + ex.ToString(), false);
            success = false;
        }
        return success;
    }

    /// <summary>
    /// Maps the offset in kHz to a per-code divisor using half-open bands tested from the most
    /// negative upward; for example, -10 falls in the band below 0 and gives 1181.
    /// </summary>
    private int ResolveCodeHigh(double offsetKhz)
    {
        int result = 0;
        if (offsetKhz < -35.0)
        {
            result = 1420;
        }
        else if (offsetKhz < 0.0)
        {
            result = 1181;
        }
        else if (offsetKhz < 35.0)
        {
            result = 743;
        }
        else if (offsetKhz < 45.0)
        {
            result = 716;
        }
        else
        {
            result = 714;
        }
        return result;
    }

    /// <summary>
    /// Same banded lookup as ResolveCodeHigh with six bands; for example, an offset of 20 kHz is
    /// not below 16 but is below 33, so it gives 787.
    /// </summary>
    private int ResolveCodeMid(double offsetKhz)
    {
        int result = 0;
        if (offsetKhz < -43.0)
        {
            result = 1214;
        }
        else if (offsetKhz < -15.0)
        {
            result = 1190;
        }
        else if (offsetKhz < 0.0)
        {
            result = 1009;
        }
        else if (offsetKhz < 16.0)
        {
            result = 785;
        }
        else if (offsetKhz < 33.0)
        {
            result = 787;
        }
        else
        {
            result = 645;
        }
        return result;
    }

    /// <summary>
    /// Tests bands from the top down with strict greater-than checks; for example, exactly 0 kHz is
    /// not above 0 but is above -11, so it gives 454.
    /// </summary>
    private int ResolveCodeLow(double offsetKhz)
    {
        int result = 0;
        if (offsetKhz > 23.0)
        {
            result = 781;
        }
        else if (offsetKhz > 0.0)
        {
            result = 573;
        }
        else if (offsetKhz > -11.0)
        {
            result = 454;
        }
        else
        {
            result = 399;
        }
        return result;
    }

    /// <summary>
    /// Same top-down banding as ResolveCodeLow with different edges; for example, -7 kHz exactly is
    /// not above -7, so it falls to the last band and gives 677.
    /// </summary>
    private int ResolveCodeAlt(double offsetKhz)
    {
        int result = 0;
        if (offsetKhz > 25.0)
        {
            result = 795;
        }
        else if (offsetKhz > 0.0)
        {
            result = 592;
        }
        else if (offsetKhz > -7.0)
        {
            result = 512;
        }
        else
        {
            result = 677;
        }
        return result;
    }

    /// <summary>
    /// Rounds to three decimal places through an int; for example, 539.9444 becomes 539944 and then
    /// 539.944. Math.Round uses banker's rounding at exact midpoints.
    /// </summary>
    public double RoundToThousandth(double value)
    {
        return (int)Math.Round(value * 1000.0) / 1000.0;
    }

    /// <summary>
    /// Rejects a code sitting exactly on either end of its range: 0 or 127 when narrowRange is
    /// true, otherwise 0 or 255. A rejection is logged and raised as an error.
    /// </summary>
    private bool CheckCodeLimit(byte code, bool narrowRange)
    {
        bool result = true;
        byte limit = 255;
        if (narrowRange)
        {
            limit = 127;
        }
        if (code == limit || code == 0)
        {
            result = false;
            string text = "[TRx]Cap value is abnormal." + code.ToString("X2");
            this.LogMessage(text, true);
            this.RaiseError(text);
        }
        return result;
    }

    /// <summary>
    /// Returns measurement settings to their defaults, writing each one only if it differs and
    /// pausing 50 ms after each write. It then loads model-dependent codes, publishes them and
    /// reads one response.
    /// </summary>
    public void ResetDevice()
    {
        // attenuation is only cleared in the field here; no device call follows it.
        if (this.attenuation != 0.0)
        {
            this.attenuation = 0.0;
        }
        if (this.binCount > 111)
        {
            this.SetResolution(112);
            System.Threading.Thread.Sleep(50);
        }
        if (this.holdSetting != TraceData.TraceType.NORMAL)
        {
            this.SendRelease();
            System.Threading.Thread.Sleep(50);
        }
        if (this.dspMode != Analyzer.DspMode.DSP_FAST)
        {
            this.SetDspMode(Analyzer.DspMode.DSP_FAST);
            System.Threading.Thread.Sleep(50);
        }
        if (this.cableLoss != 0f)
        {
            this.SetLevelGain(0.0);
            System.Threading.Thread.Sleep(50);
        }
        if (this.outputMode != TraceData.InputPath.Direct)
        {
            this.SetInputPath(TraceData.InputPath.Direct);
            System.Threading.Thread.Sleep(50);
        }
        // MODEL_WSUB1G_PLUS gets coarse code 175 and a fine code that depends on the firmware;
        // other models get 181 and 0.
        if (this.detectedModel == TraceData.DeviceModel.MODEL_WSUB1G_PLUS)
        {
            this.coarseCode = 175;
            if (this.IsOldFirmware())
            {
                this.levelHigh = 69;
            }
            else
            {
                this.levelHigh = 101;
            }
        }
        else
        {
            this.coarseCode = 181;
            this.levelHigh = 0;
        }
        this.PublishState();
        System.Threading.Thread.Sleep(500);
        // After a 500 ms settle, one ReadResponse call reads whatever the device sent in reply to
        // the published state.
        string response = string.Empty;
        this.ReadResponse(true, out response);
    }

    /// <summary>
    /// When altFormat is set, sends command 50 carrying "LT" and the local time as two-digit year,
    /// month, day, hour, minute and second. It then waits one second and publishes status.
    /// </summary>
    public void FinishSession()
    {
        if (this.altFormat)
        {
            DateTime now = DateTime.Now;
            // now.Year - 2000 formatted as "00" yields two digits only for years 2000 through
            // 2099.
            string text = "LT" + (now.Year - 2000).ToString("00") + now.Month.ToString("00") + now.Day.ToString("00") + now.Hour.ToString("00") + now.Minute.ToString("00") + now.Second.ToString("00");
            this.RaiseCommandEvent(50, text);
        }
        System.Threading.Thread.Sleep(1000);
        this.PublishStatus();
    }

    /// <summary>
    /// Applies the sweep window and polls until the device reports a bin width within 0.005 of stop
    /// minus start. It returns false if that does not happen.
    /// </summary>
    private bool VerifyFrequency(double startFrequency, double stopFrequency)
    {
        this.BeginAcquisition(true);
        System.Threading.Thread.Sleep(100);
        this.SendSweepRange(startFrequency, stopFrequency, -10.0, -120.0, 0.0, 500);
        bool result = false;
        string response = string.Empty;
        double binWidth = 0.0;
        double expectedWidth = stopFrequency - startFrequency;
        // Up to 100 polls with a 100 ms pause after each miss bounds the wait at roughly ten
        // seconds plus receive time; every tenth poll sends an empty status message.
        for (int i = 0; i < 100 && !result; i++)
        {
            if (i % 10 == 0)
            {
                this.ReportStatus(string.Empty);
            }
            this.ReadResponse(true, out response);
            binWidth = this.GetBinWidth();
            // The comparison uses the raw difference of the two window edges; for example, 539.944
            // to 540.056 expects a width of 0.112.
            if (Math.Abs(binWidth - expectedWidth) < 0.005)
            {
                result = true;
            }
            if (!result)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
        if (!result)
        {
            this.LogMessage("Tx Low value error. " + binWidth.ToString("0.0") + " MHz, 과 " + expectedWidth.ToString("0.0"), true);
        }
        return result;
    }

    /// <summary>
    /// Adds the handler without a lock: it builds the combined delegate from a snapshot and swaps
    /// it in with CompareExchange. If another thread changed the field in the meantime, it retries
    /// from the new value.
    /// </summary>
    public void AddStatusChangedHandler(EventHandler handler)
    {
        EventHandler current = this.StatusChanged;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
            // CompareExchange returns the field's value before the swap; the loop ends only when
            // that equals the snapshot, meaning the swap took place.
            current = Interlocked.CompareExchange<EventHandler>(ref this.StatusChanged, value, previous);
        }
        while (current != previous);
    }

    public void RemoveStatusChangedHandler(EventHandler handler)
    {
        EventHandler current = this.StatusChanged;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this.StatusChanged, value, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Invokes handlers synchronously on the calling thread, which for the calibration routines is
    /// the thread running the loop; with no handlers it does nothing.
    /// </summary>
    private void OnStatusChanged(LogEventArgs e)
    {
        if (this.StatusChanged != null)
        {
            this.StatusChanged(this, e);
        }
    }

    private void ReportStatus(string message)
    {
        this.OnStatusChanged(new LogEventArgs(message));
    }

    public void AddErrorHandler(EventHandler handler)
    {
        EventHandler current = this.ErrorRaised;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this.ErrorRaised, value, previous);
        }
        while (current != previous);
    }

    public void RemoveErrorHandler(EventHandler handler)
    {
        EventHandler current = this.ErrorRaised;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this.ErrorRaised, value, previous);
        }
        while (current != previous);
    }

    private void OnErrorRaised(LogEventArgs e)
    {
        if (this.ErrorRaised != null)
        {
            this.ErrorRaised(this, e);
        }
    }

    /// <summary>
    /// Wraps the message in LogEventArgs and raises ErrorRaised; the calibration routines call this
    /// alongside LogMessage so that listeners see failures immediately.
    /// </summary>
    private void RaiseError(string message)
    {
        this.OnErrorRaised(new LogEventArgs(message));
    }

    public void AddSampleHandler(EventHandler handler)
    {
        EventHandler current = this.SampleReceived;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this.SampleReceived, value, previous);
        }
        while (current != previous);
    }

    public void RemoveSampleHandler(EventHandler handler)
    {
        EventHandler current = this.SampleReceived;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this.SampleReceived, value, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// The calibration loops pass null here, so handlers receive null event arguments on each new
    /// sample.
    /// </summary>
    private void OnSampleReceived(EventArgs e)
    {
        if (this.SampleReceived != null)
        {
            this.SampleReceived(this, e);
        }
    }
}
