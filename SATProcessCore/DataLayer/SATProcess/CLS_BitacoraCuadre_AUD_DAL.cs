using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.SATProcess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.DataLayer.SATProcess
{
    /// <summary>
    /// Log of the monthly reconciliations, one row per project and month (book
    /// BitacoraCuadre_AUD, or the book given, as the lightweight reconciliation's).
    /// </summary>
    public class CLS_BitacoraCuadre_AUD_DAL
    {
        public const string BookName = "BitacoraCuadre_AUD";

        public string ConnectionString { get; set; }
        public string HeaderTableName { get; private set; }

        /// <summary>
        /// bookName is used in the queries as the table name exactly as given; it is not looked up.
        /// </summary>
        public CLS_BitacoraCuadre_AUD_DAL(string connectionString = "", string bookName = BookName)
        {
            this.ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            this.HeaderTableName = bookName;
        }

        /// <summary>
        /// The live row of the project's month (Mes as "NN. Name"); null when there is none.
        /// </summary>
        public CLS_BitacoraCuadre_AUD_Info GetEntityObjectbyAnioMesProjectId(int Anio, string Mes, int ProjectId)
        {
            // When several live rows exist for the month, the one with the highest NUM_DOC wins.
            // Mes is compared as exact text, so its format must match what was stored.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT TOP 1 * FROM [{0}] WHERE NUM_DOC > 0 AND Anio = @Anio AND Mes = @Mes AND ProjectId = @ProjectId ORDER BY NUM_DOC DESC", HeaderTableName),
                ConnectionString, new SqlParameter("@Anio", Anio), new SqlParameter("@Mes", Mes ?? string.Empty), new SqlParameter("@ProjectId", ProjectId));
            return dt.Rows.Count == 0 ? null : GetEntityObject(dt.Rows[0]);
        }

        /// <summary>
        /// The newest verification of the year, as text for the screen.
        /// </summary>
        public string GetLastVerification(int Anio)
        {
            // MAX over no rows still returns one row holding NULL, so Rows[0] always exists.
            object Last = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT MAX(FechaVerificacion) AS Ultima FROM [{0}] WHERE NUM_DOC > 0 AND Anio = @Anio", HeaderTableName),
                ConnectionString, new SqlParameter("@Anio", Anio)).Rows[0]["Ultima"];
            // Once a verification exists, the text shows the day and time to the second.
            return Last == DBNull.Value ? "No hay verificación realizada" : string.Format("Última Verificación: {0:dd/MM/yyyy HH:mm:ss}", Convert.ToDateTime(Last));
        }

        public int Insert(CLS_BitacoraCuadre_AUD_Info Info)
        {
            // Insert and Update send the same field list. Update writes to the row given by
            // Info.Id.
            return Functions.InsertinBook(HeaderTableName, GetFields(Info), null, ConnectionString);
        }

        public int Update(CLS_BitacoraCuadre_AUD_Info Info)
        {
            return Functions.UpdateinBook(HeaderTableName, GetFields(Info), null, Info.Id, ConnectionString);
        }

        /// <summary>
        /// Counts and dates are sent as text. DateTime.ToString uses the current culture's format,
        /// so values such as FechaVerificacion travel in that format.
        /// </summary>
        private static List<CLS_FieldValues> GetFields(CLS_BitacoraCuadre_AUD_Info Info)
        {
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.ProjectId, Info.ProjectId.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Anio, Info.Anio.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Mes, Info.Mes),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Metadatos, Info.Metadatos.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.CFDI, Info.CFDI.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Cuadrado, (Info.Cuadrado ? 1 : 0).ToString(), ModEnums.FieldType.Logic),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaVerificacion, Info.FechaVerificacion.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Fha_Nuevos_CFDI, Info.Fha_Nuevos_CFDI.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Proyecto, Info.Proyecto),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Empresa, Info.Empresa),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaInicio, Info.FechaInicio.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaFin, Info.FechaFin.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Resultado, Info.Resultado),
                new CLS_FieldValues(CLS_BitacoraCuadre_AUD_Info.FieldNames.Mensaje, Info.Mensaje)
            };
        }

        private static CLS_BitacoraCuadre_AUD_Info GetEntityObject(DataRow row)
        {
            // Id must not be NULL. Every other NULL column leaves the new object's default in
            // place.
            CLS_BitacoraCuadre_AUD_Info Info = new CLS_BitacoraCuadre_AUD_Info { Id = Convert.ToInt32(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Id]) };
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.ProjectId] != DBNull.Value) Info.ProjectId = Convert.ToInt32(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.ProjectId]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Anio] != DBNull.Value) Info.Anio = Convert.ToInt32(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Anio]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Mes] != DBNull.Value) Info.Mes = row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Mes].ToString();
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Metadatos] != DBNull.Value) Info.Metadatos = Convert.ToInt32(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Metadatos]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.CFDI] != DBNull.Value) Info.CFDI = Convert.ToInt32(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.CFDI]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Cuadrado] != DBNull.Value) Info.Cuadrado = Convert.ToBoolean(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Cuadrado]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaVerificacion] != DBNull.Value) Info.FechaVerificacion = Convert.ToDateTime(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaVerificacion]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Fha_Nuevos_CFDI] != DBNull.Value) Info.Fha_Nuevos_CFDI = Convert.ToDateTime(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Fha_Nuevos_CFDI]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Proyecto] != DBNull.Value) Info.Proyecto = row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Proyecto].ToString();
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Empresa] != DBNull.Value) Info.Empresa = row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Empresa].ToString();
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaInicio] != DBNull.Value) Info.FechaInicio = Convert.ToDateTime(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaInicio]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaFin] != DBNull.Value) Info.FechaFin = Convert.ToDateTime(row[CLS_BitacoraCuadre_AUD_Info.FieldNames.FechaFin]);
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Resultado] != DBNull.Value) Info.Resultado = row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Resultado].ToString();
            if (row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Mensaje] != DBNull.Value) Info.Mensaje = row[CLS_BitacoraCuadre_AUD_Info.FieldNames.Mensaje].ToString();
            return Info;
        }
    }
}
