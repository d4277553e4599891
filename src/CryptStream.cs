using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Each Begin call returns the token for its matching End call: BeginReadBlock pairs with
/// EndReadBlock, BeginOpenFile with OpenFile, and BeginGetFile with GetFile. OpenFile and GetFile
/// share a token type, so the compiler will not catch a swapped pair.
/// </summary>
internal interface IRemoteFileSystem : IChannelBase, IDisposable
{
	/// <summary>
	/// This handle is a uint, while the file handles elsewhere in this interface are byte arrays.
	/// </summary>
	uint GetHandle();
	string GetCurrentDirectory();
	void ChangeDirectory(string path);
	string ResolvePath(string path);
	FileHandle WriteBytes(byte[] handle, bool overwrite);
	FileHandle WriteText(string path, bool overwrite);
	AsyncOperation BeginOpenFile(string path, AsyncCallback callback, object state);
	FileHandle OpenFile(AsyncOperation operation);
	FileHandle OpenFileByName(string path);
	AsyncOperation BeginGetFile(string path, AsyncCallback callback, object state);
	FileHandle GetFile(AsyncOperation operation);
	void CreateDirectory(string path);
	byte[] ReadBytes(string path, TransferOptions options, bool append);
	AsyncRequest BeginReadBytes(string path, TransferOptions options, AsyncCallback callback, object state);
	byte[] EndReadBytes(AsyncRequest request);
	byte[] ReadAllBytes(string path, bool followLinks);
	void MoveFile(string source, string destination);
	/// <summary>
	/// The offset is 64-bit, so reads beyond 4 GiB are possible, but length is limited to a uint.
	/// </summary>
	byte[] ReadBlock(byte[] handle, ulong offset, uint length);
	AsyncCopyRequest BeginReadBlock(byte[] handle, ulong offset, uint length, AsyncCallback callback, object state);
	byte[] EndReadBlock(AsyncCopyRequest request);
	KeyValuePair<string, FileHandle>[] ListEntries(byte[] handle);
	AsyncInfoResult BeginGetInfo(string path, AsyncCallback callback, object state);
	string EndGetInfo(AsyncInfoResult result);
	void DeleteFile(string path);
	void RenameFile(string oldPath, string newPath);
	void DeleteDirectory(string path);
	void PutFile(string path, FileHandle attributes);
	Progress OpenStream(string path, bool followLinks);
	void CopyFile(string source, string destination);
	void PutBytes(byte[] handle, FileHandle attributes);
	void WriteBlockAsync(byte[] handle, ulong offset, byte[] data, int start, int length, AutoResetEvent completed, Action<StatusUpdate> onStatus);
	void CloseHandle(byte[] handle);
	AsyncTransfer BeginTransfer(byte[] handle, AsyncCallback callback, object state);
	void EndTransfer(AsyncTransfer transfer);
	uint GetPosition(uint id);
	uint SetPosition(uint id, byte[] data);
	IUploadHandle CreateUploader(byte[] handle, IRemoteFileSystem fileSystem, uint bufferSize, int maxPending, long? fileSize);
}

internal delegate Stream StreamProvider(string path);
