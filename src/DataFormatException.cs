/*
 * A sealed, serializable ProcessingException subtype whose constructors pass the message and inner
 * exception through unchanged.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class DataFormatException : ProcessingException
{
    public DataFormatException()
    {
    }

    public DataFormatException(string message) : base(message)
    {
    }

    public DataFormatException(string message, System.Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Rebuilds the exception during deserialization.
    /// </summary>
    private DataFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
