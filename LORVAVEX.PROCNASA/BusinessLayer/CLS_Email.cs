using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// E-mail helpers of the suite.
    /// </summary>
    public class CLS_Email
    {
        /// <summary>
        /// True when the text is one plain address (name@domain, with a dot in the domain), with no
        /// display name or surrounding text.
        /// </summary>
        public static bool IsValidEmailAddress(string Address)
        {
            if (string.IsNullOrWhiteSpace(Address))
                return false;
            try
            {
                MailAddress Mail = new MailAddress(Address);
                return Mail.Address == Address && Mail.Host.Contains(".") && !Mail.Host.EndsWith(".");
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a message through the SMTP server: from FromAddress (shown as FromDisplayName) to
        /// each address of To, with the files of Attachments (null for none); with UseCredentials the
        /// server is signed in to with SmtpLogin and SmtpPass.
        /// </summary>
        public static void SendEmailMessage(string SmtpServer, int SmtpPort, string SmtpLogin, string SmtpPass, string FromAddress, string FromDisplayName,
            List<string> To, string Subject, string Body, bool IsBodyHtml, bool UseCredentials, List<string> Attachments, bool EnableSsl)
        {
            using (MailMessage Message = new MailMessage { From = new MailAddress(FromAddress, FromDisplayName), Subject = Subject, Body = Body, IsBodyHtml = IsBodyHtml })
            using (SmtpClient Client = new SmtpClient(SmtpServer, SmtpPort) { EnableSsl = EnableSsl })
            {
                foreach (string Address in To ?? new List<string>())
                {
                    if (!string.IsNullOrWhiteSpace(Address))
                        Message.To.Add(Address.Trim());
                }
                foreach (string File in Attachments ?? new List<string>())
                {
                    Message.Attachments.Add(new Attachment(File));
                }
                if (UseCredentials)
                    Client.Credentials = new NetworkCredential(SmtpLogin, SmtpPass);
                Client.Send(Message);
            }
        }
    }
}
