using System;
using System.IO;
using System.Net;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    /// <summary>
    /// The default catalogs of the service's books (actions, error codes, statuses and request
    /// routes), published by the maker at the address of the setting AuditaNetBookDefaultUrl:
    /// downloaded into ServiceDefaultBooks beside the program.
    /// </summary>
    public class CLS_InstallBooksDefaultService_BAL
    {
        public static readonly string[] DefaultCatalogs = { "Acciones_Default.xml", "CodigoDeErrores_Default.xml", "Estatus_Default.xml", "RutaSolicitud_Default.xml" };

        public string ConnectionString { get; set; }

        public string DestinationFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceDefaultBooks");

        public CLS_InstallBooksDefaultService_BAL(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Downloads every default catalog, replacing the local copy; returns how many.
        /// </summary>
        public int DownloadDefaultCatalogs()
        {
            string baseUrl = SATProcessCore.Properties.Settings.Default.AuditaNetBookDefaultUrl;
            Directory.CreateDirectory(DestinationFolder);
            int downloaded = 0;
            using (WebClient client = new WebClient())
            {
                foreach (string catalog in DefaultCatalogs)
                {
                    client.DownloadFile(new Uri(new Uri(baseUrl), catalog), Path.Combine(DestinationFolder, catalog));
                    SATProcessCore.Global.Funciones.Log(string.Format("Catálogo {0} descargado", catalog), "InstallBooksDefaultService");
                    downloaded++;
                }
            }
            return downloaded;
        }
    }
}
