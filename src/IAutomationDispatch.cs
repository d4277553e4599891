using System.Windows.Forms;

/// <summary>
/// Type equivalence matches this interface to the COM server's by this GUID, so the GUID must not
/// change. With no InterfaceType given it is dual, so member order sets the vtable slots; do not
/// reorder members.
/// </summary>
[System.Runtime.InteropServices.ComImport()]
[System.Runtime.InteropServices.TypeIdentifier()]
[System.Runtime.InteropServices.Guid("000208D6-0000-0000-C000-000000000046")]
public interface IAutomationDispatch
{
	/// <summary>
	/// LCIDConversion(2) inserts the locale ID as the third unmanaged argument, after target and
	/// context, and the managed signature never shows it. Omitted optional arguments are sent as
	/// missing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.LCIDConversion(2)]
	[System.Runtime.InteropServices.DispId(23)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
	object InvokeDispatch(
	[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object target, 
	[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional] CallContext context);
	[System.Runtime.InteropServices.DispId(81)]
	IShellLink ActiveObject
	{
		// With LCIDConversion(0), the locale ID is this getter's only unmanaged argument.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.LCIDConversion(0)]
		[System.Runtime.InteropServices.DispId(81)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
		get;
	}
	/// <summary>
	/// This indexer is exposed to COM under the name Item. Row and column travel as VARIANTs,
	/// followed by the locale ID.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("Item")]
	[System.Runtime.InteropServices.DispId(52)]
	object this[
	[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object row, 
	[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object column]
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.LCIDConversion(2)]
		[System.Runtime.InteropServices.DispId(52)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		get;
		// In the setter the locale ID sits at index 2, between column and the assigned value.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(52)]
		[System.Runtime.InteropServices.LCIDConversion(2)]
		[param: System.Runtime.InteropServices.In]
		[param: System.Runtime.InteropServices.Optional]
		[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		set;
	}
	/// <summary>
	/// By default a bool crosses COM interop as VARIANT_BOOL.
	/// </summary>
	[System.Runtime.InteropServices.DispId(54)]
	bool IsVisible
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.LCIDConversion(0)]
		[System.Runtime.InteropServices.DispId(54)]
		get;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.LCIDConversion(0)]
		[System.Runtime.InteropServices.DispId(54)]
		[param: System.Runtime.InteropServices.In]
		set;
	}
	/// <summary>
	/// LCIDConversion(1) places the locale ID right after index.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.LCIDConversion(1)]
	[System.Runtime.InteropServices.DispId(68)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
	object GetDispatch(
	[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object index);
	/// <summary>
	/// There is no LCIDConversion here, so no locale argument is added.
	/// </summary>
	[System.Runtime.InteropServices.DispId(1400)]
	act CurrentCallback
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1400)]
		get;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1400)]
		[param: System.Runtime.InteropServices.In]
		set;
	}
	[System.Runtime.InteropServices.DispId(202)]
	oz CurrentHandler
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(202)]
		get;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(202)]
		[param: System.Runtime.InteropServices.In]
		set;
	}
	/// <summary>
	/// Only options may be omitted; collection must always be supplied.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
	[System.Runtime.InteropServices.DispId(1413)]
	void Attach(
	[System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IEnumVariantCollection collection, 
	[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object options);
}
