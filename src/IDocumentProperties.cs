using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// This interface is dispatch-only, so its DispIds must match the server's. DispId 138 also names
/// Path on IShellLink, but DispIds are per interface, so the two do not conflict.
/// </summary>
[ComImport()]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeIdentifier()]
[Guid("0002084A-0000-0000-C000-000000000046")]
public interface IDocumentProperties
{
	/// <summary>
	/// Value travels as a VARIANT, so any automation type can be read or assigned.
	/// </summary>
	[DispId(134)]
	object Value
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(134)]
		[return: MarshalAs(UnmanagedType.Struct)]
		get;
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(134)]
		[param: In]
		[param: MarshalAs(UnmanagedType.Struct)]
		set;
	}
	[DispId(138)]
	string Title
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(138)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(138)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}
}
