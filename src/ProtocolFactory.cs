/*
 * Supplies the concrete transfer components: cipher, session credentials, readers, buffers,
 * records, logger and cursor. Each method uses new, so it runs only when called through a
 * ProtocolFactory reference; calls through the base type reach the base implementations.
 * CreateFileSource reads the file's contents, opens it to learn its size, and then starts a
 * transfer with a block size and a bounded block count.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class ProtocolFactory : ProtocolFactoryBase
{
	/// <summary>
	/// Static, so every cipher from every factory gets the same size.
	/// </summary>
	private static int cipherSize = 5;

	public new ISessionBinder CreateCipher()
	{
		return new BlockCipher(cipherSize);
	}

	public new ISessionClient CreateSession(SecureSession session)
	{
		return new Credentials(session, this);
	}

	public new IFileService CreateReader(ISessionClient client, int bufferSize, Encoding encoding, IBufferReader reader)
	{
		return new CipherReader(client, bufferSize, encoding, reader);
	}

	public new ByteBuffer CreateBuffer()
	{
		return new ByteBuffer();
	}

	public new IByteSource CreateFileSource(string path, IFileService fileService, uint bufferSize)
	{
		AsyncRead readHandle = fileService.BeginReadFile(path, Options.dCZ, null, null);
		byte[] knownHostsBlob = fileService.EndReadFile(readHandle);
		AsyncHandle openHandle = fileService.BeginOpen(path, null, null);
		// The block size comes from the file service for the given buffer size and is used both
		// for the block count and for the transfer.
		uint blockSize = fileService.ComputeChecksum(bufferSize);
		long? fileSize;
		int blockCount;
		try
		{
			FileHandle fileHandle = fileService.EndOpen(openHandle);
			fileSize = new long?(fileHandle.odp());
			// Block count is size divided by block size, rounded up, plus one, capped at 10. For
			// example, 10000 bytes in 4096-byte blocks gives 3 + 1 = 4.
			blockCount = Math.Min(10, (int)Math.Ceiling((double)fileHandle.odp() / (double)blockSize) + 1);
		}
		catch (ParseException)
		{
			fileSize = null;
			blockCount = 3;
		}
		return fileService.StartTransfer(knownHostsBlob, fileService, blockSize, blockCount, fileSize);
	}

	public new IBufferReader CreateBufferReader()
	{
		return new HashProvider();
	}

	public new Record2 CreateRecord(ISessionClient client, string name, uint localId, uint remoteId, uint windowSize, uint packetSize, IDictionary<FieldTag, uint> fields, int timeout)
	{
		return new Record2(client, name, localId, remoteId, windowSize, packetSize, fields, timeout);
	}

	public new ITransform CreateLogger()
	{
		return LoggerFactory.lzm();
	}

	public new IXmlConfigStore CreateCursor(ISessionClient client, int timeout)
	{
		return new CursorImpl(client, timeout);
	}
}
