/*
 * Defines a serializable exception type that adds no state of its own; every constructor passes
 * its arguments unchanged to Exception, so message, inner exception and serialized data behave as
 * the base class does.
 */
using System;
using System.Windows.Forms;
using System.Management;


[System.Serializable, System.Runtime.InteropServices.GuidAttribute("EBC25CF6-9120-4283-B972-0E5520D00006")]
class CustomOperationException : Exception {
    #region Constructors
    public CustomOperationException() : base() {
    }
    public CustomOperationException(string message) : base(message) {
    }
    public CustomOperationException(string message, Exception inner) : base(message, inner) {
    }
        /// <summary>
        /// Used by binary deserialization to rebuild the exception from stored SerializationInfo;
        /// protected so only the runtime or subclasses call it.
        /// </summary>
        protected CustomOperationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
    #endregion
}
