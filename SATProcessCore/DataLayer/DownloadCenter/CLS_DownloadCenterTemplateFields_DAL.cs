using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using Fields = SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info.FieldNames;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Book DownloadCenterTemplateFields: los campos de la plantilla de cada documento programado
    /// (IdDocumentoProgramado apunta al NUM_DOC de SchedulingDocument, de donde sale DocumentKey).
    /// </summary>
    public class CLS_DownloadCenterTemplateFields_DAL
    {
        public const string BookName = "DownloadCenterTemplateFields";

        public string ConnectionString { get; set; }

        public CLS_DownloadCenterTemplateFields_DAL(string connectionString = "")
        {
            // A null, empty or blank argument falls back to the system connection string.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        public CLS_DownloadCenterTemplateFields_Info GetEntityObject(int Id)
        {
            // Looks up the row by its own NUM_DOC, not by the scheduling document it belongs to.
            return Select("TF.NUM_DOC = @Id", new SqlParameter("@Id", Id));
        }

        public CLS_DownloadCenterTemplateFields_Info GetEntityObjectByIdDocumentoProgramado(int IdDocumentoProgramado)
        {
            // Returns only the first template row of the scheduling document, or null.
            return Select("TF.IdDocumentoProgramado = @IdDocumentoProgramado", new SqlParameter("@IdDocumentoProgramado", IdDocumentoProgramado));
        }

        public int Insert(CLS_DownloadCenterTemplateFields_Info info)
        {
            try
            {
                return Functions.InsertinBook(BookName, GetFields(info), null, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message, ex);
            }
        }

        public int Update(CLS_DownloadCenterTemplateFields_Info info)
        {
            try
            {
                return Functions.UpdateinBook(BookName, GetFields(info), null, info.Id, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Update: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Borrado lógico: niega el NUM_DOC.
        /// </summary>
        public int LogicallyDelete(int Id)
        {
            // A row that is already negated no longer matches @Id, so a second call returns 0.
            // Select and the views skip negated rows because they require NUM_DOC > 0.
            return Execute($"UPDATE {BookName} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = @Id; SELECT @@ROWCOUNT", Id);
        }

        public int Delete(int Id)
        {
            // Physical delete. Returns the number of rows removed, which is 0 when the id does not
            // exist or was already negated.
            return Execute($"DELETE FROM {BookName} WHERE NUM_DOC = @Id; SELECT @@ROWCOUNT", Id);
        }

        /// <summary>
        /// Crea, si no existe, la vista de SQL Server con los campos de plantilla de los documentos
        /// programados de un tipo, y devuelve su identificador (OBJECT_ID).
        /// </summary>
        public int GetOrCreateView(string viewName, string documentKey)
        {
            try
            {
                // CREATE VIEW must be the only statement in its batch, hence the EXEC. This text
                // sits inside the EXEC string literal, so quotes are doubled twice. A key O'X
                // becomes O''''X here, O''X inside EXEC and O'X in the view's filter. The outer ''
                // become the ' delimiters of that filter.
                string create = $"CREATE VIEW [{viewName}] AS SELECT SD.NUM_DOC AS IdDocumentoProgramado, SD.ExecutionDate, SD.Status, TF.* FROM SchedulingDocument SD INNER JOIN {BookName} TF ON TF.IdDocumentoProgramado = SD.NUM_DOC WHERE SD.NUM_DOC > 0 AND TF.NUM_DOC > 0 AND SD.DocumentKey = ''{documentKey.Replace("'", "''''")}''";
                // The view is created only when OBJECT_ID finds none, so an existing view keeps
                // its old definition even if documentKey differs.
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                    "IF OBJECT_ID(@View, 'V') IS NULL EXEC('" + create + "'); SELECT OBJECT_ID(@View, 'V')",
                    ConnectionString, new SqlParameter("@View", viewName));
                // Returns 0 when the view still does not exist after the call.
                return dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value ? Convert.ToInt32(dt.Rows[0][0]) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception("GetOrCreateView: " + ex.Message, ex);
            }
        }

        private int Execute(string sql, int id)
        {
            try
            {
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString, new SqlParameter("@Id", id));
                // The SQL ends with SELECT @@ROWCOUNT, so the first cell holds the number of
                // affected rows.
                return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0][0]) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Execute: " + ex.Message, ex);
            }
        }

        private CLS_DownloadCenterTemplateFields_Info Select(string condition, SqlParameter parameter)
        {
            try
            {
                // The LEFT JOIN keeps template rows whose scheduling document is missing; their
                // DocumentKey is then null. condition must use the TF alias.
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                    $"SELECT TF.*, SD.DocumentKey FROM {BookName} TF LEFT JOIN SchedulingDocument SD ON SD.NUM_DOC = TF.IdDocumentoProgramado WHERE TF.NUM_DOC > 0 AND {condition}",
                    ConnectionString, parameter);
                // Only the first row is used, and the result is null when none match.
                return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
            }
            catch (Exception ex)
            {
                throw new Exception("Select: " + ex.Message, ex);
            }
        }

        public CLS_DownloadCenterTemplateFields_Info GetEntityObject(DataRow row)
        {
            // Returns null when the column is absent or DBNull, so rows from queries without
            // DocumentKey still map.
            string Text(string field) => row.Table.Columns.Contains(field) && row[field] != DBNull.Value ? row[field].ToString() : null;

            var info = new CLS_DownloadCenterTemplateFields_Info
            {
                Id = Convert.ToInt32(row[Fields.Id]),
                IdDocumentoProgramado = Convert.ToInt32(row[Fields.IdDocumentoProgramado]),
                TipoComprobante = Text(Fields.TipoComprobante),
                Estatus = Text(Fields.Estatus),
                NumeroControl = Text(Fields.NumeroControl),
                FolioAviso = Text(Fields.FolioAviso),
                Ejercicio = Text(Fields.Ejercicio),
                MesInicio = Text(Fields.MesInicio),
                MesFinal = Text(Fields.MesFinal),
                Motivo = Text(Fields.Motivo),
                TipoArchivo = Text(Fields.TipoArchivo),
                ConsultaFactura = Text(Fields.ConsultaFactura),
                Periodicidad = Text(Fields.Periodicidad),
                Periodo = Text(Fields.Periodo),
                TipoSolicitud = Text(Fields.TipoSolicitud),
                MostrarSolicitud = Text(Fields.MostrarSolicitud),
                TipoDocumento = Text(Fields.TipoDocumento),
                TipoComplemento = Text(Fields.TipoComplemento),
                CriterioDescarga = Text(Fields.CriterioDescarga),
                DocumentKey = Text("DocumentKey")
            };
            // The dates and MetodoDescarga are left unset when their column is null.
            if (Text(Fields.FechaInicial) != null) info.FechaInicial = Convert.ToDateTime(row[Fields.FechaInicial]);
            if (Text(Fields.FechaFinal) != null) info.FechaFinal = Convert.ToDateTime(row[Fields.FechaFinal]);
            if (Text(Fields.MetodoDescarga) != null) info.MetodoDescarga = (eDownloadBy)Convert.ToInt32(row[Fields.MetodoDescarga]);
            return info;
        }

        private static List<CLS_FieldValues> GetFields(CLS_DownloadCenterTemplateFields_Info info)
        {
            if (info == null)
                throw new ArgumentNullException("El objeto no debe ser vacio");

            // IdDocumentoProgramado and MetodoDescarga are sent as numbers. Every text field is
            // sent, even when null.
            var fields = new List<CLS_FieldValues>
            {
                new CLS_FieldValues(Fields.IdDocumentoProgramado, info.IdDocumentoProgramado.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(Fields.TipoComprobante, info.TipoComprobante),
                new CLS_FieldValues(Fields.Estatus, info.Estatus),
                new CLS_FieldValues(Fields.NumeroControl, info.NumeroControl),
                new CLS_FieldValues(Fields.FolioAviso, info.FolioAviso),
                new CLS_FieldValues(Fields.Ejercicio, info.Ejercicio),
                new CLS_FieldValues(Fields.MesInicio, info.MesInicio),
                new CLS_FieldValues(Fields.MesFinal, info.MesFinal),
                new CLS_FieldValues(Fields.Motivo, info.Motivo),
                new CLS_FieldValues(Fields.TipoArchivo, info.TipoArchivo),
                new CLS_FieldValues(Fields.ConsultaFactura, info.ConsultaFactura),
                new CLS_FieldValues(Fields.Periodicidad, info.Periodicidad),
                new CLS_FieldValues(Fields.Periodo, info.Periodo),
                new CLS_FieldValues(Fields.TipoSolicitud, info.TipoSolicitud),
                new CLS_FieldValues(Fields.MostrarSolicitud, info.MostrarSolicitud),
                new CLS_FieldValues(Fields.TipoDocumento, info.TipoDocumento),
                new CLS_FieldValues(Fields.TipoComplemento, info.TipoComplemento),
                new CLS_FieldValues(Fields.CriterioDescarga, info.CriterioDescarga),
                new CLS_FieldValues(Fields.MetodoDescarga, ((int)info.MetodoDescarga).ToString(), ModEnums.FieldType.Number)
            };
            // An unset date (DateTime.MinValue) is not sent, so reading a null date and saving it
            // back never writes MinValue.
            if (info.FechaInicial != DateTime.MinValue)
                fields.Add(new CLS_FieldValues(Fields.FechaInicial, info.FechaInicial.ToString(), ModEnums.FieldType.Date));
            if (info.FechaFinal != DateTime.MinValue)
                fields.Add(new CLS_FieldValues(Fields.FechaFinal, info.FechaFinal.ToString(), ModEnums.FieldType.Date));
            return fields;
        }
    }
}
