using LORVAVEX.PROCNASA.BusinessLayer;

namespace AZCopyStorage.ConfigBlob.Common
{
    /// <summary>
    /// Keeps storage connection strings encrypted at rest with the suite's AES key.
    /// </summary>
    public static class AESHelper
    {
        public static string Encrypt(string PlainText)
        {
            return string.IsNullOrEmpty(PlainText) ? PlainText : CLS_Encryption.AES256_Encrypt(PlainText);
        }

        /// <summary>
        /// The plain text of an encrypted value; a value kept in plain text comes back as it is.
        /// </summary>
        public static string Decrypt(string Value)
        {
            return CLS_Encryption.Decrypt(Value);
        }
    }
}
