/*
 * Record holding a label, four unsigned values (minimum, maximum, step, count) and an optional map
 * from tag to value; WriteFields writes them after the base fields.
 */
using System.Collections.Generic;

internal sealed class EntryRecord : CaptionedControl
{
    private string label;

    private uint minimum;

    private uint maximum;

    private uint step;

    private uint count;

    private IDictionary<FieldTag, uint> attributes;

    public EntryRecord()
    {
        lmg(true);
    }

    /// <summary>
    /// Runs the parameterless constructor first, so lmg(true) is called before any field is set.
    /// </summary>
    public EntryRecord(string label, uint minimum, uint maximum, uint step, uint count, IDictionary<FieldTag, uint> attributes)
        : this()
    {
        SetLabel(label);
        SetMinimum(minimum);
        SetMaximum(maximum);
        SetStep(step);
        SetCount(count);
        SetAttributes(attributes);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeName()
    {
        return StringLookup.GetString(-1377214790);
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public uint GetMinimum()
    {
        return minimum;
    }

    public void SetMinimum(uint value)
    {
        minimum = value;
    }

    public uint GetMaximum()
    {
        return maximum;
    }

    public void SetMaximum(uint value)
    {
        maximum = value;
    }

    public uint GetStep()
    {
        return step;
    }

    public void SetStep(uint value)
    {
        step = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint value)
    {
        count = value;
    }

    public IDictionary<FieldTag, uint> GetAttributes()
    {
        return attributes;
    }

    public void SetAttributes(IDictionary<FieldTag, uint> value)
    {
        attributes = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetSizeHint()
    {
        return -1;
    }

    /// <summary>
    /// Base fields are written first, then these fields in a fixed order that any reader has to
    /// follow.
    /// </summary>
    protected override void WriteFields()
    {
        base.WriteFields();
        mox(GetLabel());
        mox(GetMinimum());
        mox(GetMaximum());
        mox(GetStep());
        mox(GetCount());
        if (GetAttributes() != null && GetAttributes().Count > 0)
        {
            // The prefix counts one tag byte and one four-byte value per entry, plus the closing
            // zero byte, so two attributes give 2 × 5 + 1 = 11.
            mox(checked((uint)(GetAttributes().Count * 5 + 1)));
            foreach (KeyValuePair<FieldTag, uint> item in GetAttributes())
            {
                mox((byte)item.Key);
                mox(item.Value);
            }
            mox((byte)0);
        }
        else
        {
            // A null or empty map writes only a zero prefix and no closing byte.
            mox(0u);
        }
    }
}
