/*
 * Builds the objects a session needs, each call making a new instance, except GetDefaultAlgorithm,
 * which returns the shared vj provider. OpenFileStream is the one member with logic: it reads
 * bytes for the path, looks the file up, and picks a count of at most 10 for CreateUploader from
 * the file size and packet size.
 */
using System;
using System.Collections.Generic;

internal sealed class ProtocolFactory : uk
{
    public ProtocolFactory()
    {
    }

    /// <summary>
    /// One static value shared by every limiter that CreateLimiter makes.
    /// </summary>
    private static int limit = 5;

    public ISessionHandler CreateLimiter()
    {
        return new acb(ProtocolFactory.limit);
    }

    public ChannelInfo CreateSession(adx _input)
    {
        return new IMessageVisitor(_input, this);
    }

    public IRemoteFileSystem CreateReader(ChannelInfo _session, int _chanId, System.Text.Encoding encoding, ty securityModeFactory)
    {
        return new jl(_session, _chanId, encoding, securityModeFactory);
    }

    public afm CreateBuffer()
    {
        return new afm();
    }

    public afe OpenFileStream(string path, IRemoteFileSystem _connection, uint _packetSize)
    {
        uint preferredPacketSize;
        FileHandle fileHandle;
        int val;
        AsyncRequest openRequest = _connection.BeginReadBytes(path, TransferOptions.Read, null, null);
        byte[] bytes = _connection.EndReadBytes(openRequest);
        // The file lookup starts before GetPosition runs and is only collected inside the try, so
        // a failed lookup is handled there.
        AsyncOperation fileRequest = _connection.BeginGetFile(path, null, null);

        preferredPacketSize = _connection.GetPosition(_packetSize);

        System.Nullable<long> fileSize;
        try
        {
            fileHandle = _connection.GetFile(fileRequest);
            fileSize = (new System.Nullable<long>(fileHandle.lqp()));
            // Packets needed plus one, capped at 10: a 100000-byte file at 32768 bytes per packet
            // gives ceil(3.05) = 4, plus 1, so 5.
            val = System.Math.Min(10, (int) System.Math.Ceiling((double)fileHandle.lqp() / (double)preferredPacketSize) + 1);
        }
        catch (ProcessingException)
        {
            // When the lookup throws ProcessingException, the size is passed on as unknown and a
            // fixed count of 3 is used.
            fileSize = (null);
            val = 3;
        }

        return _connection.CreateUploader(bytes, _connection, preferredPacketSize, val, fileSize);
    }

    public ty CreateSink()
    {
        return new sa();
    }

    public hi CreateWriter(ChannelInfo _session, string path, uint _packetSize, uint _logOffset, uint _logSize, uint _lastBatchID, IDictionary<FileEntryKey, uint> _dependsOn, int _tailDownloadSizeLimit)
    {
        return new hi(_session, path, _packetSize, _logOffset, _logSize, _lastBatchID, _dependsOn, _tailDownloadSizeLimit);
    }

    public rg GetDefaultAlgorithm()
    {
        return AlgorithmProvider.GetTertiaryProvider();
    }

    public rj CreateTracker(ChannelInfo _session, int _maxSize)
    {
        return new ahu(_session, _maxSize);
    }
}
