using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer
{
    /// <summary>
    /// Notifications of the results of processes: StartProcess marks the start, EndProcess keeps
    /// the result in the system's table dbNOTIFICACIONES (created the first time), from where the
    /// notification task sends it by mail. Immediate marks it for the next sending pass.
    /// </summary>
    public class CLS_Notifications_BAL
    {
        public const string TableName = "dbNOTIFICACIONES";

        private string _ConnectionString;

        public string ConnectionString
        {
            // A null, empty or blank stored value falls back to CONFIG's system connection string.
            // The result is null when CONFIG is null as well.
            get { return string.IsNullOrWhiteSpace(_ConnectionString) ? CONFIG?.SystemConnectionString : _ConnectionString; }
            set { _ConnectionString = value; }
        }

        /// <summary>
        /// EndProcess reads ProcessId, StartDate, MachineName and UserName from the object returned
        /// here.
        /// </summary>
        public CLS_StartProcess_Info StartProcess()
        {
            return new CLS_StartProcess_Info();
        }

        /// <summary>
        /// Keeps the result; returns its Id. Throws when the database can't be reached.
        /// </summary>
        public int EndProcess(CLS_StartProcess_Info Start, CLS_ResultadoProceso_Info Result, bool Immediate = false)
        {
            if (Result == null) throw new ArgumentNullException(nameof(Result));
            // With no Start, one is made at end time, so the start fields come from this new
            // object and not from the real start of the process.
            if (Start == null) Start = StartProcess();
            try
            {
                // Detail is empty when there are no relations. Otherwise it holds one unindented
                // Linea per non-null relation, with null DetData values written as "". Two
                // relations give "<Detalle><Linea DetData0=... /><Linea ... /></Detalle>".
                string Detail = Result.FieldsRelations == null || Result.FieldsRelations.Count == 0 ? string.Empty :
                    new XElement("Detalle", Result.FieldsRelations.Where(f => f != null).Select(f => new XElement("Linea",
                        new XAttribute("DetData0", f.DetData0 ?? string.Empty), new XAttribute("DetData1", f.DetData1 ?? string.Empty),
                        new XAttribute("DetData2", f.DetData2 ?? string.Empty), new XAttribute("DetData3", f.DetData3 ?? string.Empty),
                        new XAttribute("DetData4", f.DetData4 ?? string.Empty)))).ToString(SaveOptions.DisableFormatting);
                Hashtable Parameters = new Hashtable
                {
                    { "@PROCESO", Start.ProcessId.ToString() },
                    { "@CODIGO", Result.ProcessCode ?? string.Empty },
                    { "@TITULO", Result.Caption ?? string.Empty },
                    { "@DESCRIPCION", Result.Description ?? string.Empty },
                    { "@DATA0", Result.Data0 ?? string.Empty },
                    { "@DATA1", Result.Data1 ?? string.Empty },
                    { "@DATA2", Result.Data2 ?? string.Empty },
                    { "@DATA3", Result.Data3 ?? string.Empty },
                    { "@DATA4", Result.Data4 ?? string.Empty },
                    { "@DATA5", Result.Data5 ?? string.Empty },
                    { "@DETALLE", Detail },
                    { "@EXITO", Result.SuccessExecution },
                    { "@INMEDIATA", Immediate },
                    { "@INICIO", Start.StartDate },
                    { "@FIN", DateTime.Now },
                    { "@EQUIPO", Start.MachineName ?? string.Empty },
                    { "@USUARIO", Start.UserName ?? string.Empty }
                };
                // The table is created on first use in the same batch, so the first call against a
                // new database still inserts. ENVIADA starts at 0 and FECHAENVIO at NULL for the
                // sending task to set.
                string Sql =
                    "IF OBJECT_ID('" + TableName + "') IS NULL CREATE TABLE " + TableName + " (ID INT IDENTITY(1,1) PRIMARY KEY, PROCESO VARCHAR(40), CODIGO VARCHAR(100), " +
                    "TITULO NVARCHAR(500), DESCRIPCION NVARCHAR(MAX), DATA0 NVARCHAR(MAX), DATA1 NVARCHAR(MAX), DATA2 NVARCHAR(MAX), DATA3 NVARCHAR(MAX), " +
                    "DATA4 NVARCHAR(MAX), DATA5 NVARCHAR(MAX), DETALLE NVARCHAR(MAX), EXITO BIT, INMEDIATA BIT, INICIO DATETIME, FIN DATETIME, " +
                    "EQUIPO NVARCHAR(100), USUARIO NVARCHAR(100), ENVIADA BIT NOT NULL DEFAULT 0, FECHAENVIO DATETIME NULL); " +
                    "INSERT INTO " + TableName + " (PROCESO, CODIGO, TITULO, DESCRIPCION, DATA0, DATA1, DATA2, DATA3, DATA4, DATA5, DETALLE, EXITO, INMEDIATA, INICIO, FIN, EQUIPO, USUARIO) " +
                    "VALUES (@PROCESO, @CODIGO, @TITULO, @DESCRIPCION, @DATA0, @DATA1, @DATA2, @DATA3, @DATA4, @DATA5, @DETALLE, @EXITO, @INMEDIATA, @INICIO, @FIN, @EQUIPO, @USUARIO); " +
                    "SELECT CAST(SCOPE_IDENTITY() AS INT) AS ID";
                var Table = SqlHelper.ExecuteDatatable(Sql, Parameters, ConnectionString);
                // SCOPE_IDENTITY returns the ID inserted by this batch. The result is 0 only when
                // no row or a NULL comes back.
                return Table.Rows.Count == 0 || Table.Rows[0][0] == DBNull.Value ? 0 : Convert.ToInt32(Table.Rows[0][0]);
            }
            catch (Exception ex)
            {
                // Any failure, the connection included, is rethrown prefixed "EndProcess: " with
                // the original as inner exception.
                throw new Exception("EndProcess: " + ex.Message, ex);
            }
        }
    }
}
