/*
 * Groups username and password pairs for four services as nested classes, each filled by its
 * initializers when an instance is created. ProductsServiceCredential builds its pair at
 * construction by passing fixed encrypted strings to CLS_Encryption.AES256_Decrypt.
 */
using System.Reflection;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global;

[Obfuscation(Feature = "apply to member * when method or constructor: virtualization", Exclude = false)]
internal class Authorization
{
    public class EnvioSolicitudWsCredentials
    {
        public string Username { get; } = "<username>";

        public string Password { get; } = "<password>";
    }

    public class SATProcessWSCredentials
    {
        /// <summary>
        /// Unlike the other classes, these are public writable fields, so any holder of an instance
        /// can change them.
        /// </summary>
        public string Username = "satprocessservice@mail.example";
        public string Password = "<password>";
    }

    public class StatisticalServiceCredentials
    {
        public string Username { get; private set; } = "statisticalservice@mail.example";

        public string Password { get; private set; } = "<password>";
    }

    public class ProductsServiceCredential
    {
        public string Username { get; private set; } = LORVAVEX.PROCNASA.BusinessLayer.CLS_Encryption.AES256_Decrypt("1gDNeexae/cAKiKakE3Oig==");
        public string Password { get; private set; } = LORVAVEX.PROCNASA.BusinessLayer.CLS_Encryption.AES256_Decrypt("gU6O+syxiutuxzLfGOES8T==");
    }
}
