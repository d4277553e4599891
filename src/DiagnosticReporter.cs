/*
 * Sends reports and log files to the report store and asks the licence store for activations, on
 * the server AppPaths points at (stubs/server stands in for both stores).
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

internal sealed class DiagnosticReporter
{
    public enum StoreResult
    {
        STATUS_OK,
        STATUS_FAILED,
        STATUS_NOT_AUTHORIZED
    }

    private static readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();

    private static StoreResult lastResult = StoreResult.STATUS_OK;

    /// <summary>
    /// The user's e-mail address, offered as the default on the licence page.
    /// </summary>
    private string key;

    private EventHandler logListeners;

    public DiagnosticReporter(string key)
    {
        this.key = key;
    }

    public string GetKey()
    {
        return key;
    }

    public void AddLogListener(EventHandler handler)
    {
        logListeners += handler;
    }

    private void Log(string text)
    {
        logListeners?.Invoke(this, new LogEventArgs(text));
    }

    public static string DequeueMessage()
    {
        string message;
        return Messages.TryDequeue(out message) ? message : null;
    }

    /// <summary>
    /// The environment setting REPORT_VERBOSE=1 keeps failures out of message boxes.
    /// </summary>
    public static bool IsVerbose()
    {
        return Environment.GetEnvironmentVariable("REPORT_VERBOSE") == "1";
    }

    public static StoreResult TakeResult()
    {
        StoreResult result = lastResult;
        lastResult = StoreResult.STATUS_OK;
        return result;
    }

    /// <summary>
    /// Uploads input under the name to the report store, or to the licence store, or, without
    /// upload, fetches what that store holds under the name. output holds the store's answer.
    /// announce queues a message for the wizard's log. A refusal leaves STATUS_NOT_AUTHORIZED for
    /// TakeResult.
    /// </summary>
    public static bool TransformStreamKeyed(Stream input, out MemoryStream output, string name, bool upload, bool reserved, bool licenceStore, bool announce)
    {
        output = new MemoryStream();
        string address = AppPaths.ServerBase() + (licenceStore ? "license/" : "report/") + Uri.EscapeDataString(name);
        try
        {
            using (WebClient client = new WebClient())
            {
                byte[] answer;
                if (upload)
                {
                    MemoryStream body = new MemoryStream();
                    input.CopyTo(body);
                    answer = client.UploadData(address, body.ToArray());
                }
                else
                {
                    answer = client.DownloadData(address);
                }
                output.Write(answer, 0, answer.Length);
            }
            lastResult = StoreResult.STATUS_OK;
            if (announce)
            {
                Messages.Enqueue(name + ": " + Encoding.UTF8.GetString(output.ToArray()));
            }
            return true;
        }
        catch (WebException ex)
        {
            HttpWebResponse response = ex.Response as HttpWebResponse;
            lastResult = response != null && response.StatusCode == HttpStatusCode.Unauthorized ? StoreResult.STATUS_NOT_AUTHORIZED : StoreResult.STATUS_FAILED;
            Messages.Enqueue(name + ": " + ex.Message);
            return false;
        }
    }

    private static bool Send(string subject, string body, IWin32Window owner)
    {
        using (ProgressDialog progress = new ProgressDialog())
        {
            if (owner != null)
            {
                progress.Show(owner);
                Application.DoEvents();
            }
            MemoryStream answer;
            return TransformStreamKeyed(new MemoryStream(Encoding.UTF8.GetBytes(body ?? string.Empty)), out answer, subject, true, false, false, true);
        }
    }

    /// <summary>
    /// Sends a report with the subject and body to the report store, showing progress over the
    /// owner; true once the store has it.
    /// </summary>
    public static bool ShowReportDialog(string subject, string body, IWin32Window owner)
    {
        return Send(subject, body, owner);
    }

    /// <summary>
    /// The start-up report; offline it is not sent.
    /// </summary>
    public bool SendWithDialog(string subject, IWin32Window owner, string body)
    {
        if (AppPaths.NeedsOfflineFile())
        {
            return true;
        }
        bool sent = Send(subject, body, owner);
        Log(subject + (sent ? ": sent" : ": not sent"));
        return sent;
    }

    /// <summary>
    /// Uploads the file to the report store, trying again up to retries times.
    /// </summary>
    public void QueueFileForUpload(string path, int retries)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path) || AppPaths.NeedsOfflineFile())
        {
            return;
        }
        for (int attempt = 0; attempt <= retries; attempt++)
        {
            MemoryStream answer;
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (TransformStreamKeyed(file, out answer, Path.GetFileName(path), true, false, false, false))
                {
                    Log(path + ": uploaded");
                    return;
                }
            }
        }
    }
}
