using System;
using System.Data;
using System.IO;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace SATDownloaderCore.Classes
{
    /// <summary>
    /// The FIEL (certificate, private key and its password) the download scripts sign in to SAT's
    /// portal with, taken from the project's configuration.
    /// </summary>
    public class Fiel
    {
        public const string CertificateFileName = "fiel.cer";
        public const string KeyFileName = "fiel.key";
        public const string PasswordFileName = "fiel.pass";

        private readonly SQLFunctions m_SQLFunctions;

        public Fiel(SQLFunctions SQLFunctions, int ProjectId)
        {
            m_SQLFunctions = SQLFunctions;
            this.ProjectId = ProjectId;
        }

        public int ProjectId { get; private set; }

        /// <summary>
        /// Writes fiel.cer, fiel.key and fiel.pass into the folder, creating it; an error when the
        /// project has no FIEL or its files are missing.
        /// </summary>
        public void DownloadLocal(string Folder)
        {
            DataRow fiel = m_SQLFunctions.GetFiel();
            if (fiel == null)
            {
                throw new Exception(string.Format("El proyecto {0} no tiene configurada la FIEL.", ProjectId));
            }
            string certificate = Convert.ToString(fiel["RutaCertificado"]);
            string key = Convert.ToString(fiel["RutaKey"]);
            if (!File.Exists(certificate) || !File.Exists(key))
            {
                throw new FileNotFoundException(string.Format("No se encontraron los archivos de la FIEL del proyecto {0}.", ProjectId));
            }
            Directory.CreateDirectory(Folder);
            File.Copy(certificate, Path.Combine(Folder, CertificateFileName), true);
            File.Copy(key, Path.Combine(Folder, KeyFileName), true);
            File.WriteAllText(Path.Combine(Folder, PasswordFileName), CLS_Encryption.Decrypt(Convert.ToString(fiel["ClavePrivada"])));
        }
    }
}
