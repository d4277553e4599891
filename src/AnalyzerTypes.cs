/*
 * Analyzer's own nested types: the settings it applies to the display state, calibration results,
 * DSP modes and the state of the connection probe.
 */
internal sealed partial class Analyzer
{
    internal sealed class AnalyzerState
    {
        private double startOffset;

        private double markerPosition;

        private double referenceLevel;

        public void SetStartOffset(double value)
        {
            startOffset = value;
        }

        public void SetMarkerPosition(double value)
        {
            markerPosition = value;
        }

        public void SetReferenceLevel(double value)
        {
            referenceLevel = value;
        }
    }

    public enum CalibrationResult
    {
        OK,
        FAILED,
        NO_ACCURATE
    }

    /// <summary>
    /// SetDspMode sends the value as one byte.
    /// </summary>
    public enum DspMode
    {
        DSP_AUTO,
        DSP_FILTER,
        DSP_FAST,
        DSP_NO_IMG
    }

    public enum ConnectionState
    {
        Unknown,
        Connected,
        Disconnected,
        AUTO
    }
}
