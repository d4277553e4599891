/*
 * A sealed exception type derived from ProcessingException whose constructors all pass their
 * arguments straight to the base.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class SerializableFailure : ProcessingException
{
    public SerializableFailure()
    {
    }

    public SerializableFailure(string message) : base(message)
    {
    }

    public SerializableFailure(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Called during deserialization; it hands the serialized data to the base constructor
    /// unchanged.
    /// </summary>
    protected SerializableFailure(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
