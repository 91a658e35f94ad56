namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Text and amount helpers the payroll CFDI screen uses when it joins the rows of one UUID.
    /// </summary>
    public partial class xANC790010
    {
        /// <summary>
        /// The last Length characters of the text (all of it when shorter; null stays null).
        /// </summary>
        private static string RightStr(string Text, int Length)
        {
            return Text == null || Text.Length <= Length ? Text : Text.Substring(Text.Length - Length);
        }

        private static class NumericExtensions
        {
            /// <summary>
            /// The amount, or 0 when there is none.
            /// </summary>
            public static decimal GetValueOrDefault(decimal? Value)
            {
                return Value ?? 0m;
            }
        }
    }
}
