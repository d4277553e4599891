/*
 * Checks e-mail addresses against a pattern from StringLookup and sends plain messages over
 * authenticated SMTP, using a password read from an environment variable when the notifier is
 * created.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal sealed class MailNotifier
{
    /// <summary>
    /// Read once per instance; when the variable is missing or empty, SendMail does nothing.
    /// </summary>
    private string password = Environment.GetEnvironmentVariable(StringLookup.GetString(-1377228759));

    public MailNotifier()
    {
    }

    /// <summary>
    /// Any exception from Regex.IsMatch, including one for a null address, is swallowed and gives
    /// false. The message box appears only for a non-matching address when showError is true.
    /// </summary>
    public static bool IsValidEmail(string address, bool showError)
    {
        bool result = false;
        string pattern = StringLookup.GetString(-1377228712);
        try
        {
            if (Regex.IsMatch(address, pattern))
            {
                result = true;
            }
            else if (showError)
            {
                MessageBox.Show(StringLookup.GetString(-1377228514) + address + StringLookup.GetString(-1377228532), StringLookup.GetString(-1377228497), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Connects on port 587 with SSL and signs in with the sender address as the user name. Any
    /// failure is swallowed, so the caller gets no signal about whether the mail was sent.
    /// </summary>
    public void SendMail(string from, string to, string subject, string body)
    {
        if (string.IsNullOrEmpty(password))
        {
            return;
        }
        try
        {
            using MailMessage mailMessage = new MailMessage(from, to);
            using SmtpClient smtpClient = new SmtpClient();
            smtpClient.Port = 587;
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtpClient.EnableSsl = true;
            smtpClient.Host = StringLookup.GetString(-1377228453);
            smtpClient.UseDefaultCredentials = false;
            smtpClient.Credentials = new NetworkCredential(from, password);
            mailMessage.Subject = subject;
            mailMessage.Body = body;
            smtpClient.Send(mailMessage);
        }
        catch
        {
        }
    }
}
