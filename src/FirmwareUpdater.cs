/*
 * Flashes a firmware image onto the connected Analyzer and reports how it went. LoadImage parses
 * the image's header and payload into a fixed in-memory buffer and checks its checksum. After
 * RegisterHandlers, OnDeviceReply picks the device's mode, model, start address and serial out of
 * its text replies, and OnDeviceChanged uploads the image once these agree with the image header.
 * UploadImage sends the image as addressed, checksummed packets followed by a closing packet that
 * holds the running checksum, and SendDiagnosticReport later posts an encrypted summary to the
 * report store. All state is static and shared, so SetDevice must come before RegisterHandlers and
 * any send, and LoadImage must succeed before a device change can start an upload.
 */
using System.Linq;

/// <summary>
/// Pairs an item array with a Cursor over Chunk&lt;T&gt; entries; both fields are read-only and
/// reached only through their getters.
/// </summary>
internal sealed class ChunkList<T> {
    private readonly T[] items;
    private readonly ChunkList<T>.Cursor position;
    public ChunkList<T>.Cursor GetPosition() {
        return position;
    }
    public T[] GetItems() {
        return items;
    }
    /// <summary>
    /// A struct whose only state is a reference to an array of Chunk&lt;T&gt; entries, read and
    /// replaced through GetEntries and SetEntries.
    /// </summary>
    public struct Cursor {
        private Chunk<T>[] entries;
        [Tag]
        public Chunk<T>[] GetEntries() {
            return entries;
        }
        public void SetEntries(Chunk<T>[] value) {
            entries = value;
        }
    }
}
/// <summary>
/// A plain holder of a profile's descriptive, state and connection values, with one getter and one
/// setter per field; it does no checks of its own.
/// </summary>
internal sealed class ProfileSettings {
    private Profile profile;
    private string title;
    private string author;
    private string description;
    private bool isEnabled;
    private Policy policy;
    private bool isActive;
    private System.Version release;
    private string endpoint;
    private string token;
    private string region;
    private string key;
    private string code;
    private string signature;
    public Profile GetProfile() {
        return profile;
    }
    public void SetProfile(Profile value) {
        profile = value;
    }
    public string GetTitle() {
        return title;
    }
    public void SetTitle(string value) {
        title = value;
    }
    public string GetAuthor() {
        return author;
    }
    public void SetAuthor(string value) {
        author = value;
    }
    public string GetDescription() {
        return description;
    }
    public void SetDescription(string value) {
        description = value;
    }
    public bool GetIsEnabled() {
        return isEnabled;
    }
    public void SetIsEnabled(bool value) {
        isEnabled = value;
    }
    public Policy GetPolicy() {
        return policy;
    }
    public void SetPolicy(Policy value) {
        policy = value;
    }
    public bool GetIsActive() {
        return isActive;
    }
    public void SetIsActive(bool value) {
        isActive = value;
    }
    public System.Version GetRelease() {
        return release;
    }
    public void SetRelease(System.Version value) {
        release = value;
    }
    public string GetEndpoint() {
        return endpoint;
    }
    public void SetEndpoint(string value) {
        endpoint = value;
    }
    public string GetToken() {
        return token;
    }
    public void SetToken(string value) {
        token = value;
    }
    public string GetRegion() {
        return region;
    }
    public void SetRegion(string value) {
        region = value;
    }
    public string GetKey() {
        return key;
    }
    public void SetKey(string value) {
        key = value;
    }
    public string GetCode() {
        return code;
    }
    public void SetCode(string value) {
        code = value;
    }
    public string GetSignature() {
        return signature;
    }
    public void SetSignature(string value) {
        signature = value;
    }
}
internal static class FirmwareUpdater {
    private static string imageModel;
    private static string deviceModel;
    private static int packetSize;
    private static byte[] imageData;
    private static bool[] imageFlags;
    private static event System.EventHandler ProgressChanged;
    private static event System.EventHandler LogMessage;
    /// <summary>
    /// The Analyzer that every send, read and handler registration goes to; those calls use it
    /// without a null check, so it must be set first.
    /// </summary>
    private static Analyzer device = null;
    /// <summary>
    /// Values compared with the number parsed from the serial in IsUpdateRequired; a match means no
    /// update is required, for analyzers without options (first list) or generators (second list).
    /// </summary>
    private static double[] analyzerSkipVersions = new double[]{1.12, 1.13, 1.14, 1.15, 1.16, 1.17, 1.18, 1.19, 1.2, 1.21, 1.22, 1.23, 1.24, 1.25, 1.26, 1.29};
    private static double[] generatorSkipVersions = new double[]{1.32};
    private static bool imageLoaded = false;
    private static bool uploadStarted = false;
    private static bool finished = false;
    private static bool completed = false;
    private static bool matched = false;
    /// <summary>
    /// Start address reported by the device, parsed as hex; zero means not yet received and keeps
    /// OnDeviceChanged from matching. It is a word address, compared with startAddress / 2.
    /// </summary>
    private static uint deviceStartAddress = 0u;
    /// <summary>
    /// Data bytes per packet, chosen from the device model in OnDeviceReply, where packetSize is
    /// also set to this plus the 10-byte packet header.
    /// </summary>
    private static int blockSize = 512;
    /// <summary>
    /// Running payload checksum from ParseImage: each byte XOR a byte counter that wraps at 256,
    /// summed into a 32-bit value.
    /// </summary>
    private static uint imageChecksum = 0u;
    private static byte checksumCounter = 0;
    /// <summary>
    /// Byte range of the image inside imageData, inclusive at both ends, read from the header;
    /// ParseImage resets them to 65535 and 0 before reading.
    /// </summary>
    private static uint startAddress = 0u;
    private static uint endAddress = 0u;
    private static bool flashConfirmed = false;
    /// <summary>
    /// '?' means the mode is not known yet; imageMode comes from the image header and deviceMode
    /// from a device reply.
    /// </summary>
    private static char imageMode = '?';
    private static char deviceMode = '?';
    private static string versionText = StringLookup.GetString(-1377257124);
    /// <summary>
    /// Format byte that ends the 14-byte binary header; only format 4 gets through ParseImage.
    /// </summary>
    private static byte headerFormat = 0;
    private static string deviceInfo = string.Empty;
    private static bool uploadFailed = false;
    /// <summary>
    /// Set when an upload starts and cleared by SendDiagnosticReport, so each upload leads to at
    /// most one report.
    /// </summary>
    private static bool reportPending = false;
    private static string logText = string.Empty;
    private static string reportText = string.Empty;
    private static int progressPercent = 0;
    private static bool serialUnknown = true;
    private static bool extendedReport = false;
    private static string serialNumber = string.Empty;
    public static Analyzer GetDevice() {
        return device;
    }
    public static void SetDevice(Analyzer value) {
        device = value;
    }
    public static bool IsVerified() {
        return imageLoaded;
    }
    internal static bool IsFinished() {
        return finished;
    }
    internal static bool IsCompleted() {
        return completed;
    }
    internal static bool IsMatched() {
        return matched;
    }
    internal static string GetVersionText() {
        return versionText;
    }
    internal static string GetDeviceInfo() {
        return deviceInfo;
    }
    internal static string TakeLog() {
        string text = logText;
        logText = string.Empty;
        return text;
    }
    /// <summary>
    /// Replaces the whole log text rather than adding to it; Report keeps earlier lines by passing
    /// TakeLog() plus the new line. Each change raises ProgressChanged with null arguments.
    /// </summary>
    internal static void AppendLog(string text) {
        logText = text;
        OnProgressChanged(null);
    }
    internal static string TakeReport() {
        string text = reportText;
        reportText = string.Empty;
        return text;
    }
    /// <summary>
    /// Same rule as AppendLog, for the report text: the argument becomes the whole text.
    /// </summary>
    internal static void AppendReport(string text) {
        reportText = text;
        OnProgressChanged(null);
    }
    internal static int GetProgressPercent() {
        return progressPercent;
    }
    internal static void SetProgressPercent(int value) {
        progressPercent = value;
        OnProgressChanged(null);
    }
    /// <summary>
    /// Sends a command until the device answers with the expected acknowledgement, at most 10
    /// tries; a null or empty command becomes the two-character command built from codes 80 and
    /// 255. Each try polls up to 50 times with 100 ms pauses, so giving up takes about 50 seconds
    /// or more.
    /// </summary>
    public static bool TrySendCommand(string command) {
        if (string.IsNullOrEmpty(command)) {
            command = BuildCommand(80, 255);
        }
        bool acknowledged = false;
        for (int attempt = 0; attempt < 10 && !acknowledged; attempt++) {
            // The command goes out with code 10, and the expected answer is a fixed prefix
            // followed by that same code formatted, so the two uses of 10 must stay equal.
            device.RaiseCommandEvent(10, command);
            string prefix = StringLookup.GetString(-1377257148);
            byte code = 10;
            acknowledged = WaitForResponse(prefix + code.ToString(StringLookup.GetString(-1377257142)), 50);
        }
        return acknowledged;
    }
    /// <summary>
    /// Each poll drains replies until one equals expected or none is left, then sleeps 100 ms if
    /// nothing matched. The closing read with true runs whatever the outcome and its text is
    /// discarded.
    /// </summary>
    private static bool WaitForResponse(string expected, int attempts) {
        bool found = false;
        int attempt;
        bool received;
        string reply;
        string remaining = string.Empty;
        reply = string.Empty;
        for (attempt = 0; attempt < attempts && !found; attempt++) {
            received = false;
            do {
                device.ReadResponse(false, out reply);
                received = !string.IsNullOrEmpty(reply);
                found = received && reply == expected;
            } while (received && !found);
            if (!found) {
                System.Threading.Thread.Sleep(100);
            }
        }
        device.ReadResponse(true, out remaining);
        return found;
    }
    /// <summary>
    /// Builds a two-character string whose characters have the given codes, for example the
    /// characters with codes 80 and 255.
    /// </summary>
    private static string BuildCommand(byte code, byte value) {
        return System.Convert.ToChar(code).ToString() + System.Convert.ToChar(value).ToString();
    }
    /// <summary>
    /// Maps a mode character to a display text; 'W' and '3' share one text, and any other character
    /// is shown as itself.
    /// </summary>
    internal static string DescribeMode(char mode) {
        switch (mode) {
        case '0':
            return StringLookup.GetString(-1377257101);
        case '2':
            return StringLookup.GetString(-1377257068);
        case 'A':
            return StringLookup.GetString(-1377257035);
        case 'R':
            return StringLookup.GetString(-1377257043);
        case 'W':
            return StringLookup.GetString(-1377257020);
        case '3':
            return StringLookup.GetString(-1377257020);
        default:
            return mode.ToString();
        }
    }
    /// <summary>
    /// Modes an image may carry besides the restart mode 'R'; a format-4 image whose mode is
    /// neither is rejected by ParseImage.
    /// </summary>
    internal static bool IsSafeMode(char mode) {
        return mode == 'A' || mode == '0' || mode == '2';
    }
    internal static bool IsRestartMode(char mode) {
        return mode == 'R';
    }
    internal static bool IsStatusZero() {
        return deviceMode == '0';
    }
    internal static bool IsStatusEight() {
        return deviceMode == '8';
    }
    internal static bool IsStatusTwo() {
        return deviceMode == '2';
    }
    /// <summary>
    /// Device changes go to OnDeviceChanged, which matches and uploads; device replies go to
    /// OnDeviceReply, which fills in mode, model, address and serial.
    /// </summary>
    internal static void RegisterHandlers() {
        device.AddChangedHandler(new System.EventHandler(OnDeviceChanged));
        device.AddWarned(new System.EventHandler(OnDeviceReply));
    }
    /// <summary>
    /// Returns true, and sets imageLoaded, only when marker, header length, format, mode, version,
    /// bounds and checksum all pass. Layout: a text header, a nine-byte end marker, 14 binary bytes
    /// (start address, end address, one unread byte, checksum, each four bytes big-endian, then the
    /// format byte), then the payload.
    /// </summary>
    private static bool ParseImage(byte[] image, bool force) {
        byte[] data = null;
        int headerEnd, i, index;
        string headerText;
        int j, k, source, target;
        int length = 0;
        headerEnd = 0;
        uint expectedChecksum = 0u;
        // The buffers are allocated once and reused; clearing them on each call means bytes in the
        // start-to-end range that the payload does not cover are sent as zero.
        if (imageData == null) {
            imageData = new byte[870400];
            imageFlags = new bool[870400];
        }
        System.Array.Clear(imageData, 0, imageData.Length);
        System.Array.Clear(imageFlags, 0, imageFlags.Length);
        startAddress = 65535u;
        endAddress = 0u;
        try {
            // A null image makes data.Length throw here, which ends in a report and false.
            data = image;
            length = data.Length;
            Log(StringLookup.GetString(-1377256971) + length.ToString() + StringLookup.GetString(-1377256983));
        } catch (System.Exception ex) {
            Report(StringLookup.GetString(-1377279292) + ex.Message, false, true);
            Log(ex.ToString());
            return false;
        }
        // The marker is searched only in the first 500 bytes and only where all nine bytes fit;
        // headerEnd points just past it, so zero means not found.
        for (i = 0; i < 500 && i + 8 < length; i++) {
            if (data[i] == 35 && data[i + 1] == 72 && data[i + 2] == 68 && data[i + 3] == 82 && data[i + 4] == 95 && data[i + 5] == 69 && data[i + 6] == 78 && data[i + 7] == 68 && data[i + 8] == 26) {
                headerEnd = i + 9;
                break;
            }
        }
        if (headerEnd == 0) {
            Report(StringLookup.GetString(-1377255910), false, true);
            return false;
        }
        System.Text.Encoding ascii = System.Text.Encoding.ASCII;
        int infoStart = 0;
        // Device info is the text after the first byte 59 found at positions 5 to 99, up to the
        // next byte 59 or 35 or the start of the marker; with no byte 59 it starts at position 0.
        for (k = 5; k < 100 && k < length; k++) {
            if (data[k] == 59) {
                infoStart = k + 1;
                break;
            }
        }
        deviceInfo = string.Empty;
        for (j = infoStart; j < headerEnd - 9; j++) {
            if (data[j] == 59 || data[j] == 35) {
                break;
            }
            deviceInfo += ascii.GetString(data, j, 1);
        }
        // All 14 binary header bytes must be present after the marker.
        if (headerEnd + 14 > length) {
            Report(StringLookup.GetString(-1377255910), false, true);
            return false;
        }
        // The header text stops one byte before headerEnd, leaving out the marker's last byte; the
        // model is read from five characters after its key up to the next ';'.
        headerText = ascii.GetString(data, 0, headerEnd - 1);
        index = headerText.IndexOf(StringLookup.GetString(-1377255892));
        imageModel = headerText.Substring(index + 5, headerText.IndexOf(';', index + 5) - (index + 5));
        // Big-endian: bytes 00 01 20 00 give 73728.
        startAddress = data[headerEnd] * 16777216u + data[headerEnd + 1] * 65536u + data[headerEnd + 2] * 256u + data[headerEnd + 3];
        endAddress = data[headerEnd + 4] * 16777216u + data[headerEnd + 5] * 65536u + data[headerEnd + 6] * 256u + data[headerEnd + 7];
        _ = data[headerEnd + 8];
        expectedChecksum = data[headerEnd + 9] * 16777216u + data[headerEnd + 10] * 65536u + data[headerEnd + 11] * 256u + data[headerEnd + 12];
        Log(StringLookup.GetString(-1377255856) + expectedChecksum.ToString(StringLookup.GetString(-1377255819)));
        headerFormat = data[headerEnd + 13];
        string formatNote = string.Empty;
        bool supported = false;
        // Formats 1 to 3 leave supported false and fail below with a note naming the format.
        // Format 4 reads the mode character 8 places after its key and the version from the 10
        // characters starting 9 places after another key, cut at a third key. Any other format
        // fails at once.
        switch (headerFormat) {
        case 1:
        case 2:
        case 3:
            formatNote = StringLookup.GetString(-1377255814) + headerFormat.ToString() + StringLookup.GetString(-1377255801);
            break;
        case 4:
            index = headerText.IndexOf(StringLookup.GetString(-1377255793));
            imageMode = headerText.Substring(index + 8, 1)[0];
            index = headerText.IndexOf(StringLookup.GetString(-1377255746));
            versionText = headerText.Substring(index + 9, 10);
            index = versionText.IndexOf(StringLookup.GetString(-1377255762));
            versionText = versionText.Substring(0, index);
            supported = IsRestartMode(imageMode) || IsSafeMode(imageMode);
            Report(StringLookup.GetString(-1377255722) + DescribeMode(imageMode) + System.Environment.NewLine + StringLookup.GetString(-1377255734) + versionText + System.Environment.NewLine + StringLookup.GetString(-1377255709) + deviceInfo, false, true);
            break;
        default:
            Report(StringLookup.GetString(-1377255651) + headerFormat.ToString() + StringLookup.GetString(-1377255801), false, true);
            Report(StringLookup.GetString(-1377255620), false, true);
            return false;
        }
        if (!supported) {
            Report(StringLookup.GetString(-1377255572) + formatNote, false, true);
            Report(StringLookup.GetString(-1377255551), false, true);
            return false;
        }
        // Unless forced, an image whose version the device already has is refused; IsImageNewer
        // gives false on any error, so a failed version check also refuses.
        if (!force && !IsImageNewer()) {
            Log(StringLookup.GetString(-1377256384));
            return false;
        }
        long payloadLength = length - (headerEnd + 14);
        // Both addresses must lie inside the 870400-byte buffer, and the payload copied from
        // startAddress must fit in it.
        if (startAddress >= (uint)imageData.Length || endAddress >= (uint)imageData.Length || startAddress + payloadLength > imageData.Length) {
            Report(StringLookup.GetString(-1377255910), false, true);
            return false;
        }
        imageChecksum = 0u;
        checksumCounter = 0;
        source = headerEnd + 14;
        target = (int)startAddress;
        // Checksum example: payload bytes 05 05 add 0^5 = 5 and 1^5 = 4, giving 9; the counter
        // wraps after 255.
        while (source < length) {
            imageData[target] = data[source];
            imageChecksum += System.Convert.ToUInt32(checksumCounter ^ data[source]);
            checksumCounter++;
            source++;
            target++;
        }
        Log(StringLookup.GetString(-1377256342) + imageChecksum.ToString(StringLookup.GetString(-1377255819)));
        if (imageChecksum != expectedChecksum) {
            Log(StringLookup.GetString(-1377256311) + imageChecksum.ToString(StringLookup.GetString(-1377255819)) + StringLookup.GetString(-1377256274) + expectedChecksum.ToString(StringLookup.GetString(-1377255819)));
            return false;
        }
        Report(StringLookup.GetString(-1377256236) + System.Environment.NewLine, false, true);
        imageLoaded = true;
        return true;
    }
    public static bool LoadImage(byte[] image, bool force) {
        // Every outcome flag is cleared before parsing, so a failed load leaves IsVerified false
        // and a later device change cannot upload a stale image.
        imageLoaded = uploadStarted = finished = completed = uploadFailed = false;
        return ParseImage(image, force);
    }
    /// <summary>
    /// Sends imageData from startAddress to endAddress inclusive as packets, then a closing packet
    /// with the checksum of every byte sent. Returns false when the port is closed, a reply counts
    /// as failure or an exception is thrown. Readers are suspended during the transfer and resumed
    /// on each way out.
    /// </summary>
    private static bool UploadImage() {
        byte[] packet, closing;
        bool ok = true;
        try {
            if (endAddress > 0u) {
                uploadStarted = true;
                reportPending = true;
                uint sent;
                ushort packetLength;
                uint totalChecksum;
                ushort i, j;
                uint address;
                ushort packetChecksum, closingChecksum;
                string message;
                // Inclusive count: start 4096 and end 8191 give 4096 bytes, which at a block size
                // of 512 (packet size 522) is 8 data packets.
                uint total = endAddress - startAddress + 1u;
                byte totalCounter;
                uint slot;
                byte packetCounter;
                uint packetNumber = 0u;
                totalChecksum = 0u;
                totalCounter = 0;
                flashConfirmed = false;
                Analyzer.SuspendReaders(true);
                // A one-second pause after suspending the readers, before the first packet.
                System.Threading.Thread.Sleep(1000);
                sent = 0u;
                string percent;
                while (sent < total & ok) {
                    packet = new byte[packetSize];
                    packet.Initialize();
                    packetLength = 10;
                    // The device address is in words, the byte offset halved, taken before data is
                    // added: byte offset 8192 becomes word 4096.
                    address = (startAddress + sent) / 2u;
                    // Data fills the packet after its 10 header bytes until it is full or the
                    // range ends, so packetLength is 10 plus the data bytes and the last packet
                    // may be shorter.
                    for (slot = 10u; slot < packetSize && sent < total; slot++, sent++) {
                        packetLength++;
                        packet[packetLength - 1] = imageData[(int)(startAddress + sent)];
                    }
                    // Header: length big-endian, two fixed bytes 1 and 1, a checksum slot left at
                    // zero for now, then the word address big-endian.
                    packet[0] = System.Convert.ToByte(packetLength / 256);
                    packet[1] = System.Convert.ToByte(packetLength & 255);
                    packet[2] = 1;
                    packet[3] = 1;
                    packet[4] = 0;
                    packet[5] = 0;
                    packet[6] = System.Convert.ToByte(address / 16777216u);
                    packet[7] = System.Convert.ToByte(address / 65536u & 255u);
                    packet[8] = System.Convert.ToByte(address / 256u & 255u);
                    packet[9] = System.Convert.ToByte(address & 255u);
                    // Packet checksum: a 16-bit sum of each byte XOR its position in the packet,
                    // taken while the checksum slot is still zero. The total checksum uses the
                    // same rule with a byte counter that runs on across all packets, wrapping at
                    // 256.
                    packetChecksum = 0;
                    packetCounter = 0;
                    for (i = 0; i < packetLength; i++) {
                        totalChecksum += System.Convert.ToUInt32(totalCounter ^ packet[i]);
                        totalCounter++;
                        packetChecksum += System.Convert.ToUInt16(packetCounter ^ packet[i]);
                        packetCounter++;
                    }
                    packet[4] = System.Convert.ToByte(packetChecksum / 256);
                    packet[5] = System.Convert.ToByte(packetChecksum & 255);
                    try {
                        // Old input is dropped before each write so the wait below only sees the
                        // answer to this packet; errors here are ignored.
                        device.DiscardInput();
                    } catch (System.Exception) {
                    }
                    Log(StringLookup.GetString(-1377256245) + address.ToString(StringLookup.GetString(-1377255819)) + StringLookup.GetString(-1377292599) + packetLength.ToString() + StringLookup.GetString(-1377256218) + packetChecksum.ToString(StringLookup.GetString(-1377257142)) + StringLookup.GetString(-1377256164));
                    // A closed port ends the loop with ok false but does not set uploadFailed.
                    if (device.IsPortOpen()) {
                        percent = (sent / (double)total * 100d).ToString(StringLookup.GetString(-1377256130));
                        progressPercent = System.Convert.ToInt32(percent);
                        Report(StringLookup.GetString(-1377256153) + packetNumber.ToString() + StringLookup.GetString(-1377256122) + percent + StringLookup.GetString(-1377256068), true, false);
                        device.WriteBytes(packet, packetLength);
                    } else {
                        ok = false;
                    }
                    packetNumber++;
                    // A positive result from the wait counts as failure: the loop stops and the
                    // upload is marked failed.
                    if (device.WaitForReply(20000) > 0) {
                        Report(StringLookup.GetString(-1377256092), false, true);
                        ok = false;
                        uploadFailed = true;
                    }
                }
                ushort closingLength;
                // Closing packet: length 10, type bytes 0 and 2, a checksum over its 10 bytes by
                // the same rule with the loop index as counter, and the total checksum big-endian
                // in the last four bytes.
                if (ok) {
                    closing = new byte[10];
                    closing.Initialize();
                    closingLength = 10;
                    closing[0] = 0;
                    closing[1] = 10;
                    closing[2] = 0;
                    closing[3] = 2;
                    closing[4] = 0;
                    closing[5] = 0;
                    closing[6] = System.Convert.ToByte(totalChecksum / 16777216u);
                    closing[7] = System.Convert.ToByte(totalChecksum / 65536u & 255u);
                    closing[8] = System.Convert.ToByte(totalChecksum / 256u & 255u);
                    closing[9] = System.Convert.ToByte(totalChecksum & 255u);
                    closingChecksum = 0;
                    for (j = 0; j < closingLength; j++) {
                        closingChecksum += System.Convert.ToUInt16(j ^ closing[j]);
                    }
                    closing[4] = System.Convert.ToByte(closingChecksum / 256);
                    closing[5] = System.Convert.ToByte(closingChecksum & 255);
                    if (device.IsPortOpen()) {
                        Report(StringLookup.GetString(-1377256153) + packetNumber.ToString() + StringLookup.GetString(-1377256040), true, false);
                        device.WriteBytes(closing, closingLength);
                    }
                    Analyzer.SuspendReaders(false);
                    Report(System.Environment.NewLine + StringLookup.GetString(-1377256006) + total.ToString() + StringLookup.GetString(-1377255984), false, true);
                    Log(StringLookup.GetString(-1377255986) + totalChecksum.ToString(StringLookup.GetString(-1377255819)));
                    Report(StringLookup.GetString(-1377255955), false, true);
                    System.Threading.Thread.Sleep(150);
                }
                // ParseImage only accepts format 4, so this runs for every loaded image; completed
                // is set only when no reply counted as failure.
                if (headerFormat >= 2) {
                    if (ok) {
                        NotifyUploadDone();
                    }
                    message = StringLookup.GetString(-1377258974);
                    if (uploadFailed) {
                        message = StringLookup.GetString(-1377258919);
                    } else {
                        message += StringLookup.GetString(-1377258894);
                        completed = true;
                    }
                    Report(message, true, true);
                }
                Analyzer.SuspendReaders(false);
            } else {
                // With no end address nothing is sent and the method returns true.
                Log(StringLookup.GetString(-1377258904) + endAddress.ToString());
            }
        } catch (System.Exception ex) {
            Analyzer.SuspendReaders(false);
            ok = false;
            Log(StringLookup.GetString(-1377258821) + ex.ToString());
        }
        return ok;
    }
    private static void NotifyUploadDone() {
        // Sends the default two-character command from TrySendCommand; whether it was acknowledged
        // is not used.
        TrySendCommand(null);
    }
    /// <summary>
    /// Runs once per upload. Gathers the upload outcome, user and domain names, region, image
    /// version and mode, serial details and assembly names and version, encrypts them with
    /// Crypto.Encrypt and uploads them to the report store under a name built from a timestamp and
    /// the machine name. Errors are logged, not thrown.
    /// </summary>
    internal static void SendDiagnosticReport() {
        if (!reportPending) {
            return;
        }
        reportPending = false;
        try {
            string body;
            string fileName = StringLookup.GetString(-1377259398) + System.DateTime.Now.ToString(StringLookup.GetString(-1377259410)) + StringLookup.GetString(-1377281561) + System.Environment.MachineName + StringLookup.GetString(-1377276258);
            body = string.Empty;
            try {
                using System.Net.WebClient client = new System.Net.WebClient();
                // Text fetched from a fixed address, with one lookup string replaced; any failure
                // just leaves it out of the body.
                body = body + client.DownloadString(StringLookup.GetString(-1377259368)).Replace(StringLookup.GetString(-1377259309), StringLookup.GetString(-1377259325)) + System.Environment.NewLine;
            } catch {
            }
            body = body + StringLookup.GetString(-1377259320) + uploadFailed.ToString() + System.Environment.NewLine + StringLookup.GetString(-1377276120) + System.Environment.UserDomainName + StringLookup.GetString(-1377292607) + System.Environment.UserName + System.Environment.NewLine + StringLookup.GetString(-1377276021) + System.Globalization.RegionInfo.CurrentRegion.EnglishName + System.Environment.NewLine + StringLookup.GetString(-1377259270) + GetVersionText() + System.Environment.NewLine + StringLookup.GetString(-1377259285) + DescribeMode(imageMode) + System.Environment.NewLine + StringLookup.GetString(-1377259235) + serialNumber + StringLookup.GetString(-1377255801) + System.Environment.NewLine + StringLookup.GetString(-1377259212) + serialUnknown.ToString() + System.Environment.NewLine + StringLookup.GetString(-1377259232) + extendedReport.ToString() + System.Environment.NewLine + StringLookup.GetString(-1377259172) + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + System.Environment.NewLine + StringLookup.GetString(-1377259192) + System.Reflection.Assembly.GetEntryAssembly().GetName().Name + System.Environment.NewLine + StringLookup.GetString(-1377259192) + System.AppDomain.CurrentDomain.FriendlyName;
            // The prefixed Base64 text is sent as ASCII to the report store with announce set; the
            // store's answer is not used.
            using (System.IO.MemoryStream payload = new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(StringLookup.GetString(-1377259137) + FirmwareUpdater.Crypto.Encrypt(body)))) {
                System.IO.MemoryStream result;
                DiagnosticReporter.TransformStreamKeyed(payload, out result, fileName, true, false, false, true);
            }
        } catch (System.Exception ex) {
            Log(ex.Message);
            Log(StringLookup.GetString(-1377279292) + ex.ToString());
        }
    }
    /// <summary>
    /// Adds the line to the log text, the report text or both, and always raises LogMessage with
    /// it.
    /// </summary>
    private static void Report(string text, bool toLog, bool toReport) {
        if (toLog) {
            AppendLog(TakeLog() + text + System.Environment.NewLine);
        }
        if (toReport) {
            AppendReport(TakeReport() + text + System.Environment.NewLine);
        }
        Log(text);
    }
    /// <summary>
    /// Leading zeros are trimmed and the first four characters parsed; a serial too short for that
    /// makes Substring throw, which is logged and gives false.
    /// </summary>
    public static bool IsUpdateRequired() {
        bool required = false;
        try {
            double serial = AppPaths.ParseNumber(device.GetSerialNumber().TrimStart(new char[]{'0'}).Substring(0, 4));
            double minimum = 0d;
            // Analyzers with options need at least 3; other analyzers and generators need at least
            // 1.11 unless their parsed serial value is on the matching skip list.
            if (device.IsNotGenerator(false)) {
                if (device.SupportsOptions()) {
                    minimum = 3d;
                } else {
                    minimum = 1.11;
                    if (analyzerSkipVersions.Contains(serial)) {
                        return false;
                    }
                }
            } else {
                minimum = 1.11;
                if (generatorSkipVersions.Contains(serial)) {
                    return false;
                }
            }
            required = device.IsSerialAtLeast(minimum);
        } catch (System.Exception ex) {
            LogException(ex);
        }
        return required;
    }
    internal static void ResetState() {
        // Clears what OnDeviceChanged matched on, so the device must report its model and start
        // address again before the next match; deviceMode and blockSize are kept.
        deviceStartAddress = 0u;
        matched = false;
        deviceModel = string.Empty;
    }
    private static bool IsImageNewer() {
        // True when the device is not yet at the image's version; a serial equal to a fixed lookup
        // value gives false, and a version that fails to parse is logged and gives false.
        bool newer = false;
        try {
            if (device.GetSerialNumber() != StringLookup.GetString(-1377259166)) {
                newer = !device.IsSerialAtLeast(double.Parse(versionText, System.Globalization.CultureInfo.InvariantCulture));
            }
        } catch (System.Exception ex) {
            newer = false;
            Log(StringLookup.GetString(-1377259160) + ex.ToString());
        }
        return newer;
    }
    internal static void AddProgressChanged(System.EventHandler handler) {
        ProgressChanged += handler;
    }
    internal static void RemoveProgressChanged(System.EventHandler handler) {
        ProgressChanged -= handler;
    }
    private static void OnProgressChanged(ValueEventArgs<string> args) {
        // The delegate is copied first so a handler removed on another thread between the check
        // and the call cannot leave it null.
        System.EventHandler handler = ProgressChanged;
        if (handler != null) {
            handler(null, args);
        }
    }
    /// <summary>
    /// Sorts one device reply; the first test that fits handles it and returns, so the order of
    /// tests matters. Only LogEventArgs carry text; other arguments give an empty string, which
    /// fits none of them.
    /// </summary>
    private static void OnDeviceReply(object sender, System.EventArgs e) {
        if (device == null) {
            return;
        }
        string reply = string.Empty;
        if (e is LogEventArgs) {
            reply = ((LogEventArgs)e).GetText();
        }
        if (reply.Contains(StringLookup.GetString(-1377259087))) {
            Log(StringLookup.GetString(-1377259100) + reply);
            return;
        }
        if (reply.StartsWith(StringLookup.GetString(-1377259070)) && reply.Contains(StringLookup.GetString(-1377259038))) {
            // The mode character sits five places after the start of the key inside the reply.
            deviceMode = reply[reply.IndexOf(StringLookup.GetString(-1377259038)) + 5];
            Log(StringLookup.GetString(-1377257962) + DescribeMode(deviceMode));
            return;
        }
        if (reply.StartsWith(StringLookup.GetString(-1377259038))) {
            deviceMode = reply[5];
            Log(StringLookup.GetString(-1377257962) + DescribeMode(deviceMode));
            return;
        }
        // Model reply: the model is the text from the sixth character on; its prefix picks 512 or
        // 1024 byte blocks, and an unknown prefix keeps the previous block size (512 at start) and
        // is logged.
        if (reply.Length >= 10 && reply.Contains(StringLookup.GetString(-1377255892))) {
            deviceModel = reply.Substring(5);
            if (deviceModel.StartsWith(StringLookup.GetString(-1377257976))) {
                blockSize = 512;
            } else if (deviceModel.StartsWith(StringLookup.GetString(-1377257926)) || deviceModel.StartsWith(StringLookup.GetString(-1377257940))) {
                blockSize = 1024;
            } else {
                Log(StringLookup.GetString(-1377257892));
            }
            packetSize = blockSize + 10;
            Log(StringLookup.GetString(-1377257825) + blockSize.ToString() + StringLookup.GetString(-1377257803) + packetSize.ToString() + StringLookup.GetString(-1377256983));
            return;
        }
        if (reply.Length >= 8) {
            if (reply.Contains(StringLookup.GetString(-1377257809)) || reply.Contains(StringLookup.GetString(-1377257774))) {
                // Text from the sixth character is parsed as hex; Convert.ToUInt32 with base 16
                // throws FormatException on anything else, and that leaves this handler.
                deviceStartAddress = System.Convert.ToUInt32(reply.Substring(5), 16);
                return;
            }
        }
        if (reply.Contains(StringLookup.GetString(-1377257767))) {
            // The fourth space-separated word, when present, is handed to SetReply.
            string[] parts = reply.Split(new char[]{' '});
            if (parts.Length > 3) {
                device.SetReply(parts[3]);
            }
            Log(reply);
            return;
        }
        if (reply.Length >= 3 && reply.Substring(0, 3) == StringLookup.GetString(-1377257740)) {
            // The serial is the 16 characters after the 3-character prefix when the reply has at
            // least 19; if the mainboard serial is still shorter than 16, a fixed value is set
            // instead.
            if (reply.Length >= 19) {
                device.SetSerialNumber(reply.Substring(3, 16));
            }
            if (device.GetMainboardSerial().Length < 16) {
                device.SetSerialNumber(StringLookup.GetString(-1377257734));
            }
            serialNumber = device.GetMainboardSerial();
            serialUnknown = false;
            Log(StringLookup.GetString(-1377257747) + device.GetMainboardSerial());
            return;
        }
        if (reply.Length >= 18 && reply.Contains(StringLookup.GetString(-1377257703))) {
            flashConfirmed = true;
            Report(StringLookup.GetString(-1377257666), false, true);
        }
    }
    /// <summary>
    /// On each device change, first tries to match the device, then, once an image is loaded and no
    /// upload has started, decides whether to upload. finished is then set and the state reset, so
    /// each match leads to at most one upload attempt.
    /// </summary>
    private static void OnDeviceChanged(object sender, System.EventArgs e) {
        if (device == null) {
            return;
        }
        // Models with one prefix need both a known mode and a start address to match; others need
        // the start address only.
        if (!matched && !string.IsNullOrEmpty(deviceModel)) {
            if (deviceModel.StartsWith(StringLookup.GetString(-1377257644))) {
                matched = deviceMode != '?' && deviceStartAddress != 0u;
            } else {
                matched = deviceStartAddress != 0u;
            }
            if (matched) {
                Report(StringLookup.GetString(-1377257661), false, true);
            }
        }
        if (matched && !uploadStarted && imageLoaded) {
            bool compatible = true;
            // A known device mode must equal the image mode, except that an image in mode '0' is
            // accepted by a device in mode '8'; an unknown mode is logged and not checked.
            if (deviceMode != '?') {
                compatible = deviceMode == imageMode;
                if (!compatible && imageMode == '0') {
                    Log(StringLookup.GetString(-1377257627));
                    compatible = IsStatusEight();
                }
            } else {
                Log(StringLookup.GetString(-1377257590));
            }
            if (compatible) {
                compatible = deviceModel == imageModel;
            }
            // An image starting at byte 8192 needs a device start address of 4096; & evaluates
            // both sides.
            if (deviceStartAddress == startAddress / 2u & compatible) {
                Report(StringLookup.GetString(-1377257514), false, true);
                UploadImage();
            } else {
                Report(StringLookup.GetString(-1377257480), false, true);
            }
            finished = true;
            ResetState();
        }
    }
    public static void AddLogMessage(System.EventHandler handler) {
        LogMessage += handler;
    }
    public static void RemoveLogMessage(System.EventHandler handler) {
        LogMessage -= handler;
    }
    private static void OnLogMessage(LogEventArgs args) {
        System.EventHandler handler = LogMessage;
        if (handler != null) {
            handler(null, args);
        }
    }
    private static void Log(string text) {
        OnLogMessage(new LogEventArgs(text));
    }
    private static void LogException(System.Exception ex) {
        Log(StringLookup.GetString(-1377279292) + ex.ToString());
    }
    /// <summary>
    /// Password-based encryption for the diagnostic report; the output is Base64 of a 32-byte salt,
    /// a 32-byte IV and the ciphertext.
    /// </summary>
    public static class Crypto {
        /// <summary>
        /// The key is 32 bytes from Rfc2898DeriveBytes with 1000 iterations over password and salt;
        /// the cipher is Rijndael with a 256-bit block in CBC mode with PKCS7 padding, which is why
        /// the IV is 32 bytes.
        /// </summary>
        private static string EncryptWithPassword(string plainText, string password) {
            byte[] salt = GenerateSalt();
            byte[] iv = GenerateSalt();
            byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            using (System.Security.Cryptography.Rfc2898DeriveBytes derive = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, 1000)) {
                byte[] key = derive.GetBytes(32);
                using (System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged()) {
                    rijndael.BlockSize = 256;
                    rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
                    rijndael.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                    using (System.Security.Cryptography.ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv))
                    using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                    using (System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(memory, encryptor, System.Security.Cryptography.CryptoStreamMode.Write)) {
                        crypto.Write(plainBytes, 0, plainBytes.Length);
                        crypto.FlushFinalBlock();
                        // Salt and IV go first, unencrypted, so DecryptText can derive the same
                        // key and start the same chain.
                        byte[] result = salt.Concat(iv).ToArray().Concat(memory.ToArray()).ToArray();
                        memory.Close();
                        crypto.Close();
                        return System.Convert.ToBase64String(result);
                    }
                }
            }
        }
        public static string Encrypt(string plainText) {
            return EncryptWithPassword(plainText, StringLookup.GetString(-1377257205));
        }
        /// <summary>
        /// Reverses EncryptWithPassword: bytes 0 to 31 are the salt, 32 to 63 the IV, the rest
        /// ciphertext. PKCS7 output is never shorter than the plain text, so a buffer of the
        /// ciphertext's length is enough, and only the bytes read are decoded.
        /// </summary>
        internal static string DecryptText(string cipherText, string password) {
            byte[] all = System.Convert.FromBase64String(cipherText);
            byte[] salt = all.Take(32).ToArray();
            byte[] iv = all.Skip(32).Take(32).ToArray();
            byte[] cipherBytes = all.Skip(64).Take(all.Length - 64).ToArray();
            using (System.Security.Cryptography.Rfc2898DeriveBytes derive = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, 1000)) {
                byte[] key = derive.GetBytes(32);
                using (System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged()) {
                    rijndael.BlockSize = 256;
                    rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
                    rijndael.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                    using (System.Security.Cryptography.ICryptoTransform decryptor = rijndael.CreateDecryptor(key, iv))
                    using (System.IO.MemoryStream memory = new System.IO.MemoryStream(cipherBytes))
                    using (System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(memory, decryptor, System.Security.Cryptography.CryptoStreamMode.Read)) {
                        byte[] plainBytes = new byte[cipherBytes.Length];
                        int count = crypto.Read(plainBytes, 0, plainBytes.Length);
                        memory.Close();
                        crypto.Close();
                        return System.Text.Encoding.UTF8.GetString(plainBytes, 0, count);
                    }
                }
            }
        }
        /// <summary>
        /// Fills 32 bytes from RNGCryptoServiceProvider; used for both the salt and the IV.
        /// </summary>
        internal static byte[] GenerateSalt() {
            byte[] salt = new byte[32];
            using (System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider()) {
                random.GetBytes(salt);
            }
            return salt;
        }
    }
}
