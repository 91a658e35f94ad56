using System.Globalization;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Dates as the machine's regional settings write them.
    /// </summary>
    public class CLS_DateTime
    {
        /// <summary>
        /// The short date format the machine's settings give, e.g. "dd/MM/yyyy" on a Mexican machine.
        /// </summary>
        public static string GetCurrentDateFormatsCustom()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }
    }
}
