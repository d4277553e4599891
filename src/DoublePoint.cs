/// <summary>
/// Holds a point as two double coordinates, converts to and from System.Drawing.PointF, and
/// serializes itself through ISerializable under three named entries. The validity checks treat
/// double.MaxValue, infinities and NaN as invalid values.
/// </summary>
[global::System.Serializable]
internal class DoublePoint : global::System.Runtime.Serialization.ISerializable
{
    public double X;

    public double Y;

    public DoublePoint()
        : this(0.0, 0.0)
    {
    }

    public DoublePoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    public DoublePoint(global::System.Drawing.PointF point)
        : this((double)point.X, (double)point.Y)
    {
    }

    /// <summary>
    /// Copy constructor; other must not be null, since its fields are read directly.
    /// </summary>
    public DoublePoint(DoublePoint other)
    {
        X = other.X;
        Y = other.Y;
    }

    protected DoublePoint(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
        // The leading integer entry written by GetObjectData is read only to consume it; its value
        // is never checked, so it must be present but any integer is accepted.
        info.GetInt32(StringLookup.GetString(-1377273866));
        X = info.GetDouble(StringLookup.GetString(-1377273861));
        Y = info.GetDouble(StringLookup.GetString(-1377273885));
    }

    [global::System.Security.Permissions.SecurityPermissionAttribute(global::System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
    public virtual void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
        // Writes the constant 11 under the same key that the deserializing constructor reads
        // first.
        info.AddValue(StringLookup.GetString(-1377273866), 11);
        info.AddValue(StringLookup.GetString(-1377273861), X);
        info.AddValue(StringLookup.GetString(-1377273885), Y);
    }

    public bool HasMaxValue()
    {
        // Only MaxValue counts here; infinities and NaN pass, unlike IsInvalid.
        return X == double.MaxValue || Y == double.MaxValue;
    }

    public bool IsInvalid()
    {
        return X == double.MaxValue || Y == double.MaxValue || double.IsInfinity(X) || double.IsInfinity(Y) || double.IsNaN(X) || double.IsNaN(Y);
    }

    public static bool IsInvalidValue(double value)
    {
        return value == double.MaxValue || double.IsInfinity(value) || double.IsNaN(value);
    }

    public static implicit operator global::System.Drawing.PointF(DoublePoint point)
    {
        // Narrowing to float loses precision, and values beyond float range become infinity; for
        // example, double.MaxValue converts to float positive infinity.
        return new global::System.Drawing.PointF((float)point.X, (float)point.Y);
    }

    public override bool Equals(object obj)
    {
        DoublePoint other = obj as DoublePoint;
        // Comparison is exact, so a NaN coordinate never matches and a point holding NaN is not
        // equal even to itself.
        return other != null && X == other.X && Y == other.Y;
    }

    public override int GetHashCode()
    {
        return X.GetHashCode() ^ Y.GetHashCode();
    }

    public override string ToString()
    {
        return Format(StringLookup.GetString(-1377293310));
    }

    public string Format(string format)
    {
        // The single format applies to both coordinates, which are wrapped between three looked-up
        // pieces of text.
        return StringLookup.GetString(-1377273919) + X.ToString(format) + StringLookup.GetString(-1377288342) + Y.ToString(format) + StringLookup.GetString(-1377292762);
    }

    public string Format(string xFormat, string yFormat)
    {
        return StringLookup.GetString(-1377273919) + X.ToString(xFormat) + StringLookup.GetString(-1377288342) + Y.ToString(yFormat) + StringLookup.GetString(-1377292762);
    }
}
