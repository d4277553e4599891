using System;
using System.Collections.Generic;

/// <summary>
/// Every operation returns a bool result, and callers should check it.
/// </summary>
internal interface IArchiveWriter : ISessionBase, IDisposable
{
	void Close();
	bool WriteHeader(string name, uint version, uint flags, uint size, uint checksum, IDictionary<FileEntryKey, uint> entries);
	bool WriteEntry(bool isDirectory, string name, byte[] data, uint attributes);
	bool AddFile(string sourcePath, string entryName);
	bool CommitArchive();
	bool DeleteEntry(string name);
	bool SetCompressionLevel(uint level);
	bool SetComment(string comment);
	/// <summary>
	/// Takes four separate uint timestamps in this order: created, modified, accessed, changed.
	/// </summary>
	bool SetTimestamps(uint created, uint modified, uint accessed, uint changed);
	bool SetEncryption(bool enabled);
	bool SetPassword(string password);
	bool SetBlockSize(uint size);
	bool AddDirectory(string path, bool recursive, string includePattern, string excludePattern);
	bool Flush();
	bool Reset();
}
