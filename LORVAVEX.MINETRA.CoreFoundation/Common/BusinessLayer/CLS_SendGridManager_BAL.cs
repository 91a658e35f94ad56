using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using LORVAVEX.PROCNASA.BusinessLayer;
using SendGrid;
using SendGrid.Helpers.Mail;

namespace LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer
{
    /// <summary>
    /// Sends the notification mails through SendGrid, from the given address, with the API key
    /// of the setting SendGridApiKey (appSettings). With no key nothing is sent and the result says
    /// so.
    /// </summary>
    public class CLS_SendGridManager_BAL : CLS_EmailSendGrid_BAL
    {
        public const string ApiKeySetting = "SendGridApiKey";

        public string From { get; set; }

        public CLS_SendGridManager_BAL(string From)
        {
            this.From = From;
        }

        /// <summary>
        /// Checks run in order: missing key, then no recipients. Neither throws; both return Sended
        /// false with the reason.
        /// </summary>
        public override ResultEmail SendMail(string FromName, List<string> To, string Subject, string Content, bool ShowAllRecipients, bool IsHtml, List<string> Attachments)
        {
            string ApiKey = ConfigurationManager.AppSettings[ApiKeySetting];
            if (string.IsNullOrWhiteSpace(ApiKey))
                return new ResultEmail { Sended = false, Message = "No está configurada la clave de SendGrid (" + ApiKeySetting + ")" };
            if (To == null || !To.Any())
                return new ResultEmail { Sended = false, Message = "No hay destinatarios" };

            // IsHtml decides which body is filled, and the other is null. With ShowAllRecipients
            // false, each recipient gets a copy that does not show the others.
            SendGridMessage Message = MailHelper.CreateSingleEmailToMultipleRecipients(new EmailAddress(From, FromName), To.Select(x => new EmailAddress(x)).ToList(),
                Subject, IsHtml ? null : Content, IsHtml ? Content : null, ShowAllRecipients);
            foreach (string File in Attachments ?? new List<string>())
            {
                // Paths that do not exist are skipped without notice. Each file is read whole into
                // memory and attached under its bare file name.
                if (System.IO.File.Exists(File))
                    Message.AddAttachment(Path.GetFileName(File), Convert.ToBase64String(System.IO.File.ReadAllBytes(File)));
            }

            // This blocks on the async send. Sended reflects only the HTTP status, and Message
            // holds the status code.
            Response Response = new SendGridClient(ApiKey).SendEmailAsync(Message).GetAwaiter().GetResult();
            return new ResultEmail { Sended = Response.IsSuccessStatusCode, Message = Response.StatusCode.ToString() };
        }
    }
}
