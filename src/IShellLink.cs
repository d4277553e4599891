using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// This interface is dispatch-only. Path binds by DispId 138 and is marshaled as a BSTR in both
/// directions.
/// </summary>
[ComImport()]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeIdentifier()]
[Guid("00020849-0000-0000-C000-000000000046")]
public interface IShellLink
{
	[DispId(138)]
	string Path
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
