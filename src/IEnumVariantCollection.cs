using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// This interface is dispatch-only, so calls bind by DispId. Deriving from IEnumerable lets foreach
/// enumerate through the COM enumerator.
/// </summary>
[ComImport()]
[TypeIdentifier()]
[Guid("00020846-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface IEnumVariantCollection : IEnumerable
{
	/// <summary>
	/// DispId 0 makes Item the default member.
	/// </summary>
	[IndexerName("Item")]
	[DispId(0)]
	object this[
	[In][Optional][MarshalAs(UnmanagedType.Struct)] object row, 
	[In][Optional][MarshalAs(UnmanagedType.Struct)] object column]
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Struct)]
		get;
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0)]
		[param: In]
		[param: Optional]
		[param: MarshalAs(UnmanagedType.Struct)]
		set;
	}
}
