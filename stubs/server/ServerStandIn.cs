/*
 * Stand-in for the servers the wizard talks to, on 127.0.0.1: the start-up check, the firmware
 * and software catalogues, downloads, the report store and the licence store. It is not the
 * maker's service: it answers from its own state in the formats AppPaths and DiagnosticReporter
 * read. The licence store refuses every request. Catalogue keys and columns come from the
 * project's StringLookup stand-in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

internal sealed class ServerStandIn : IDisposable
{
	private readonly HttpListener listener = new HttpListener();

	public readonly string Address;

	public bool Blocked;

	public bool Warn;

	public bool Licensing = true;

	public bool UpgradeAvailable = true;

	public string FirmwareVersion = "03.46";

	public string ToolVersion = "0.0.0.0";

	public readonly Dictionary<string, byte[]> Reports = new Dictionary<string, byte[]>();

	public ServerStandIn(int port = 8765)
	{
		Address = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Address);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Answer(context);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
				context.Response.StatusCode = 500;
			}
			context.Response.Close();
		}
	}

	private static void Reply(HttpListenerContext context, byte[] body)
	{
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	private static void Reply(HttpListenerContext context, string body)
	{
		Reply(context, Encoding.UTF8.GetBytes(body));
	}

	private void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath.TrimStart('/');
		string name = Uri.UnescapeDataString(path.Substring(path.IndexOf('/') + 1));
		if (path == "status")
		{
			Reply(context, "upgrade=" + (UpgradeAvailable ? 1 : 0) + "\nlicense=" + (Licensing ? 1 : 0) + "\nreport=0\nblocked=" + (Blocked ? 1 : 0) + "\nwarn=" + (Warn ? 1 : 0) + "\nmessage=checked " + context.Request.QueryString["machine"] + "\n");
		}
		else if (path == "catalogue")
		{
			Reply(context, Catalogue(FirmwareVersion, "firmware for " + context.Request.QueryString["edition"], Firmware(FirmwareVersion)));
		}
		else if (path == "software")
		{
			Reply(context, Catalogue(ToolVersion, "tool " + ToolVersion, null));
		}
		else if (path == "download")
		{
			Reply(context, "installer for " + context.Request.QueryString["name"]);
		}
		else if (path.StartsWith("report/") && context.Request.HttpMethod == "POST")
		{
			MemoryStream body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			lock (Reports)
			{
				Reports[name] = body.ToArray();
			}
			Reply(context, "stored");
		}
		else if (path.StartsWith("license/"))
		{
			context.Response.StatusCode = 401;
			Reply(context, "not authorized");
		}
		else if (path.StartsWith("help/"))
		{
			Reply(context, "<html><body>" + WebUtility.HtmlEncode(name) + "</body></html>");
		}
		else
		{
			context.Response.StatusCode = 404;
		}
	}

	/// <summary>
	/// One catalogue row as DataSet XML: full and latest notes (base64), version, download page,
	/// and the image, picture and document as base64.
	/// </summary>
	private static string Catalogue(string version, string notes, byte[] image)
	{
		DataSet data = new DataSet();
		DataTable table = data.Tables.Add(StringLookup.GetString(-1377281201));
		foreach (string column in new string[] { StringLookup.GetString(-1377281154), StringLookup.GetString(-1377281101), StringLookup.GetString(-1377281040), StringLookup.GetString(-1377269164), "image", "picture", "document" })
		{
			table.Columns.Add(column);
		}
		Bitmap picture = new Bitmap(330, 220);
		using (Graphics graphics = Graphics.FromImage(picture))
		{
			graphics.Clear(Color.SteelBlue);
		}
		MemoryStream png = new MemoryStream();
		picture.Save(png, ImageFormat.Png);
		table.Rows.Add(Base64(Encoding.UTF8.GetBytes("All changes up to " + version + ": " + notes)), Base64(Encoding.UTF8.GetBytes("Changes in " + version + ": " + notes)), version, "download page " + version, image == null ? null : Base64(image), Base64(png.ToArray()), Base64(Encoding.UTF8.GetBytes("document for " + notes)));
		StringWriter writer = new StringWriter();
		data.WriteXml(writer);
		return writer.ToString();
	}

	private static string Base64(byte[] bytes)
	{
		return Convert.ToBase64String(bytes);
	}

	/// <summary>
	/// A format-4 firmware image: the header text, the header end, start and end address, a spare
	/// byte, the checksum of the payload (each byte XORed with a running byte counter, summed) and
	/// the format byte, then the payload.
	/// </summary>
	public static byte[] Firmware(string version)
	{
		byte[] payload = new byte[2048];
		for (int i = 0; i < payload.Length; i++)
		{
			payload[i] = (byte)(i * 7);
		}
		uint checksum = 0;
		byte counter = 0;
		foreach (byte b in payload)
		{
			checksum += (uint)(counter++ ^ b);
		}
		string header = "FW;SIMULATED;" + StringLookup.GetString(-1377255892) + "SIM;" + StringLookup.GetString(-1377255793) + "A;" + StringLookup.GetString(-1377255746) + version + StringLookup.GetString(-1377255762) + "#HDR_END\u001a";
		MemoryStream image = new MemoryStream();
		image.Write(Encoding.ASCII.GetBytes(header), 0, header.Length);
		uint start = 0x1000;
		uint end = start + (uint)payload.Length - 1;
		foreach (uint value in new uint[] { start, end })
		{
			image.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
		}
		image.WriteByte(0);
		image.Write(new byte[] { (byte)(checksum >> 24), (byte)(checksum >> 16), (byte)(checksum >> 8), (byte)checksum, 4 }, 0, 5);
		image.Write(payload, 0, payload.Length);
		return image.ToArray();
	}

	private static void Main(string[] args)
	{
		ServerStandIn server = new ServerStandIn(args.Length > 0 ? int.Parse(args[0]) : 8765);
		server.Blocked = Environment.GetEnvironmentVariable("SERVER_BLOCKED") == "1";
		server.Warn = Environment.GetEnvironmentVariable("SERVER_WARN") == "1";
		server.Licensing = Environment.GetEnvironmentVariable("SERVER_LICENSING") != "0";
		server.UpgradeAvailable = Environment.GetEnvironmentVariable("SERVER_UPGRADE") != "0";
		server.FirmwareVersion = Environment.GetEnvironmentVariable("SERVER_FIRMWARE") ?? server.FirmwareVersion;
		server.ToolVersion = Environment.GetEnvironmentVariable("SERVER_TOOL_VERSION") ?? server.ToolVersion;
		Console.WriteLine(server.Address);
		Console.Out.Flush();
		Thread.Sleep(Timeout.Infinite);
	}
}
