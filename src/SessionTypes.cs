/*
 * Defines the internal contracts for the device tool, plus one struct that gives a 16-byte block
 * typed views. OverlayUnion lets bytes be written through one field and read back through another
 * type without any arithmetic. The enums fix the numeric values of session kinds, device commands,
 * disconnect reasons and compression methods. The interfaces describe the device link, the session
 * client, the secure channel, remote files and config storage. Events are exposed as Subscribe and
 * Unsubscribe method pairs rather than C# events, so a caller has to keep each handler delegate in
 * order to detach it later.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// All fields start at explicit offsets inside one 16-byte block, so they share storage and writing
/// any field changes what the others read. The struct is 16 bytes because the last fields, at
/// offset 8, are 8 bytes wide. Byte order follows the platform: on little-endian hardware, setting
/// UIntAt0 to 0x01020304 gives ByteAt0 = 0x04 and ByteAt3 = 0x01. A new value starts with every
/// byte zero.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct OverlayUnion
{
    [FieldOffset(0)]
    internal byte ByteAt0;
    [FieldOffset(1)]
    internal byte ByteAt1;
    [FieldOffset(2)]
    internal byte ByteAt2;
    [FieldOffset(3)]
    internal byte ByteAt3;
    [FieldOffset(4)]
    internal byte ByteAt4;
    [FieldOffset(5)]
    internal byte ByteAt5;
    [FieldOffset(6)]
    internal byte ByteAt6;
    [FieldOffset(7)]
    internal byte ByteAt7;
    [FieldOffset(8)]
    internal byte ByteAt8;
    [FieldOffset(9)]
    internal byte ByteAt9;
    [FieldOffset(10)]
    internal byte ByteAt10;
    [FieldOffset(11)]
    internal byte ByteAt11;
    [FieldOffset(12)]
    internal byte ByteAt12;
    [FieldOffset(13)]
    internal byte ByteAt13;
    [FieldOffset(14)]
    internal byte ByteAt14;
    [FieldOffset(15)]
    internal byte ByteAt15;
    /// <summary>
    /// The signed byte fields alias the same positions as the unsigned ones, so a ByteAt0 of 0xFF
    /// reads back as an SByteAt0 of -1.
    /// </summary>
    [FieldOffset(0)]
    internal sbyte SByteAt0;
    [FieldOffset(1)]
    internal sbyte SByteAt1;
    [FieldOffset(2)]
    internal sbyte SByteAt2;
    [FieldOffset(3)]
    internal sbyte SByteAt3;
    [FieldOffset(4)]
    internal sbyte SByteAt4;
    [FieldOffset(5)]
    internal sbyte SByteAt5;
    [FieldOffset(6)]
    internal sbyte SByteAt6;
    [FieldOffset(7)]
    internal sbyte SByteAt7;
    [FieldOffset(8)]
    internal sbyte SByteAt8;
    [FieldOffset(9)]
    internal sbyte SByteAt9;
    [FieldOffset(10)]
    internal sbyte SByteAt10;
    [FieldOffset(11)]
    internal sbyte SByteAt11;
    [FieldOffset(12)]
    internal sbyte SByteAt12;
    [FieldOffset(13)]
    internal sbyte SByteAt13;
    [FieldOffset(14)]
    internal sbyte SByteAt14;
    [FieldOffset(15)]
    internal sbyte SByteAt15;
    /// <summary>
    /// The 2-byte views sit only at even offsets, and each one covers the two byte fields at that
    /// offset and the next.
    /// </summary>
    [FieldOffset(0)]
    internal ushort UShortAt0;
    [FieldOffset(2)]
    internal ushort UShortAt2;
    [FieldOffset(4)]
    internal ushort UShortAt4;
    [FieldOffset(6)]
    internal ushort UShortAt6;
    [FieldOffset(8)]
    internal ushort UShortAt8;
    [FieldOffset(10)]
    internal ushort UShortAt10;
    [FieldOffset(12)]
    internal ushort UShortAt12;
    [FieldOffset(14)]
    internal ushort UShortAt14;
    /// <summary>
    /// ShortAt and UShortAt fields at the same offset share bits, so writing 0xFFFF to UShortAt2
    /// makes ShortAt2 read -1.
    /// </summary>
    [FieldOffset(0)]
    internal short ShortAt0;
    [FieldOffset(2)]
    internal short ShortAt2;
    [FieldOffset(4)]
    internal short ShortAt4;
    [FieldOffset(6)]
    internal short ShortAt6;
    [FieldOffset(8)]
    internal short ShortAt8;
    [FieldOffset(10)]
    internal short ShortAt10;
    [FieldOffset(12)]
    internal short ShortAt12;
    [FieldOffset(14)]
    internal short ShortAt14;
    /// <summary>
    /// The 4-byte views cover offsets 0, 4, 8 and 12, which gives four slots that tile the whole
    /// block.
    /// </summary>
    [FieldOffset(0)]
    internal uint UIntAt0;
    [FieldOffset(4)]
    internal uint UIntAt4;
    [FieldOffset(8)]
    internal uint UIntAt8;
    [FieldOffset(12)]
    internal uint UIntAt12;
    [FieldOffset(0)]
    internal int IntAt0;
    [FieldOffset(4)]
    internal int IntAt4;
    [FieldOffset(8)]
    internal int IntAt8;
    [FieldOffset(12)]
    internal int IntAt12;
    /// <summary>
    /// The 8-byte views split the block into two halves, and each half overlaps two of the 4-byte
    /// slots.
    /// </summary>
    [FieldOffset(0)]
    internal ulong ULongAt0;
    [FieldOffset(8)]
    internal ulong ULongAt8;
    [FieldOffset(0)]
    internal long LongAt0;
    [FieldOffset(8)]
    internal long LongAt8;
    /// <summary>
    /// Reading a float field reinterprets the stored bits rather than converting a number: on
    /// little-endian hardware, writing 1.0f to FloatAt0 makes UIntAt0 read 0x3F800000.
    /// </summary>
    [FieldOffset(0)]
    internal float FloatAt0;
    [FieldOffset(4)]
    internal float FloatAt4;
    [FieldOffset(8)]
    internal float FloatAt8;
    [FieldOffset(12)]
    internal float FloatAt12;
    /// <summary>
    /// The two doubles cover the same bytes as LongAt0 and LongAt8, so the bit pattern of a double
    /// can be read as a 64-bit integer.
    /// </summary>
    [FieldOffset(0)]
    internal double DoubleAt0;
    [FieldOffset(8)]
    internal double DoubleAt8;
}

/// <summary>
/// The values are implicit, so UserAuthentication is 0 and Connection is 1, and reordering the
/// members changes both.
/// </summary>
internal enum SessionKind
{
    UserAuthentication,
    Connection,
}

/// <summary>
/// The source is disposable, so whoever obtains one owns its release.
/// </summary>
internal interface IByteSource : System.IDisposable
{
    byte[] GetBytes();
}

internal interface ISessionProvider
{
    ICursor GetSession();
}

/// <summary>
/// Every event kind has a Subscribe and Unsubscribe pair that take the same handler type. Frame
/// counters and size are read through methods that return uint values.
/// </summary>
internal interface IDeviceLink : System.IDisposable
{
    void SubscribeStatus(System.EventHandler<StatusArgs> handler);
    void UnsubscribeStatus(System.EventHandler<StatusArgs> handler);
    void SubscribeConnection(System.EventHandler<ConnectionArgs> handler);
    void UnsubscribeConnection(System.EventHandler<ConnectionArgs> handler);
    void SubscribeMeasurement(System.EventHandler<MeasurementArgs> handler);
    void UnsubscribeMeasurement(System.EventHandler<MeasurementArgs> handler);
    void SubscribeFailure(System.EventHandler<FailureArgs> handler);
    void UnsubscribeFailure(System.EventHandler<FailureArgs> handler);
    void SubscribeConfig(System.EventHandler<ConfigArgs> handler);
    void UnsubscribeConfig(System.EventHandler<ConfigArgs> handler);
    uint ReadFrameCount();
    uint ReadFrameSize();
    uint ReadOffset();
    bool IsReady();
    void Write(byte[] buffer);
    /// <summary>
    /// This overload writes only count bytes of buffer, starting at offset. The one-argument
    /// overload takes the whole array.
    /// </summary>
    void Write(byte[] buffer, int offset, int count);
    void Flush();
}

/// <summary>
/// The store is generic over its element type, and batches and pages are both looked up by an int
/// index after SetCapacity.
/// </summary>
internal interface IPagedStore<T0>
{
    void SetCapacity(int capacity);
    Batch<T0> GetBatch(int index);
    DigitBuffer<T0> GetPage(int index);
}

internal interface IResettable
{
    void Reset();
}

/// <summary>
/// Items are read-only through the indexer and Count. ICloneable makes Clone return object, so
/// callers must cast the copy.
/// </summary>
internal interface IItemList : System.ICloneable
{
    ListItem this[int index] { get; }
    int Count
    {
        get;
    }
}

/// <summary>
/// Connection life is driven by Connect, Disconnect and Reconnect. Each data kind is delivered as
/// ValueEventArgs of its own type through a Subscribe and Unsubscribe pair.
/// </summary>
internal interface ISessionClient : System.IDisposable
{
    IServiceContext GetServiceContext();
    bool IsConnected();
    TransportHandle GetTransport();
    System.Threading.WaitHandle GetCompletionHandle();
    void Connect();
    IDeviceController GetDeviceController();
    ChannelHandle GetChannel();
    /// <summary>
    /// The returned connector is connected later through IEndpointConnector.Connect, with an
    /// IPEndPoint and a completion notifier.
    /// </summary>
    IEndpointConnector OpenForward(uint localPort, uint remotePort, uint timeout);
    void Disconnect();
    void Reconnect();
    void SendLine(string line);
    /// <summary>
    /// SendRequest returns nothing, while TrySendRequest reports the outcome as a bool.
    /// </summary>
    void SendRequest(MessageBase message);
    bool TrySendRequest(MessageBase message);
    void SendCommand(string command);
    /// <summary>
    /// The WaitFor overloads differ only in whether a TimeSpan limits the wait.
    /// </summary>
    void WaitFor(System.Threading.WaitHandle waitHandle);
    void WaitFor(System.Threading.WaitHandle waitHandle, System.TimeSpan timeout);
    void SubscribeDeviceInfo(System.EventHandler<ValueEventArgs<DeviceInfo>> handler);
    void UnsubscribeDeviceInfo(System.EventHandler<ValueEventArgs<DeviceInfo>> handler);
    void SubscribeTraceData(System.EventHandler<ValueEventArgs<TraceData2>> handler);
    void UnsubscribeTraceData(System.EventHandler<ValueEventArgs<TraceData2>> handler);
    void SubscribeSweepState(System.EventHandler<ValueEventArgs<SweepState>> handler);
    void UnsubscribeSweepState(System.EventHandler<ValueEventArgs<SweepState>> handler);
    void SubscribePresetData(System.EventHandler<ValueEventArgs<PresetData>> handler);
    void UnsubscribePresetData(System.EventHandler<ValueEventArgs<PresetData>> handler);
    void SubscribeAlertInfo(System.EventHandler<ValueEventArgs<AlertInfo>> handler);
    void UnsubscribeAlertInfo(System.EventHandler<ValueEventArgs<AlertInfo>> handler);
    void SubscribeHeatmapData(System.EventHandler<ValueEventArgs<HeatmapData>> handler);
    void UnsubscribeHeatmapData(System.EventHandler<ValueEventArgs<HeatmapData>> handler);
    void SubscribeCableResult(System.EventHandler<ValueEventArgs<CableResult>> handler);
    void UnsubscribeCableResult(System.EventHandler<ValueEventArgs<CableResult>> handler);
    void SubscribePowerReading(System.EventHandler<ValueEventArgs<PowerReading>> handler);
    void UnsubscribePowerReading(System.EventHandler<ValueEventArgs<PowerReading>> handler);
    void SubscribeKeyInput(System.EventHandler<ValueEventArgs<KeyInput>> handler);
    void UnsubscribeKeyInput(System.EventHandler<ValueEventArgs<KeyInput>> handler);
    void SubscribePresetEntry(System.EventHandler<ValueEventArgs<PresetEntry>> handler);
    void UnsubscribePresetEntry(System.EventHandler<ValueEventArgs<PresetEntry>> handler);
    void SubscribeRecordEntry(System.EventHandler<ValueEventArgs<RecordEntry>> handler);
    void UnsubscribeRecordEntry(System.EventHandler<ValueEventArgs<RecordEntry>> handler);
    void SubscribeClosed(System.EventHandler<System.EventArgs> handler);
    void UnsubscribeClosed(System.EventHandler<System.EventArgs> handler);
    void SubscribeConnection(System.EventHandler<ConnectionArgs> handler);
    void UnsubscribeConnection(System.EventHandler<ConnectionArgs> handler);
    void SubscribeCompleted(System.EventHandler<CompletedArgs> handler);
    void UnsubscribeCompleted(System.EventHandler<CompletedArgs> handler);
    void SubscribeMarkerData(System.EventHandler<ValueEventArgs<MarkerData>> handler);
    void UnsubscribeMarkerData(System.EventHandler<ValueEventArgs<MarkerData>> handler);
    void SubscribeSensorState(System.EventHandler<ValueEventArgs<SensorState>> handler);
    void UnsubscribeSensorState(System.EventHandler<ValueEventArgs<SensorState>> handler);
    void SubscribeSignalInfo(System.EventHandler<ValueEventArgs<SessionInfo>> handler);
    void UnsubscribeSignalInfo(System.EventHandler<ValueEventArgs<SessionInfo>> handler);
}

/// <summary>
/// The controller extends IDeviceLink, so it carries all of the link's subscriptions and write
/// methods. Each of its actions returns a bool instead of throwing on a failed outcome.
/// </summary>
internal interface IDeviceController : IDeviceLink, System.IDisposable
{
    void Initialize();
    /// <summary>
    /// Besides the range values, the extra settings arrive as a dictionary that maps FieldTag keys
    /// to uint values.
    /// </summary>
    bool TryConfigure(string name, uint start, uint stop, uint step, uint count, System.Collections.Generic.IDictionary<FieldTag, uint> fields);
    /// <summary>
    /// The append flag chooses whether the block is appended or written fresh, and length is passed
    /// separately from the data array.
    /// </summary>
    bool TryWriteBlock(bool append, string name, byte[] data, uint length);
    bool TryRename(string oldName, string newName);
    bool TryStart();
    bool TryOpen(string name);
    bool TrySelectChannel(uint channel);
    bool TryLoad(string name);
    bool TrySetRange(uint start, uint stop, uint step, uint count);
    bool TrySetEnabled(bool enabled);
    bool TrySave(string name);
    bool TrySetMode(uint mode);
    bool TryExport(string name, bool overwrite, string source, string target);
    bool TryAbort();
    bool TryRecover();
}

/// <summary>
/// The channel exposes one getter per direction for each of the stream transform, the hash
/// algorithm and the stream codec. Negotiate takes both the credentials and the key material, and
/// Reset is separate from Dispose.
/// </summary>
internal interface ISecureChannel : System.IDisposable
{
    void SubscribeCompleted(System.EventHandler<CompletedArgs> handler);
    void UnsubscribeCompleted(System.EventHandler<CompletedArgs> handler);
    string GetServerName();
    byte[] GetSessionKey();
    void Negotiate(Credentials credentials, KeyMaterial keyMaterial);
    void Reset();
    CipherTransform GetInboundStream();
    CipherTransform GetOutboundStream();
    System.Security.Cryptography.HashAlgorithm GetInboundHash();
    System.Security.Cryptography.HashAlgorithm GetOutboundHash();
    StreamCodecBase GetInboundCipher();
    StreamCodecBase GetOutboundCipher();
}

/// <summary>
/// Dispatch has the signature of EventHandler of ValueEventArgs of SessionInfo, so it can be passed
/// directly to ISessionClient.SubscribeSignalInfo as a method group.
/// </summary>
internal interface IRequestContext : IServiceContext
{
    void Dispatch(object sender, ValueEventArgs<SessionInfo> args);
    System.Collections.Generic.IList<ChildNode> GetChildren();
    ChildNode GetParent();
}

/// <summary>
/// Connection events use the same ConnectionArgs type as the session client and the device link.
/// </summary>
internal interface IEndpointConnector : System.IDisposable
{
    void SubscribeConnection(System.EventHandler<ConnectionArgs> handler);
    void UnsubscribeConnection(System.EventHandler<ConnectionArgs> handler);
    void Connect(System.Net.IPEndPoint endPoint, ICompletionNotifier notifier);
}

/// <summary>
/// The values are implicit and run from None = 0 through IllegalUserName = 15. Moving a member
/// renumbers every member after it.
/// </summary>
internal enum DisconnectReason
{
    None,
    HostNotAllowedToConnect,
    ProtocolError,
    KeyExchangeFailed,
    Reserved,
    MacError,
    CompressionError,
    ServiceNotAvailable,
    ProtocolVersionNotSupported,
    HostKeyNotVerifiable,
    ConnectionLost,
    ByApplication,
    TooManyConnections,
    AuthenticationCanceledByUser,
    NoMoreAuthenticationMethodsAvailable,
    IllegalUserName
}

/// <summary>
/// The cursor combines ICursor with IResettable, and Current is exposed as a method rather than a
/// property.
/// </summary>
internal interface ITypedCursor<T0> : ICursor, IResettable
{
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    T0 Current();
}

/// <summary>
/// Because ISequence extends ISessionProvider, it offers both the untyped GetSession cursor and the
/// typed cursor from GetEnumerator.
/// </summary>
internal interface ISequence<T0> : ISessionProvider
{
    ITypedCursor<T0> GetEnumerator();
}

internal interface ITransform
{
    string Transform(string input);
}

internal interface ISessionBinder
{
    /// <summary>
    /// The binder receives both the request context and the client, which leaves the wiring between
    /// them to the implementation.
    /// </summary>
    void Bind(IRequestContext context, ISessionClient client);
}

internal interface ICompletionNotifier
{
    void SubscribeCompleted(System.EventHandler handler);
    void UnsubscribeCompleted(System.EventHandler handler);
}

/// <summary>
/// The values are explicit and not contiguous, so casting an int such as 1 to this enum gives a
/// value that has no name.
/// </summary>
internal enum CompressionMethod
{
    None = 0,
    Deflate = 8,
    BZip2 = 12,
}

/// <summary>
/// The Begin and End pairs follow the .NET asynchronous programming model: the object a Begin
/// method returns is passed to its matching End method, which returns the result. Methods that take
/// nullOnError let the caller choose a null result on error rather than an exception. Chunk and
/// append operations identify the file by a byte array handle, not by a path.
/// </summary>
internal interface IFileService : IServiceBase, System.IDisposable
{
    uint GetLength();
    string GetCurrentDirectory();
    void ChangeDirectory(string path);
    string GetFullPath(string path);
    FileHandle OpenRawHandle(byte[] handle, bool nullOnError);
    FileHandle OpenHandle(string path, bool nullOnError);
    AsyncHandle BeginCreate(string path, System.AsyncCallback callback, object state);
    FileHandle EndCreate(AsyncHandle asyncResult);
    FileHandle Create(string path);
    AsyncHandle BeginOpen(string path, System.AsyncCallback callback, object state);
    FileHandle EndOpen(AsyncHandle asyncResult);
    void DeleteFile(string path);
    byte[] ReadFile(string path, Options options, bool nullOnError);
    AsyncRead BeginReadFile(string path, Options options, System.AsyncCallback callback, object state);
    byte[] EndReadFile(AsyncRead asyncResult);
    byte[] DownloadFile(string path, bool nullOnError);
    void RenameFile(string oldPath, string newPath);
    byte[] ReadChunk(byte[] handle, ulong offset, uint length);
    AsyncChunk BeginReadChunk(byte[] handle, ulong offset, uint length, System.AsyncCallback callback, object state);
    byte[] EndReadChunk(AsyncChunk asyncResult);
    System.Collections.Generic.KeyValuePair<string, FileHandle>[] ParseEntries(byte[] handle);
    StringAsyncResult BeginList(string path, System.AsyncCallback callback, object state);
    string EndList(StringAsyncResult asyncResult);
    void CreateDirectory(string path);
    void MoveFile(string sourcePath, string targetPath);
    void RemoveDirectory(string path);
    void SetInfo(string path, FileHandle attributes);
    EntryInfo GetInfo(string path, bool nullOnError);
    void CopyFile(string sourcePath, string targetPath);
    void WriteFile(byte[] handle, FileHandle attributes);
    /// <summary>
    /// Besides the data slice given by index and count, the caller supplies an AutoResetEvent and
    /// an Action that receives ConnectionSettings when the write completes.
    /// </summary>
    void WriteChunk(byte[] handle, ulong offset, byte[] data, int index, int count, System.Threading.AutoResetEvent wait, System.Action<ConnectionSettings> writeCompleted);
    void Append(byte[] handle);
    AsyncAppend BeginAppend(byte[] handle, System.AsyncCallback callback, object state);
    void EndAppend(AsyncAppend asyncResult);
    uint ComputeChecksum(uint bufferSize);
    uint ComputeChecksumWith(uint bufferSize, byte[] handle);
    /// <summary>
    /// The transfer is read in chunks of chunkSize, with at most maxPendingReads reads pending. The
    /// file size is nullable, so it may be unknown.
    /// </summary>
    IByteSource StartTransfer(byte[] handle, IFileService service, uint chunkSize, int maxPendingReads, System.Nullable<long> fileSize);
}

/// <summary>
/// Load, save and merge all return an XmlDocument. MergeConfig also takes an overwrite flag that
/// controls how existing entries are treated.
/// </summary>
internal interface IXmlConfigStore : IServiceBase, System.IDisposable
{
    System.Xml.XmlDocument LoadConfig();
    System.Xml.XmlDocument SaveConfig();
    System.Xml.XmlDocument MergeConfig(System.Xml.XmlDocument document, bool overwrite);
}

internal interface IBufferReader
{
    /// <summary>
    /// Decoding takes a maximum length, a terminator byte and the text encoding to apply.
    /// </summary>
    DecodedText Decode(uint length, byte terminator, System.Text.Encoding encoding);
}

/// <summary>
/// The callback receives the path together with an open stream.
/// </summary>
internal delegate void FileWriteCallback(string path, System.IO.Stream stream);

/// <summary>
/// The context supplies headers keyed by string, the text encoding, a retry count and a timeout.
/// State changes arrive as DataReceivedEventArgs through a Subscribe and Unsubscribe pair.
/// </summary>
internal interface IServiceContext
{
    System.Collections.Generic.IDictionary<string, CaptionedControl> GetHeaders();
    System.Text.Encoding GetEncoding();
    int GetRetryCount();
    System.TimeSpan GetTimeout();
    void SubscribeStateChanged(System.EventHandler<DataReceivedEventArgs> handler);
    void UnsubscribeStateChanged(System.EventHandler<DataReceivedEventArgs> handler);
}
