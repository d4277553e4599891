using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport()]
[TypeIdentifier()]
[Guid("000208DA-0000-0000-C000-000000000046")]
public interface IShellDispatch
{
	/// <summary>
	/// LCIDConversion(3) passes the locale ID as a fourth unmanaged argument, after the three
	/// optional VARIANTs.
	/// </summary>
	[DispId(277)]
	[LCIDConversion(3)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Execute(
	[In][Optional][MarshalAs(UnmanagedType.Struct)] object first, 
	[In][Optional][MarshalAs(UnmanagedType.Struct)] object second, 
	[In][Optional][MarshalAs(UnmanagedType.Struct)] object third);
	[DispId(494)]
	IItemCollection Folder
	{
		[DispId(494)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}
}
