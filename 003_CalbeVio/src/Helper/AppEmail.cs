/*
 * Builds one MIME message from the user's name, the app and device description, and the log files
 * given, then writes it as an .eml file in an "outbox" folder under the app's local files. True
 * means the file was written, not that mail was sent. Any failure, including a null file list, is
 * logged and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MimeKit;
using NLog;

namespace CalbeVio.Helper
{
    /// <summary>
    /// Sends the app's logs to support: one message with the given files attached, put in the phone's mail outbox.
    /// </summary>
    public static class AppEmail
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public const string SupportAddress = "support@helpdesk.example";

        public static bool SendLogsEmail(int AccountNo, string UserName, List<string> FileNames)
        {
            try
            {
                var message = new MimeMessage();
                // Uses the user name as sender only when it is a valid address. A null name is
                // checked as empty and gets the fixed reply address.
                message.From.Add(MailboxAddress.Parse(Utilities.isValidEmail(UserName ?? "") ? UserName : "noreply@helpdesk.example"));
                message.To.Add(MailboxAddress.Parse(SupportAddress));
                message.Subject = $"Logs from account {AccountNo} ({UserName})";

                var body = new BodyBuilder { TextBody = AppInfos.AppInfoDesc };
                foreach (var fileName in FileNames)
                {
                    // Files that do not exist are skipped without notice, so the message may go
                    // with fewer attachments than asked.
                    if (File.Exists(fileName))
                        body.Attachments.Add(fileName);
                }
                message.Body = body.ToMessageBody();

                var outbox = App.Instance.oFileHelper.GetLocalFilePath("outbox");
                Directory.CreateDirectory(outbox);
                // The file is named by UTC time down to milliseconds, giving 17 digits plus
                // ".eml".
                message.WriteTo(Path.Combine(outbox, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + ".eml"));

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return false;
        }
    }
}
