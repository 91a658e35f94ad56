using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Encrypts the secrets the suite keeps in its files (passwords and connection strings of
    /// Permisos.cfg, keys of the FIEL) with AES-256. The key is the SHA-256 of the EncryptionKey
    /// application setting of the running program; the output is Base64 of a random IV followed
    /// by the cipher text.
    /// </summary>
    public static class CLS_Encryption
    {
        public const string KeySettingName = "EncryptionKey";

        public static string AES256_Encrypt(string PlainText)
        {
            using (Aes aes = CreateAes())
            using (MemoryStream stream = new MemoryStream())
            {
                aes.GenerateIV();
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(PlainText ?? "");
                    crypto.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static string AES256_Decrypt(string CipherText)
        {
            byte[] data = Convert.FromBase64String(CipherText);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                if (data.Length <= iv.Length)
                {
                    throw new CryptographicException("El texto cifrado no es válido.");
                }
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        /// <summary>
        /// The value encrypted with AES256_Encrypt, as Decrypt reads it back.
        /// </summary>
        public static string Encrypt(string Value)
        {
            return AES256_Encrypt(Value);
        }

        /// <summary>
        /// A value of a configuration file that may be kept encrypted (AES256_Encrypt) or in plain text: the
        /// plain text of an encrypted value; any other value (plain text, or no key configured) comes back as it is.
        /// </summary>
        public static string Decrypt(string Value)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return Value;
            }
            try
            {
                return AES256_Decrypt(Value);
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return Value;
            }
        }

        private static Aes CreateAes()
        {
            // On Mono, once System.Web is used ConfigurationManager.AppSettings reads the web
            // configuration instead: the program's own file is then read.
            string key = ConfigurationManager.AppSettings[KeySettingName] ?? ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[KeySettingName]?.Value;
            if (string.IsNullOrEmpty(key))
            {
                throw new CryptographicException(string.Format("No se encontró la llave de cifrado [{0}] en la configuración del programa.", KeySettingName));
            }
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            return aes;
        }
    }
}
