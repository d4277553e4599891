/*
 * Stand-in for the device: a plain simulated analyzer behind a pseudo-terminal that shows up as a
 * USB serial port (/dev/ttyUSB<n>, registered the way the USB driver registers it). It is not the
 * device's firmware: it reads the commands the driver frames and answers from its own state in
 * the formats written down in stubs/README.md. Hidden command and reply keys come from the
 * project's StringLookup stand-in, so both sides agree without decoding anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

internal sealed class DeviceSimulator : IDisposable
{
	[DllImport("libc", SetLastError = true)]
	private static extern int posix_openpt(int flags);

	[DllImport("libc")]
	private static extern int grantpt(int fd);

	[DllImport("libc")]
	private static extern int unlockpt(int fd);

	[DllImport("libc")]
	private static extern IntPtr ptsname(int fd);

	[DllImport("libc")]
	private static extern int open(string path, int flags);

	[DllImport("libc")]
	private static extern int read(int fd, byte[] buffer, IntPtr count);

	[DllImport("libc")]
	private static extern int write(int fd, byte[] buffer, IntPtr count);

	[DllImport("libc")]
	private static extern int close(int fd);

	[DllImport("libc")]
	private static extern int symlink(string target, string path);

	private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

	private static readonly string Registered = StringLookup.GetString(-1377236906);

	private readonly int master;

	private readonly int slave;

	private readonly string registryKey;

	private readonly Thread reader;

	private readonly Thread streamer;

	private volatile bool running = true;

	private readonly object sync = new object();

	private List<byte> input = new List<byte>();

	private Random random = new Random();

	public string PortName { get; private set; }

	public string Firmware = "03.45";

	public byte Options = 0xE0;

	public bool Unlocked;

	public double Start = 400.0;

	public double Step = 0.09;

	public int Points = 112;

	public double Top = -10.0;

	public double Bottom = -120.0;

	public byte Mode;

	public byte Dsp;

	public byte InputPath;

	public byte Hold;

	public double CableLoss;

	public double Signal = 405.0;

	public double SignalLevel = -40.0;

	public bool Streaming;

	public bool Bootloader;

	public byte CoarseCode = 181;

	public byte FineCode;

	public byte[] Challenge;

	/// <summary>
	/// The capacitor code at which the calibration carrier sits on its target, and how far off the
	/// carrier sits beyond that, in MHz.
	/// </summary>
	public byte TrueCode = 5;

	public double CarrierOffset;

	private double carrierTarget = 540.0;

	/// <summary>
	/// The label key of the main model: MODEL_WSUB1G_PLUS, or MODEL_RFGEN for a generator.
	/// </summary>
	public int ModelLabel = -1377229467;

	public readonly List<string> Commands = new List<string>();

	public readonly byte[] Memory = new byte[512 * 4096];

	public DeviceSimulator()
	{
		master = posix_openpt(2 | 0x100);
		grantpt(master);
		unlockpt(master);
		string pts = Marshal.PtrToStringAnsi(ptsname(master));
		slave = open(pts, 2 | 0x100);
		for (int n = 10; PortName == null; n++)
		{
			string name = "/dev/ttyUSB" + n;
			if (symlink(pts, name) == 0)
			{
				PortName = name;
			}
		}
		registryKey = Registered + "\\" + Path.GetFileName(PortName);
		using (RegistryKey device = Registry.LocalMachine.CreateSubKey(registryKey))
		{
			device.SetValue(StringLookup.GetString(-1377236782), PortName);
			using (RegistryKey parameters = device.CreateSubKey(StringLookup.GetString(-1377236743)))
			{
				parameters.SetValue(StringLookup.GetString(-1377236719), PortName);
			}
		}
		for (int i = 0; i < Memory.Length; i++)
		{
			Memory[i] = 0xFF;
		}
		StoreRecord(256, 1, "GARAGE", 3, 40);
		Memory[4096] = 0x5A;
		reader = new Thread(Read) { IsBackground = true };
		reader.Start();
		streamer = new Thread(Stream) { IsBackground = true };
		streamer.Start();
	}

	public void Dispose()
	{
		running = false;
		close(master);
		close(slave);
		File.Delete(PortName);
		try
		{
			Registry.LocalMachine.DeleteSubKeyTree(registryKey);
		}
		catch (ArgumentException)
		{
		}
	}

	private void Send(byte[] bytes)
	{
		lock (sync)
		{
			write(master, bytes, (IntPtr)bytes.Length);
		}
	}

	public void SendLine(string line)
	{
		Send(Latin1.GetBytes(line + "\r\n"));
	}

	private static string Number(double value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	private void Read()
	{
		byte[] buffer = new byte[4096];
		while (running)
		{
			int count = read(master, buffer, (IntPtr)buffer.Length);
			if (count <= 0)
			{
				Thread.Sleep(20);
				continue;
			}
			for (int i = 0; i < count; i++)
			{
				input.Add(buffer[i]);
			}
			try
			{
				while (TakeCommand())
				{
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
				input.Clear();
			}
		}
	}

	/// <summary>
	/// One framed command: the frame key, a length char (payload length + 2), the payload.
	/// </summary>
	private bool TakeCommand()
	{
		string text = Latin1.GetString(input.ToArray());
		string header = StringLookup.GetString(-1377238497);
		int at = text.IndexOf(header);
		if (at < 0 || text.Length < at + header.Length + 1)
		{
			return false;
		}
		int length = text[at + header.Length] - 2;
		if (text.Length < at + header.Length + 1 + length)
		{
			return false;
		}
		string payload = text.Substring(at + header.Length + 1, length);
		input.RemoveRange(0, at + header.Length + 1 + length);
		lock (Commands)
		{
			Commands.Add(payload);
		}
		Answer(payload);
		return true;
	}

	private static bool Is(string payload, int key)
	{
		return payload.StartsWith(StringLookup.GetString(key));
	}

	private void Answer(string payload)
	{
		if (Is(payload, -1377235870) || Is(payload, -1377235823))
		{
			Greet();
		}
		else if (Is(payload, -1377232498))
		{
			Challenge = new byte[8];
			random.NextBytes(Challenge);
			SendLine("#CH:" + BitConverter.ToString(Challenge).Replace("-", string.Empty));
		}
		else if (Is(payload, -1377232444))
		{
			CheckUnlock(payload.Substring(11));
		}
		else if (Is(payload, -1377291112))
		{
			Bootloader = true;
			Streaming = false;
			SendLine(StringLookup.GetString(-1377255892) + "SIM;");
		}
		else if (payload.StartsWith("$E"))
		{
			SendLine(StringLookup.GetString(-1377257148) + ((byte)payload[2]).ToString(StringLookup.GetString(-1377257142)));
		}
		else if (payload.StartsWith("$BT"))
		{
			SendMemory(BitConverter.ToUInt32(Latin1.GetBytes(payload.Substring(5, 4)), 0), (byte)payload[4]);
		}
		else if (payload.StartsWith("$BP"))
		{
			SendLine(payload[3] == 255 ? "(done!)" : "(once!)");
		}
		else if (payload.StartsWith("$CW"))
		{
			CoarseCode = (byte)payload[3];
			FineCode = (byte)payload[4];
			SendCarrier();
		}
		else if (Is(payload, -1377235073) || Is(payload, -1377235100))
		{
			carrierTarget = Is(payload, -1377235073) ? 540.0 : string.CompareOrdinal(Firmware, "03.33") >= 0 ? 525.0 : 560.0;
			SendCarrier();
		}
		else if (Is(payload, -1377234995) || Is(payload, -1377234957))
		{
			SendLine(StringLookup.GetString(-1377235911));
		}
		else if (Is(payload, -1377229631))
		{
			Dsp = byte.Parse(payload.Substring(11), CultureInfo.InvariantCulture);
			SendSettings();
		}
		else if (Is(payload, -1377229578))
		{
			InputPath = byte.Parse(payload.Substring(11), CultureInfo.InvariantCulture);
			SendSettings();
		}
		else if (Is(payload, -1377235759))
		{
			Points = payload[11] * 16 + 16;
			StartStreaming();
		}
		else if (Is(payload, -1377235800))
		{
			Points = Math.Min(254, payload[11] * 256 + payload[12]);
			StartStreaming();
		}
		else if (Is(payload, -1377231680) || Is(payload, -1377231532))
		{
			StartStreaming();
		}
		else if (Is(payload, -1377235770) || Is(payload, -1377235764))
		{
			Hold = (byte)(Is(payload, -1377235770) ? TraceKind.MaxHold : TraceKind.Normal);
			SendSettings();
		}
		else if (Is(payload, -1377235596))
		{
			CableLoss = (sbyte)payload[11];
			SendSettings();
		}
		else if (Is(payload, -1377235828))
		{
			Streaming = false;
		}
	}

	private enum TraceKind : byte
	{
		Normal = 0,
		MaxHold = 4
	}

	private void StartStreaming()
	{
		SendSettings();
		Streaming = true;
	}

	/// <summary>
	/// "#MF:" the calibration carrier's frequency in MHz; each code step moves it down 1 kHz.
	/// </summary>
	private void SendCarrier()
	{
		SendLine("#MF:" + Number(carrierTarget + (TrueCode - FineCode) * 0.001 + CarrierOffset));
	}

	/// <summary>
	/// A channel record at the frame: the 32-byte header, then sweeps of blocks (64 bytes unless
	/// given) whose levels fall from -20 dBm by 0.5 dB per point and by 1 dB per sweep. Blocks fill
	/// the first frame up to byte 4000 and the following frames whole, the way the driver reads them;
	/// that layout holds for 64-byte blocks, so a longer block suits a record of one sweep.
	/// </summary>
	public void StoreRecord(int frame, byte number, string name, ushort sweeps, ushort points, ushort length = 64)
	{
		int header = frame * 4096;
		Array.Clear(Memory, header, 32);
		Memory[header] = 1;
		Memory[header + 1] = number;
		BitConverter.GetBytes(sweeps).CopyTo(Memory, header + 2);
		BitConverter.GetBytes(length).CopyTo(Memory, header + 4);
		BitConverter.GetBytes(points).CopyTo(Memory, header + 6);
		Memory[header + 8] = 10;
		BitConverter.GetBytes((uint)(Start * 1000)).CopyTo(Memory, header + 9);
		BitConverter.GetBytes((uint)(Step * 1000000)).CopyTo(Memory, header + 13);
		BitConverter.GetBytes((ushort)32).CopyTo(Memory, header + 17);
		Encoding.ASCII.GetBytes(name).CopyTo(Memory, header + 19);
		int at = header + 32;
		for (int sweep = 0; sweep < sweeps; sweep++)
		{
			if (at % 4096 == 4000)
			{
				at += 96;
			}
			Memory[at] = 0;
			Memory[at + 1] = (byte)(length / 16);
			for (int point = 0; point < points; point++)
			{
				Memory[at + 2 + point] = (byte)(40 + point + 2 * sweep);
			}
			at += length;
		}
	}

	private void Greet()
	{
		SendLine("#ID:" + Firmware + "," + StringLookup.GetString(ModelLabel) + "," + StringLookup.GetString(-1377229404) + ",0,0.05,6100");
		SendSettings();
		SendLine("#SN:" + StringLookup.GetString(-1377268609) + "00042");
		SendLine("#SNE:" + StringLookup.GetString(-1377268609) + "00043");
		SendOptions();
	}

	public void SendSettings()
	{
		SendLine("#CFG:" + string.Join(",", Number(Start), Number(Step), Points.ToString(CultureInfo.InvariantCulture), Number(Top), Number(Bottom), Mode, Dsp, InputPath, Hold, Number(CableLoss)));
	}

	private void SendOptions()
	{
		SendLine("#OPT:" + Options.ToString("X2") + "," + (Unlocked ? "1" : "0"));
	}

	/// <summary>
	/// Undoes the XORs of an unlock response and checks its CRC. The simulated device holds no
	/// option keys, so even a well-formed response leaves its options as they are.
	/// </summary>
	private void CheckUnlock(string response)
	{
		byte seed = (byte)(response[2] ^ 0x55);
		StringBuilder plain = new StringBuilder();
		for (int i = 3; i < response.Length; i++)
		{
			plain.Append((char)(response[i] ^ seed));
		}
		string text = plain.ToString();
		string tag = StringLookup.GetString(-1377232420);
		bool wellFormed = Challenge != null && text.StartsWith(tag) && text.Length == tag.Length + 9;
		if (wellFormed)
		{
			byte[] payload = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				payload[i] = (byte)(text[tag.Length + 1 + i] ^ Challenge[i]);
			}
			wellFormed = new Crc16Calculator().ComputeChecksum(payload, 0) == (response[0] | response[1] << 8);
		}
		Console.Error.WriteLine(wellFormed ? "unlock response well formed, no key matches" : "unlock response corrupt");
		SendOptions();
	}

	/// <summary>
	/// "$M", the address (4 bytes, little-endian), the size byte, then (size + 1) * 16 bytes.
	/// </summary>
	private void SendMemory(uint address, byte size)
	{
		int length = (size + 1) * 16;
		byte[] frame = new byte[7 + length + 2];
		frame[0] = (byte)'$';
		frame[1] = (byte)'M';
		BitConverter.GetBytes(address).CopyTo(frame, 2);
		frame[6] = size;
		Array.Copy(Memory, address, frame, 7, length);
		frame[frame.Length - 2] = 13;
		frame[frame.Length - 1] = 10;
		Send(frame);
	}

	/// <summary>
	/// A level at each point: noise near -100 dBm and the carrier on the point nearest to it.
	/// </summary>
	public double LevelAt(double frequency)
	{
		double level = -100.0 + random.NextDouble() * 2.0;
		if (Math.Abs(frequency - Signal) <= Step / 2)
		{
			level = SignalLevel;
		}
		return Math.Max(-127.0, Math.Min(0.0, level));
	}

	/// <summary>
	/// "$S", the point count + 1, one byte per point holding the level in negative half dB.
	/// </summary>
	public void SendSweep()
	{
		byte[] frame = new byte[Points + 5];
		frame[0] = (byte)'$';
		frame[1] = (byte)'S';
		frame[2] = (byte)(Points + 1);
		for (int i = 0; i < Points; i++)
		{
			frame[3 + i] = (byte)Math.Round(-2.0 * LevelAt(Start + Step * i));
		}
		frame[Points + 3] = 13;
		frame[Points + 4] = 10;
		Send(frame);
	}

	private void Stream()
	{
		while (running)
		{
			Thread.Sleep(100);
			if (Streaming)
			{
				SendSweep();
			}
		}
	}

	private static void Main()
	{
		DeviceSimulator device = new DeviceSimulator();
		device.ModelLabel = int.Parse(Environment.GetEnvironmentVariable("DEVICE_MODEL") ?? device.ModelLabel.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		device.Firmware = Environment.GetEnvironmentVariable("DEVICE_FIRMWARE") ?? device.Firmware;
		Console.WriteLine(device.PortName);
		Console.Out.Flush();
		Thread.Sleep(Timeout.Infinite);
	}
}
