using System;

namespace LORVAVEX.PROCNASA
{
    /// <summary>
    /// Small helpers shared by the suite.
    /// </summary>
    public static class Funciones
    {
        /// <summary>
        /// True when the whole text is valid Base64, which is how the suite tells an encrypted
        /// value from a plain one.
        /// </summary>
        public static bool IsBase64String(string Value)
        {
            try
            {
                Convert.FromBase64String(Value);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
