using System.Text.RegularExpressions;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Validaciones de texto por expresión regular.
    /// </summary>
    public static class CLS_RegEx
    {
        private static readonly Regex RFC = new Regex(@"^[A-ZÑ&]{3,4}[0-9]{6}[A-Z0-9]{3}$");

        /// <summary>
        /// True cuando el texto, sin espacios a los lados, es un RFC de persona moral (12
        /// caracteres) o física (13), en mayúsculas.
        /// </summary>
        public static bool IsRFCValid2(string Rfc)
        {
            return Rfc != null && RFC.IsMatch(Rfc.Trim());
        }
    }
}
