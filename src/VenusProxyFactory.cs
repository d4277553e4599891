using System;
using System.IO;

internal delegate void StreamCallback(string name, System.IO.Stream stream);

/// <summary>
/// This is disposable, so whoever creates an uploader should dispose it after use.
/// </summary>
internal interface IUploadHandle : IDisposable
{
	byte[] GetHandle();
}
