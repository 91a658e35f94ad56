using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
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
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Creates the tables that do not exist yet; the existing ones keep their rows.
        /// </summary>
        public void CreateTablesSATProcess()
        {
            try
            {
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
                throw new Exception("CreateTablesSATProcess: " + ex.Message, ex);
            }
        }
    }
}
