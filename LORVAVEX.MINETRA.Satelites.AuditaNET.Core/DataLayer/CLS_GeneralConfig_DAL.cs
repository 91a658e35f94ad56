using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Reads the project's general configuration: the first live document of its book.
    /// </summary>
    public class CLS_GeneralConfig_DAL
    {
        public const string BookName = "ConfiguracionGeneral";

        public string ConnectionString { get; set; }

        public CLS_GeneralConfig_DAL(string ConnectionString = "")
        {
            // When CONFIG is null and no string is given, the empty argument is kept.
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) && CONFIG != null ? CONFIG.SystemConnectionString : ConnectionString;
        }

        /// <summary>
        /// An empty configuration (Id 0) when the book does not exist or holds no document, as
        /// its callers check (GeneralConfig.Id &lt;= 0).
        /// </summary>
        public CLS_GeneralConfig_Info GetEntityObject()
        {
            try
            {
                string TableName = new CLS_MAESTRA { ConnectionString = this.ConnectionString }.GetHeaderTableName(BookName);
                // A missing book yields an empty configuration instead of an exception.
                if (string.IsNullOrWhiteSpace(TableName)) return new CLS_GeneralConfig_Info();
                // The lowest live NUM_DOC wins when several configuration documents exist.
                DataTable dt = SqlHelper.ExecuteDatatable("SELECT TOP 1 * FROM [" + TableName + "] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", this.ConnectionString);
                return dt.Rows.Count == 0 ? new CLS_GeneralConfig_Info() : GetEntityObject(dt.Rows[0]);
            }
            catch (Exception ex)
            {
                // Unlike the business layer, this keeps the original exception as inner exception.
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        private CLS_GeneralConfig_Info GetEntityObject(DataRow Row)
        {
            CLS_GeneralConfig_Info Info = new CLS_GeneralConfig_Info();
            // NUM_DOC is required here. A missing column throws, unlike the optional fields below.
            Info.Id = Convert.ToInt32(Row[CLS_GeneralConfig_Info.FieldNames.Id]);
            Info.EsDemo = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.EsDemo);
            Info.DownloadZipPath = GetText(Row, CLS_GeneralConfig_Info.FieldNames.DownloadZipPath);
            Info.ContrasenaSAT = GetText(Row, CLS_GeneralConfig_Info.FieldNames.ContrasenaSAT);
            Info.FolderFacturasEmitidas = GetText(Row, CLS_GeneralConfig_Info.FieldNames.FolderFacturasEmitidas);
            Info.FolderFacturasRecibidas = GetText(Row, CLS_GeneralConfig_Info.FieldNames.FolderFacturasRecibidas);
            // The default is kept when the column is missing or null. Any integer is cast to the
            // enum without a range check.
            if (Row.Table.Columns.Contains(CLS_GeneralConfig_Info.FieldNames.TypeBackupZip) && Row[CLS_GeneralConfig_Info.FieldNames.TypeBackupZip] != DBNull.Value)
                Info.TypeBackupZip = (CLS_GeneralConfig_Info.TipoRespaldo)Convert.ToInt32(Row[CLS_GeneralConfig_Info.FieldNames.TypeBackupZip]);
            Info.TipoFecha = GetText(Row, CLS_GeneralConfig_Info.FieldNames.TipoFecha);
            Info.AutoImmportClient = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.AutoImmportClient);
            Info.AutoImmportTrabajador = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.AutoImmportTrabajador);
            Info.AutoImmportSupplier = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.AutoImmportSupplier);
            Info.AutoImmportProduct = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.AutoImmportProduct);
            Info.AutoImportTrabajadorProduct = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.AutoImportTrabajadorProduct);
            Info.AutoImportSupplierProduct = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.AutoImportSupplierProduct);
            Info.FormatOutputName = GetText(Row, CLS_GeneralConfig_Info.FieldNames.FormatOutputName);
            Info.IDProyEspirit = GetText(Row, CLS_GeneralConfig_Info.FieldNames.IDProyEspirit);
            Info.ImportarEspirit = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.ImportarEspirit);
            Info.MostrarImpuestos = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.MostrarImpuestos);
            Info.MostrarImpuestosDet = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.MostrarImpuestosDet);
            Info.MostrarImpuestosSum = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.MostrarImpuestosSum);
            int TipoMigracion;
            // A plain int parse: "2.0" fails and gives 0, where GetNumber would give 2.
            Info.TipoMigracion = int.TryParse(GetText(Row, CLS_GeneralConfig_Info.FieldNames.TipoMigracion), out TipoMigracion) ? TipoMigracion : 0;
            Info.EstadoDeCuentaCombustible = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.EstadoDeCuentaCombustible);
            Info.IntervalDays = GetNumber(Row, CLS_GeneralConfig_Info.FieldNames.IntervalDays);
            Info.TryMonth = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.TryMonth);
            Info.PartDay1 = GetNumber(Row, CLS_GeneralConfig_Info.FieldNames.PartDay1);
            Info.PartDay2 = GetNumber(Row, CLS_GeneralConfig_Info.FieldNames.PartDay2);
            Info.VisualizarResumen = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.VisualizarResumen);
            Info.ImportErrorPath = GetText(Row, CLS_GeneralConfig_Info.FieldNames.ImportErrorPath);
            Info.LimpiarBitacora = GetBool(Row, CLS_GeneralConfig_Info.FieldNames.LimpiarBitacora);
            Info.DiasAntiguedad = GetNumber(Row, CLS_GeneralConfig_Info.FieldNames.DiasAntiguedad);
            return Info;
        }

        private static string GetText(DataRow Row, string Column)
        {
            // Trimmed text. A missing column or null gives an empty string.
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Row[Column].ToString().Trim() : string.Empty;
        }

        private static int GetNumber(DataRow Row, string Column)
        {
            decimal Value;
            // Parsed with the current culture, then truncated toward zero: "7.9" gives 7. Values
            // beyond the int range throw OverflowException on the cast.
            return decimal.TryParse(GetText(Row, Column), out Value) ? (int)Value : 0;
        }

        private static bool GetBool(DataRow Row, string Column)
        {
            string Value = GetText(Row, Column);
            // Only "1" or "true" in any case are true. "0", "1.0", "yes" and an empty string are
            // false.
            return Value == "1" || Value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }
    }
}
