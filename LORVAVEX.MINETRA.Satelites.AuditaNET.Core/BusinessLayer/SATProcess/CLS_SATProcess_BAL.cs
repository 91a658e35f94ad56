using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess
{
    /// <summary>
    /// The tables where the searches in the SAT portal keep their processes, the CFDIs they find
    /// and the results shown in the download log.
    /// </summary>
    public class CLS_SATProcess_BAL
    {
        public string ConnectionString { get; set; }

        public CLS_SATProcess_BAL()
        {
            // Without CONFIG the connection string stays null and must be set before
            // CreateTablesSATProcess is called.
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The wait form ValidarXMLSAT shows its progress in (none: no progress is shown).
        /// </summary>
        public SplashScreenManager LoadingSplash { get; set; }

        /// <summary>
        /// Month names as GetEntityObjectsbyMesAño expects them, indexed by month minus 1.
        /// </summary>
        private static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        /// <summary>
        /// Checks against SAT's status service the CFDI of gMaestraSAT of the month (0: each month
        /// of the year): a CFDI whose status SAT knows (VIGENTE or CANCELADO) and that the book holds
        /// otherwise gets SAT's status. The UUID goes without the "-n" suffix of a repeated one.
        /// </summary>
        public void ValidarXMLSAT(int Anio, int Mes)
        {
            CLS_gMaestraSAT_BAL MaestraBAL = new CLS_gMaestraSAT_BAL();
            CLS_gMaestraSATFieldNames Fields = new CLS_gMaestraSATFieldNames();
            CLS_ComprobanteBAL ComprobanteBAL = new CLS_ComprobanteBAL();
            List<CLS_gMaestraInfo> Comprobantes = new List<CLS_gMaestraInfo>();
            // Mes 0 covers months 1 to 12, and Mes 1 to 12 covers that month alone. Any other
            // value throws an index exception in Meses.
            for (int m = Mes == 0 ? 1 : Mes; m <= (Mes == 0 ? 12 : Mes); m++)
            {
                // A null result from a month counts as no CFDI.
                Comprobantes.AddRange(MaestraBAL.GetEntityObjectsbyMesAño(Meses[m - 1], Anio, false, Fields) ?? new List<CLS_gMaestraInfo>());
            }
            try
            {
                // All CFDI are loaded before the wait form appears. A form that is already visible
                // is reused.
                if (LoadingSplash != null && !LoadingSplash.IsSplashFormVisible) LoadingSplash.ShowWaitForm();
                for (int i = 0; i < Comprobantes.Count; i++)
                {
                    CLS_gMaestraInfo Info = Comprobantes[i];
                    if (LoadingSplash != null) LoadingSplash.SetWaitFormDescription(string.Format("Validando {0} de {1}", i + 1, Comprobantes.Count));
                    // A repeated UUID is stored with a "-n" suffix of up to 5 digits. For example,
                    // a 38-character "…-2" goes back to the 36 characters of the UUID. Values of
                    // 36 characters or less are sent as they are.
                    string UUID = Info.uuid.Length > 36 ? Regex.Replace(Info.uuid, "-[0-9]{1,5}$", "") : Info.uuid;
                    // The total is sent as an absolute value, so a negative total is queried as
                    // positive.
                    string Estatus = ComprobanteBAL.EstatusAnteSAT(Info.RFCEmisor, Info.RFCReceptor, Math.Abs(Info.Total), UUID);
                    // Any status other than VIGENTE or CANCELADO leaves the record untouched, and
                    // so does a status the book already holds.
                    if ((Estatus == "VIGENTE" || Estatus == "CANCELADO") && Info.Cancelado != (Estatus == "CANCELADO"))
                    {
                        Info.Cancelado = Estatus == "CANCELADO";
                        Info.Informacion = Info.Cancelado ? "Cancelado" : "Documento Válido";
                        MaestraBAL.CancelOnSatellite(Info, Fields);
                    }
                }
            }
            finally
            {
                // Runs even when validation throws, so the wait form is never left open.
                if (LoadingSplash != null && LoadingSplash.IsSplashFormVisible) LoadingSplash.CloseWaitForm();
            }
        }

        /// <summary>
        /// Creates the tables that do not exist yet; the existing ones keep their rows.
        /// </summary>
        public void CreateTablesSATProcess()
        {
            try
            {
                // Each table is created only if missing. An existing table keeps its rows and is
                // not altered, so columns added here never reach tables that already exist.
                SqlHelper.ExecuteNonQuery("IF OBJECT_ID('" + CLS_SATProcess_DAL.ProcessTable + "', 'U') IS NULL CREATE TABLE [" + CLS_SATProcess_DAL.ProcessTable + "] (" +
                    "Id INT IDENTITY(1,1) PRIMARY KEY, FhaIni DATETIME NULL, FhaFin DATETIME NULL, SaveInvoice BIT NOT NULL DEFAULT 0, SaveReceived BIT NOT NULL DEFAULT 0, " +
                    "Complement VARCHAR(30) NULL, CFDIStatus VARCHAR(10) NULL, CancellationStatus VARCHAR(10) NULL, Overwrite BIT NOT NULL DEFAULT 0, KeepFiles BIT NOT NULL DEFAULT 0, " +
                    "FhaIniP DATETIME NULL, FhaFinP DATETIME NULL, ProcessUser VARCHAR(20) NULL, Comments VARCHAR(MAX) NULL, Cookie VARCHAR(MAX) NULL, " +
                    "SearchFinished BIT NOT NULL DEFAULT 0, DownloadFinished BIT NOT NULL DEFAULT 0, ImportFinished BIT NOT NULL DEFAULT 0, ImportFinished2 BIT NOT NULL DEFAULT 0, " +
                    "ImportClients BIT NOT NULL DEFAULT 0, ImportSuppliers BIT NOT NULL DEFAULT 0, ImportEmployes BIT NOT NULL DEFAULT 0, ImportProducts BIT NOT NULL DEFAULT 0, " +
                    "ImportSuplierProduct BIT NOT NULL DEFAULT 0, ImportEmployesProduct BIT NOT NULL DEFAULT 0, RetryImport INT NOT NULL DEFAULT 0, RetryImportReceived INT NOT NULL DEFAULT 0)",
                    ConnectionString);
                SqlHelper.ExecuteNonQuery("IF OBJECT_ID('" + CLS_SATProcess_DAL.CFDITable + "', 'U') IS NULL CREATE TABLE [" + CLS_SATProcess_DAL.CFDITable + "] (" +
                    "Id INT IDENTITY(1,1) PRIMARY KEY, SessionId INT NOT NULL, CFDIType INT NULL, UUID VARCHAR(50) NULL, URL VARCHAR(MAX) NULL, " +
                    "RFCEmisor VARCHAR(20) NULL, RazonSocialEmisor VARCHAR(300) NULL, RFCReceptor VARCHAR(20) NULL, RazonSocialReceptor VARCHAR(300) NULL, " +
                    "FechaEmision DATETIME NULL, FechaCertificacion DATETIME NULL, Total DECIMAL(18,2) NULL, TipoComprobante VARCHAR(30) NULL, " +
                    "Cancelled BIT NULL, DateCancellation DATETIME NULL, Downloaded INT NOT NULL DEFAULT 0, Imported INT NOT NULL DEFAULT 0, Message VARCHAR(1000) NULL)",
                    ConnectionString);
                SqlHelper.ExecuteNonQuery("IF OBJECT_ID('" + CLS_ResultSATProcess_BAL.ResultTable + "', 'U') IS NULL CREATE TABLE [" + CLS_ResultSATProcess_BAL.ResultTable + "] (" +
                    "Id INT IDENTITY(1,1) PRIMARY KEY, SessionId INT NOT NULL, ProcessUser VARCHAR(20) NULL, InitialDate DATETIME NULL, FinalDate DATETIME NULL, " +
                    "SaveInvoice BIT NOT NULL DEFAULT 0, SaveReceived BIT NOT NULL DEFAULT 0, Complement VARCHAR(30) NULL, StartOn DATETIME NULL, EndOn DATETIME NULL, " +
                    "SearchFinished BIT NOT NULL DEFAULT 0, DownloadFinished BIT NOT NULL DEFAULT 0, ImportFinished BIT NOT NULL DEFAULT 0, ImportFinished2 BIT NOT NULL DEFAULT 0, " +
                    "AmountFind INT NOT NULL DEFAULT 0, AmountDownload INT NOT NULL DEFAULT 0, AmountImport INT NOT NULL DEFAULT 0, CancIssued INT NOT NULL DEFAULT 0, CancReceived INT NOT NULL DEFAULT 0, " +
                    "Overwrite BIT NOT NULL DEFAULT 0, KeepFiles BIT NOT NULL DEFAULT 0, ImportClients BIT NOT NULL DEFAULT 0, ImportSuppliers BIT NOT NULL DEFAULT 0, " +
                    "ImportEmployes BIT NOT NULL DEFAULT 0, ImportProducts BIT NOT NULL DEFAULT 0, ImportSuplierProduct BIT NOT NULL DEFAULT 0, ImportEmployesProduct BIT NOT NULL DEFAULT 0, " +
                    "Cookie VARCHAR(MAX) NULL, Comments VARCHAR(MAX) NULL, Duracion VARCHAR(30) NULL, AproxD VARCHAR(100) NULL, AproxH VARCHAR(100) NULL, AproxM VARCHAR(100) NULL, " +
                    "RetryImport INT NOT NULL DEFAULT 0, RetryImportReceived INT NOT NULL DEFAULT 0)",
                    ConnectionString);
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new Exception("CreateTablesSATProcess: " + ex.Message, ex);
            }
        }
    }
}
