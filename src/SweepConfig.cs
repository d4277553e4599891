/*
 * Sweep settings as the device reports them: start and step in MHz, the highest point index and the
 * measurement mode. The reader hands a copy to the SweepProcessor whenever they change.
 */
internal sealed class SweepConfig
{
    public float fStartMHZ;

    public double fStepMHZ;

    public ushort FreqSpectrumSteps;

    public TraceData.AppMode eMode;

    public ushort GetMaxIndex()
    {
        return FreqSpectrumSteps;
    }

    public void SetMaxIndex(ushort value)
    {
        FreqSpectrumSteps = value;
    }

    public void Clear()
    {
        fStartMHZ = 0f;
        fStepMHZ = 0.0;
        FreqSpectrumSteps = 0;
        eMode = TraceData.AppMode.MODE_NONE;
    }
}
