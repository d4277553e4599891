using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Late-bound callers reach the default member under the name _Default. GetItem passes the locale
/// ID after index.
/// </summary>
[ComImport()]
[TypeIdentifier()]
[Guid("000208DB-0000-0000-C000-000000000046")]
[DefaultMember("_Default")]
public interface IAutomationCollection : IEnumerable
{
	[DispId(181)]
	[LCIDConversion(1)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	ICommandResult GetItem([In][Optional][MarshalAs(UnmanagedType.Struct)] object index);
}
