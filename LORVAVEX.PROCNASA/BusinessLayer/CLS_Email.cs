using System;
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
    }
}
