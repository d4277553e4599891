/*
 * Device error that adds no members; its constructors pass the message or the serialized state
 * straight to DeviceErrorBase.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

[Serializable]
[Guid("ebc25cf6-9120-4283-b972-0e5520d00009")]
internal sealed class DeviceException : DeviceErrorBase
{
    public DeviceException()
    {
    }

    public DeviceException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Needed so that the Serializable exception can be rebuilt when it is deserialized.
    /// </summary>
    protected DeviceException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
