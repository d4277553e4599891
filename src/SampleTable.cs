/*
 * Holds two 6101-slot float tables indexed by integer keys and filled from a text file whose first
 * line must match a looked-up header. -1E+10 marks an empty slot throughout. Load resets both
 * tables, parses lines of an index, a value and an optional second value, then fills gaps in the
 * primary table and sets only the empty end slots of the secondary one to -10. The getters return
 * 0 or -10 for slots they treat as empty or out of range.
 */
using System;
using System.Globalization;
using System.IO;

internal sealed class SampleTable
{
  private bool hasSecondary;
  private bool loaded;
  public float[] Values;
  public float[] SecondaryValues;
  private string sourceName = string.Empty;
  public SampleTable()
  {
    this.Values = new float[6101];
    this.SecondaryValues = new float[6101];
    this.hasSecondary = false;
    this.Reset();
  }

  public bool HasSecondaryValues()
  {
    return this.hasSecondary;
  }

  public bool IsLoaded()
  {
    return this.loaded;
  }

  public string GetSourceName()
  {
    return this.sourceName;
  }

  internal float GetValue(int index)
  {
    if (index < 6101 && this.Values != null && this.Values.Length > index && this.Values[index] != -10000000000.0)
      return this.Values[index];
    return 0.0F;
  }

  public float GetSecondaryValue(int index)
  {
    if (index < 6101 && this.SecondaryValues != null && (this.SecondaryValues.Length > index && this.Values[index] != -10000000000.0))
      return this.SecondaryValues[index];
    return -10f;
  }

  private string GetHeader()
  {
    return StringLookup.cqu(-1873794733);
  }

  private void Reset()
  {
    this.sourceName = string.Empty;
    this.hasSecondary = false;
    this.loaded = false;
    for (int index = 0; index < this.Values.Length; ++index)
    {
      this.Values[index] = -1E+10f;
      this.SecondaryValues[index] = -1E+10f;
    }
  }

  /// <summary>
  /// Leading empty slots become 0, gaps between two known values are filled along a straight line,
  /// and slots after the last known value copy it. Example: [empty, 2, empty, empty, 8] gives slope
  /// (8-2)/3 = 2 and becomes [0, 2, 4, 6, 8].
  /// </summary>
  private void Interpolate(ref float[] array)
  {
    int nextIndex = -1;
    int lastIndex = -1;
    float lastValue = -1E+10f;
    float nextValue = -1E+10f;
    for (int index = 0; index < array.Length; ++index)
    {
      float value = array[index];
      if ((double) lastValue == -10000000000.0)
      {
        if ((double) value != -10000000000.0)
        {
          lastValue = value;
          lastIndex = index;
        }
        else
          array[index] = 0.0f;
      }
      else if ((double) nextValue == -10000000000.0)
      {
        if ((double) value != -10000000000.0)
        {
          nextValue = value;
          nextIndex = index;
          if (nextIndex - lastIndex > 1)
          {
            // The copies of lastValue written while the scan crossed the gap are overwritten here
            // once the next known value appears.
            float slope = (float) (((double) nextValue - (double) lastValue) / (nextIndex - (double) lastIndex));
            int index1 = 1;
            for (int index2 = lastIndex + 1; index2 < nextIndex; ++index2)
            {
              array[index2] = (float) ((double) lastValue + index1 * (double) slope);
              ++index1;
            }
          }
          lastValue = nextValue;
          lastIndex = nextIndex;
          nextValue = -1E+10f;
          nextIndex = 0;
        }
        else
          array[index] = lastValue;
      }
    }
  }

  private void InterpolateValues()
  {
    this.Interpolate(ref this.Values);
  }

  private void FixSecondaryBounds()
  {
    // The secondary table is not interpolated; only its first and last slots get -10 when empty,
    // and inner gaps keep the marker.
    if (this.SecondaryValues[0] == -10000000000.0)
      this.SecondaryValues[0] = -10f;
    if (this.SecondaryValues[6100] != -10000000000.0)
      return;
    this.SecondaryValues[6100] = -10f;
  }

  /// <summary>
  /// Replaces each empty slot with the nearest known value before it, or with 0 when none precedes
  /// it.
  /// </summary>
  private void FillForward()
  {
    float last = 0.0f;
    for (int index = 0; index < this.Values.Length; ++index)
    {
      float value = this.Values[index];
      if ((double) value == -10000000000.0)
        this.Values[index] = last;
      else
        last = value;
    }
  }

  public bool Load(string a_strFileName)
  {
    bool flag = true;
    using (StreamReader streamReader = new StreamReader(a_strFileName))
    {
      // A missing or different header returns false before Reset, so whatever the tables held
      // before stays as it was.
      if (streamReader.ReadLine()?.TrimStart(' ') != this.GetHeader())
        return false;
      this.Reset();
      string[] strArray;
      do
      {
        string str;
        for (str = (streamReader.ReadLine() ?? string.Empty).TrimStart(' ').TrimEnd(' ').Replace('\t', ' '); str.Contains(StringLookup.cqu(-1873794749)); str = str.Replace(StringLookup.cqu(-1873794749), StringLookup.cqu(-1873755931)))
          ;
        // Lines starting with the looked-up two-character prefix are skipped. Any other line,
        // including a blank one or the end of input read as empty, needs at least two fields, or
        // the load fails and everything is reset; a file holding only the header therefore fails.
        if (str.Length < 2 || str.Substring(0, 2) != StringLookup.cqu(-1873743686))
        {
          // This match returns false at once without Reset, so values read so far stay in the
          // tables while loaded stays false.
          if (str.Contains(StringLookup.cqu(-1873794725)))
            return false;
          strArray = str.Split(' ');
          if (strArray.Length >= 2)
          {
            // The first field is the slot index; a non-number or an index outside 0 to 6100 throws
            // instead of returning false. Example: '12 3.5 -2' sets Values[12] = 3.5 and
            // SecondaryValues[12] = -2.
            short num = Convert.ToInt16(strArray[0]);
            this.Values[num] = (float) double.Parse(strArray[1], CultureInfo.InvariantCulture);
            if (strArray.Length >= 3)
            {
              this.SecondaryValues[num] = (float) double.Parse(strArray[2], CultureInfo.InvariantCulture);
              this.hasSecondary = true;
            }
          }
          else
            flag = false;
        }
      }
      while (flag && !streamReader.EndOfStream);
      if (flag)
      {
        // The source name is the last path segment, upper-cased, with the looked-up
        // text removed.
        string[] pathParts = a_strFileName.Split('\\', '/');
        if (pathParts.Length != 0)
          this.sourceName = pathParts[pathParts.Length - 1].ToUpper().Replace(StringLookup.cqu(-1873794696), string.Empty);
        this.loaded = true;
        this.InterpolateValues();
        this.FixSecondaryBounds();
      }
      else
      {
        this.Reset();
      }
    }
    return flag;
  }
}
