using System.Collections.Generic;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Sending of the suite's notification mails through a mail service; CLS_SendGridManager_BAL
    /// (CoreFoundation) sends them through SendGrid.
    /// </summary>
    public abstract class CLS_EmailSendGrid_BAL
    {
        /// <summary>
        /// How a sending went: whether the service took the mail, and its answer.
        /// </summary>
        public class ResultEmail
        {
            public bool Sended { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Sends one mail to every address in To, under FromName, with the files in Attachments.
        /// ShowAllRecipients lets each recipient see the others; IsHtml sends Content as HTML
        /// (plain text otherwise).
        /// </summary>
        public abstract ResultEmail SendMail(string FromName, List<string> To, string Subject, string Content, bool ShowAllRecipients, bool IsHtml, List<string> Attachments);
    }
}
