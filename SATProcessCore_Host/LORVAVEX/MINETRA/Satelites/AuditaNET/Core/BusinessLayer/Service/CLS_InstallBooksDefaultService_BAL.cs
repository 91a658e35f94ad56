using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer;
using SATProcessCore.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    /// <summary>
    /// The default catalogs of the service's books (actions, error codes, statuses and request
    /// routes), published by the maker at the address of the setting AuditaNetBookDefaultUrl:
    /// downloaded into ServiceDefaultBooks beside the program. The same catalogs ship in the
    /// resources, one row (Fila) a document, its fields as attributes.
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

        /// <summary>
        /// Loads each catalog of the resources into its book while the book has no documents.
        /// </summary>
        public void InstallDefaultCatalogs()
        {
            string connection = string.IsNullOrWhiteSpace(ConnectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : ConnectionString;
            Install(CLS_AccionBAL.BookName, Resources.Acciones_Default, connection);
            Install(CLS_Codigo_De_ErroresBAL.BookName, Resources.CodigoDeErrores_Default, connection);
            Install(CLS_EstatusDAL.BookName, Resources.Estatus_Default, connection);
            Install(CLS_rutasolicitudesDAL.BookName, Resources.RutaSolicitud_Default, connection);
        }

        private static void Install(string BookName, byte[] Catalog, string Connection)
        {
            string table = Functions.GetHeaderTableName(BookName);
            if (Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format("SELECT COUNT(*) FROM [{0}] WHERE NUM_DOC > 0", table), Connection)) > 0) return;
            DataSet catalog = new DataSet();
            catalog.ReadXml(new MemoryStream(Catalog));
            foreach (DataRow row in catalog.Tables[0].Rows)
            {
                Functions.InsertinBook(BookName, catalog.Tables[0].Columns.Cast<DataColumn>().Select(c => new CLS_FieldValues(c.ColumnName, row[c].ToString())).ToList(), null, Connection);
            }
        }
    }
}
