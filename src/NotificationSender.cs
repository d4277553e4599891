/*
 * Checks a string against a looked-up regular expression, optionally showing a message box, and
 * sends mail over SMTP on port 587 with SSL, using a password read from an environment variable
 * when the instance is created.
 */
using System;
using System.Net.Mail;
using System.Windows.Forms;

internal sealed class NotificationSender
{
  private string password = Environment.GetEnvironmentVariable(StringLookup.cqu(-1873796976));

  public NotificationSender()
  {
  }

  public static bool ValidateInput(string resultCode, bool showErrorMessage)
  {
    bool flag = false;
    string pattern = StringLookup.cqu(-1873796989);
    try
    {
      // Any exception, such as the ArgumentNullException for a null resultCode, is swallowed and
      // the result stays false.
      if (System.Text.RegularExpressions.Regex.IsMatch(resultCode, pattern))
        flag = true;
      else if (showErrorMessage)
        MessageBox.Show(StringLookup.cqu(-1873796663) + resultCode + StringLookup.cqu(-1873796617), StringLookup.cqu(-1873796714), MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }
    catch
    {
    }
    return flag;
  }

  public void SendMail(string From, string To, string Subject, string Body)
  {
    // With no password set, the call returns without trying to send; send errors are swallowed as
    // well, so the caller gets no signal either way.
    if (string.IsNullOrEmpty(this.password))
      return;
    try
    {
      using MailMessage mailMessage = new MailMessage(From, To);
      using SmtpClient smtpClient = new SmtpClient();
      smtpClient.Port = 587;
      smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
      smtpClient.EnableSsl = true;
      smtpClient.Host = StringLookup.cqu(-1873796734);
      smtpClient.UseDefaultCredentials = false;
      smtpClient.Credentials = new System.Net.NetworkCredential(From, this.password);
      mailMessage.Subject = Subject;
      mailMessage.Body = Body;
      smtpClient.Send(mailMessage);
    }
    catch
    {
    }
  }
}
