/*
 * Marker attribute for classes, structs, constructors and methods, applied at most once and not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class TraceMarkerAttribute : Attribute
{
}
