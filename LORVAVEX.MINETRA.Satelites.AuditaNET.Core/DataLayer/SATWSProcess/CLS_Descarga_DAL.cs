using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    /// <summary>
    /// Acceso a datos del book SATProcessDownload: un documento por paquete descargado del SAT, con
    /// la ruta de su zip.
    /// </summary>
    public class CLS_Descarga_DAL
    {
        public const string BookName = "SATProcessDownload";
        public string ConnectionString { get; set; }

        /// <summary>
        /// Passing an empty or whitespace-only connection string falls back to the system
        /// connection of the open project.
        /// </summary>
        public CLS_Descarga_DAL(string ConnectionString = "")
        {
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
        }

        /// <summary>
        /// El documento vigente del paquete; 0 cuando no está guardado.
        /// </summary>
        public int GetIdByPaquete(string IdPaquete)
        {
            // The header table is resolved on every call; a book without one throws before any
            // query runs.
            string tableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(tableName)) throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            // When a package was saved more than once, the live document with the highest NUM_DOC
            // wins. A null IdPaquete matches no row.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 NUM_DOC FROM [{0}] WHERE NUM_DOC > 0 AND IdPaquete = @IdPaquete ORDER BY NUM_DOC DESC", tableName),
                ConnectionString, new SqlParameter("@IdPaquete", (object)IdPaquete ?? DBNull.Value));
            return table.Rows.Count > 0 ? Convert.ToInt32(table.Rows[0][0]) : 0;
        }

        /// <summary>
        /// Los paquetes vivos que cumplen la condición (texto SQL sobre las columnas del book, por
        /// ejemplo "IdSolicitud = 'x'"); todos cuando viene vacía. Lista vacía si no hay ninguno.
        /// </summary>
        public List<CLS_DescargaInfo> GetEntityObjectByFilter(string Filter)
        {
            string tableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(tableName)) throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            // The filter is plain SQL text wrapped in parentheses, so an OR inside it stays bound
            // by NUM_DOC > 0. Text values in it need their quotes doubled by the caller.
            DataTable table = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0{1} ORDER BY NUM_DOC",
                tableName, string.IsNullOrWhiteSpace(Filter) ? string.Empty : " AND (" + Filter + ")"), ConnectionString);
            List<CLS_DescargaInfo> list = new List<CLS_DescargaInfo>();
            foreach (DataRow row in table.Rows) list.Add(GetEntityObject(row));
            return list;
        }

        private static CLS_DescargaInfo GetEntityObject(DataRow Row)
        {
            return new CLS_DescargaInfo
            {
                Id = Convert.ToInt32(Row[CLS_DescargaInfo.FieldNames.Id]),
                IdSolicitud = GetText(Row, CLS_DescargaInfo.FieldNames.IdSolicitud),
                RFCSolicitante = GetText(Row, CLS_DescargaInfo.FieldNames.RFCSolicitante),
                IdPaquete = GetText(Row, CLS_DescargaInfo.FieldNames.IdPaquete),
                CodEstatus = GetText(Row, CLS_DescargaInfo.FieldNames.CodEstatus),
                Mensaje = GetText(Row, CLS_DescargaInfo.FieldNames.Mensaje),
                EstatusAuditaNET = GetInt(Row, CLS_DescargaInfo.FieldNames.EstatusAuditaNET),
                NombreZip = GetText(Row, CLS_DescargaInfo.FieldNames.NombreZip),
                RutaZip = GetText(Row, CLS_DescargaInfo.FieldNames.RutaZip),
                Xmls = GetInt(Row, CLS_DescargaInfo.FieldNames.Xmls)
            };
        }

        private static string GetText(DataRow Row, string Column)
        {
            // A column missing from the book reads as empty instead of throwing.
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Row[Column].ToString() : string.Empty;
        }

        private static int GetInt(DataRow Row, string Column)
        {
            // Goes through double so a value stored with decimals converts;
            // Convert.ToInt32(double) rounds half to even, so 2.5 gives 2 and 3.5 gives 4.
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Convert.ToInt32(Convert.ToDouble(Row[Column])) : 0;
        }

        public int Insert(CLS_DescargaInfo DescargaInfo)
        {
            // Returns what InsertinBook returns. Id is not among the fields written.
            return Functions.InsertinBook(BookName, GetFields(DescargaInfo), null, ConnectionString);
        }

        public int Update(CLS_DescargaInfo DescargaInfo)
        {
            // DescargaInfo.Id picks the document that gets updated.
            return Functions.UpdateinBook(BookName, GetFields(DescargaInfo), null, DescargaInfo.Id, ConnectionString);
        }

        private static List<CLS_FieldValues> GetFields(CLS_DescargaInfo DescargaInfo)
        {
            // Numbers travel as text marked FieldType.Number; the other fields go as text.
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.IdSolicitud, DescargaInfo.IdSolicitud),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.RFCSolicitante, DescargaInfo.RFCSolicitante),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.IdPaquete, DescargaInfo.IdPaquete),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.CodEstatus, DescargaInfo.CodEstatus),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.Mensaje, DescargaInfo.Mensaje),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.EstatusAuditaNET, DescargaInfo.EstatusAuditaNET.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.NombreZip, DescargaInfo.NombreZip),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.RutaZip, DescargaInfo.RutaZip),
                new CLS_FieldValues(CLS_DescargaInfo.FieldNames.Xmls, DescargaInfo.Xmls.ToString(), ModEnums.FieldType.Number)
            };
        }
    }
}
