/*
 * The wizard's services: where its data lives, the online checks at start-up and what the server
 * answered, the firmware catalogue, offline firmware files, message boxes, help and web pages, and
 * downloads. Every request goes to the server named by the environment setting UPGRADE_SERVER
 * (default http://127.0.0.1:8765/); stubs/server stands in for it.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

internal static class AppPaths
{
    public enum MessageFlags
    {
        Question,
        Exclamation,
        Error,
        ApplicationModal
    }

    public enum ProductKind
    {
        RFETOUCH_SOFTWARE,
        RFEWIN_SOFTWARE
    }

    /// <summary>
    /// What the firmware catalogue or an offline file delivered, and the last service message.
    /// </summary>
    public static class Assets
    {
        public static string Message = string.Empty;

        public static Image Picture;

        public static byte[] FirmwareImage;

        public static byte[] Document;

        public static Image UpdatePreview;
    }

    /// <summary>
    /// The header end that every firmware image carries (see FirmwareUpdater.ParseImage).
    /// </summary>
    private static readonly byte[] HeaderEnd = Encoding.ASCII.GetBytes("#HDR_END\u001a");

    private static bool offline;

    private static bool offlineFileAccepted;

    private static string offlineVersion = string.Empty;

    private static bool upgradeAvailable;

    private static bool licensing;

    private static bool reportRequested;

    private static bool blocked;

    private static bool warn;

    public static string ServerBase()
    {
        string server = Environment.GetEnvironmentVariable("UPGRADE_SERVER");
        return string.IsNullOrEmpty(server) ? "http://127.0.0.1:8765/" : server.TrimEnd('/') + "/";
    }

    private static string ToolVersion()
    {
        return Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }

    /// <summary>
    /// The machine's id: /etc/machine-id where it exists, else the machine name.
    /// </summary>
    public static string GetMachineId()
    {
        try
        {
            return File.ReadAllText("/etc/machine-id").Trim();
        }
        catch (Exception)
        {
            return Environment.MachineName;
        }
    }

    /// <summary>
    /// The data folder, created on first use.
    /// </summary>
    public static string GetDataFolder()
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Assembly.GetExecutingAssembly().GetName().Name);
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static void SetOffline(bool value)
    {
        offline = value;
    }

    /// <summary>
    /// True in offline mode until an offline firmware file has been accepted.
    /// </summary>
    public static bool NeedsOfflineFile()
    {
        return offline && !offlineFileAccepted;
    }

    public static bool IsUpgradeAvailable()
    {
        return upgradeAvailable;
    }

    public static bool IsLicensingEnabled()
    {
        return licensing;
    }

    public static bool IsReportRequested()
    {
        return reportRequested;
    }

    public static bool IsBlocked()
    {
        return blocked;
    }

    public static bool HasWarning()
    {
        return warn;
    }

    private static string Get(string path)
    {
        using (WebClient client = new WebClient())
        {
            client.Encoding = Encoding.UTF8;
            return client.DownloadString(ServerBase() + path);
        }
    }

    /// <summary>
    /// The start-up check: the server's answer "name=value" per line sets the flags; message is
    /// handed back. False when the server cannot be reached.
    /// </summary>
    public static bool CheckStatus(out string text)
    {
        text = string.Empty;
        try
        {
            foreach (string line in Get("status?machine=" + Uri.EscapeDataString(GetMachineId()) + "&version=" + ToolVersion()).Split('\n'))
            {
                string[] pair = line.Trim().Split(new char[] { '=' }, 2);
                bool on = pair.Length == 2 && pair[1] == "1";
                switch (pair[0])
                {
                case "upgrade":
                    upgradeAvailable = on;
                    break;
                case "license":
                    licensing = on;
                    break;
                case "report":
                    reportRequested = on;
                    break;
                case "blocked":
                    blocked = on;
                    break;
                case "warn":
                    warn = on;
                    break;
                case "message":
                    text = pair.Length == 2 ? pair[1] : string.Empty;
                    break;
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            text = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// The check for a newer version of this tool: when the software catalogue names a newer
    /// version, the update dialog offers it.
    /// </summary>
    public static bool CheckToolUpdate(out string text)
    {
        text = string.Empty;
        try
        {
            DataSet software = new DataSet();
            software.ReadXml(new StringReader(Get("software?version=" + ToolVersion())));
            DataRow row = software.Tables[StringLookup.GetString(-1377281201)].Rows[0];
            Assets.UpdatePreview = ToImage(row, "picture");
            if (new Version(row[StringLookup.GetString(-1377281040)].ToString()) > new Version(ToolVersion()))
            {
                text = row[StringLookup.GetString(-1377281040)].ToString();
                using (UpdateDialog dialog = new UpdateDialog(software, ProductKind.RFEWIN_SOFTWARE))
                {
                    dialog.AddStatusHandler((sender, e) => AppLog.Write(((ValueEventArgs<string>)e).GetValue()));
                    dialog.ShowDialog();
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            text = ex.Message;
            return false;
        }
    }

    private static byte[] ToBytes(DataRow row, string column)
    {
        return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.FromBase64String((string)row[column]) : null;
    }

    private static Image ToImage(DataRow row, string column)
    {
        byte[] bytes = ToBytes(row, column);
        return bytes == null ? null : Image.FromStream(new MemoryStream(bytes));
    }

    /// <summary>
    /// Fills the catalogue for the edition and serial: one row with the notes, the version and the
    /// download page; the firmware image, picture and document go to Assets. In offline mode the
    /// row is made from the accepted offline file instead.
    /// </summary>
    public static bool LoadCatalogue(DataSet data, string editionKey, string serial)
    {
        try
        {
            if (offline)
            {
                DataTable table = data.Tables.Add(StringLookup.GetString(-1377281201));
                foreach (int column in new int[] { -1377281154, -1377281101, -1377281040, -1377269164 })
                {
                    table.Columns.Add(StringLookup.GetString(column));
                }
                table.Rows.Add(DBNull.Value, DBNull.Value, offlineVersion, DBNull.Value);
                return Assets.FirmwareImage != null;
            }
            data.ReadXml(new StringReader(Get("catalogue?edition=" + Uri.EscapeDataString(editionKey) + "&serial=" + Uri.EscapeDataString(serial))));
            DataRow row = data.Tables[StringLookup.GetString(-1377281201)].Rows[0];
            Assets.FirmwareImage = ToBytes(row, "image");
            Assets.Document = ToBytes(row, "document");
            Assets.Picture = ToImage(row, "picture");
            return Assets.FirmwareImage != null;
        }
        catch (Exception ex)
        {
            Assets.Message = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Loads an offline firmware file; it is accepted when it carries a firmware header, and then
    /// counts as the available upgrade. Its name becomes the version shown.
    /// </summary>
    public static bool LoadOfflineFile(string path)
    {
        try
        {
            byte[] image = File.ReadAllBytes(path);
            for (int i = 0; i + HeaderEnd.Length <= Math.Min(image.Length, 500 + HeaderEnd.Length); i++)
            {
                int j = 0;
                while (j < HeaderEnd.Length && image[i + j] == HeaderEnd[j])
                {
                    j++;
                }
                if (j == HeaderEnd.Length)
                {
                    Assets.FirmwareImage = image;
                    offlineVersion = Path.GetFileNameWithoutExtension(path);
                    Assets.Message = path + ": accepted";
                    offlineFileAccepted = upgradeAvailable = true;
                    return true;
                }
            }
            Assets.Message = path + ": no firmware header";
        }
        catch (Exception ex)
        {
            Assets.Message = ex.Message;
        }
        return false;
    }

    /// <summary>
    /// Notes travel as base64 UTF-8 text.
    /// </summary>
    public static string DecodeMessage(string encoded)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
    }

    public static double ParseNumber(string version)
    {
        return double.Parse(version, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Bytes as upper-case hex text.
    /// </summary>
    public static string ToHex(byte[] bytes)
    {
        return BitConverter.ToString(bytes).Replace("-", string.Empty);
    }

    /// <summary>
    /// A message box; true for OK or Yes. For scripted runs the environment setting
    /// MESSAGE_ANSWER (ok, yes, no, cancel) answers it without showing it.
    /// </summary>
    public static bool ShowMessage(string text, IWin32Window owner, MessageFlags flags, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool option, MessageBoxDefaultButton defaultButton)
    {
        AppLog.Write(caption + ": " + text);
        string answer = Environment.GetEnvironmentVariable("MESSAGE_ANSWER");
        if (!string.IsNullOrEmpty(answer))
        {
            return answer == "ok" || answer == "yes";
        }
        if (icon == MessageBoxIcon.None)
        {
            icon = flags == MessageFlags.Question ? MessageBoxIcon.Question : flags == MessageFlags.Exclamation ? MessageBoxIcon.Exclamation : flags == MessageFlags.Error ? MessageBoxIcon.Error : MessageBoxIcon.None;
        }
        DialogResult result = MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        return result == DialogResult.OK || result == DialogResult.Yes;
    }

    /// <summary>
    /// Opens a help topic on the server, or a web page, through the shell; it is logged either way.
    /// Mono's shell finds the desktop's opener (xdg-open) but does not start it, so where the shell
    /// fails the target goes to that opener; where no opener exists the failure is logged.
    /// </summary>
    public static void ShowNotice(string target, IWin32Window owner, string caption, bool helpTopic)
    {
        if (helpTopic)
        {
            target = ServerBase() + "help/" + Uri.EscapeDataString(target);
        }
        AppLog.Write(caption + ": " + target);
        try
        {
            Process.Start(target);
        }
        catch (Exception)
        {
            try
            {
                Process.Start("xdg-open", "\"" + target + "\"");
            }
            catch (Exception ex)
            {
                AppLog.Write(target + ": " + ex.Message);
            }
        }
    }

    public static void ShowWelcomeHelp(IWin32Window owner)
    {
        ShowNotice("welcome", owner, string.Empty, true);
    }

    public static void ShowPurchaseHelp(IWin32Window owner)
    {
        ShowNotice("purchase", owner, string.Empty, true);
    }

    /// <summary>
    /// True when the server is reached over https, so http links need rewriting.
    /// </summary>
    public static bool NeedsUrlRewrite()
    {
        return ServerBase().StartsWith("https:");
    }

    /// <summary>
    /// Downloads a file the server offers under the given name; the referrer goes along as a
    /// header.
    /// </summary>
    public static byte[] DownloadData(string name, out string error, string referrer, bool quiet)
    {
        error = string.Empty;
        try
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Referer] = Uri.EscapeDataString(referrer);
                return client.DownloadData(ServerBase() + "download?name=" + Uri.EscapeDataString(name));
            }
        }
        catch (Exception ex)
        {
            error = ex.Message;
            if (!quiet)
            {
                AppLog.Write(error);
            }
            return null;
        }
    }

    public static bool SaveFile(string name, byte[] data, string path, out string error, bool quiet)
    {
        error = string.Empty;
        try
        {
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception ex)
        {
            error = name + ": " + ex.Message;
            return false;
        }
    }
}
