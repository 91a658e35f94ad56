using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess
{
    /// <summary>
    /// The download log: the result of each process of the SAT portal, created when the process
    /// starts and brought up to date as it goes.
    /// </summary>
    public class CLS_ResultSATProcess_BAL
    {
        public const string ResultTable = CLS_ResultSATProcess_DAL.ResultTable;

        private readonly CLS_ResultSATProcess_DAL ResultDAL = new CLS_ResultSATProcess_DAL();

        /// <summary>
        /// Opens the result of a process just saved, with the settings it runs with.
        /// </summary>
        public static int SaveFomSATProcess(CLS_SATProcess_Info Settings)
        {
            return new CLS_ResultSATProcess_DAL().Save(new CLS_ResultSATProcess_Info
            {
                SessionId = Settings.Id,
                ProcessUser = Settings.ProcessUser,
                InitialDate = Settings.InitialDate,
                FinalDate = Settings.FinalDate,
                SaveInvoice = Settings.SaveInvoice,
                SaveReceived = Settings.SaveReceived,
                Complement = Settings.Complement,
                StartOn = Settings.StartOn,
                EndOn = Settings.EndOn,
                Overwrite = Settings.Overwrite,
                KeepFiles = Settings.KeepFiles,
                ImportClients = Settings.ImportClients,
                ImportSuppliers = Settings.ImportSuppliers,
                ImportEmployes = Settings.ImportEmployes,
                ImportProducts = Settings.ImportProducts,
                ImportSuplierProduct = Settings.ImportSuplierProduct,
                ImportEmployesProduct = Settings.ImportEmployesProduct,
                Comments = Settings.Comments,
                RetryImport = Settings.RetryImport,
                RetryImportReceived = Settings.RetryImportReceived
            });
        }

        /// <summary>
        /// Brings the amounts and the state of the result of the process up to date.
        /// </summary>
        public static void UpdateAmounts(int SessionId)
        {
            new CLS_ResultSATProcess_DAL().UpdateAmounts(SessionId);
        }

        /// <summary>
        /// The result of folio Id; null when it does not exist.
        /// </summary>
        public CLS_ResultSATProcess_Info GetEntityObject(int Id)
        {
            return ResultDAL.GetEntityObject(Id);
        }

        public CLS_ResultSATProcess_Info GetEntityObjectBySessionId(int SessionId)
        {
            return ResultDAL.GetEntityObjectBySessionId(SessionId);
        }

        /// <summary>
        /// Saves the result; returns its folio.
        /// </summary>
        public int Save(CLS_ResultSATProcess_Info Info)
        {
            return ResultDAL.Save(Info);
        }

        /// <summary>
        /// The subset of the download log (DEFAULT_BITACORA_DESCARGAS); created the first time it
        /// is asked for.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateDefaultSubset()
        {
            return new CLS_SubSet { ConnectionString = ResultDAL.ConnectionString }.GetOrCreateSubset("DEFAULT_BITACORA_DESCARGAS", "Bitácora de descargas",
                "SELECT Id AS Folio, SessionId AS Proceso, ProcessUser AS Usuario, InitialDate AS [Fecha inicial], FinalDate AS [Fecha final], StartOn AS [Comienza en], EndOn AS [Termina en], " +
                "SaveInvoice AS Emitidos, SaveReceived AS Recibidos, AmountFind AS Encontrados, CancIssued AS [Canc. Emitidos], CancReceived AS [Canc. Recibidos], AmountDownload AS Descargados, " +
                "AmountImport AS Importados, Comments AS Mensaje FROM [" + ResultTable + "]");
        }

        /// <summary>
        /// The body of the mail that reports the result of a download; the caller puts the values
        /// of the process in place of its @ marks.
        /// </summary>
        public string GetEmailBodyResult01()
        {
            return "<html><body style=\"font-family: Arial, sans-serif; font-size: 12px;\">" +
                "<h3>Informe de descarga de AuditaNET [ Folio: @FOLIO ]</h3>" +
                "<p>@EMPRESA (@RFC)</p>" +
                "<table border=\"1\" cellpadding=\"4\" cellspacing=\"0\">" +
                "<tr><th colspan=\"2\">Datos de Proceso</th></tr>" +
                "<tr><td>Usuario</td><td>@USER</td></tr>" +
                "<tr><td>Fecha inicial</td><td>@FHAINI</td></tr>" +
                "<tr><td>Fecha final</td><td>@FHAFIN</td></tr>" +
                "<tr><td>Comienza en</td><td>@INIPROCESS</td></tr>" +
                "<tr><td>Termina en</td><td>@FINPROCESS</td></tr>" +
                "<tr><td>Duración</td><td>@DURACION</td></tr>" +
                "<tr><th colspan=\"2\">Resultados</th></tr>" +
                "<tr><td>Encontrados</td><td>@FINDED</td></tr>" +
                "<tr><td>Canc. Emitidos</td><td>@CANC_ISSUED</td></tr>" +
                "<tr><td>Canc. Recibidos</td><td>@CANC_RECEIVED</td></tr>" +
                "<tr><td>Descargados</td><td>@DOWNLOADED</td></tr>" +
                "<tr><td>Importados</td><td>@IMPORTED</td></tr>" +
                "<tr><th colspan=\"2\">Estadísticos estimados</th></tr>" +
                "<tr><td>Aprox.</td><td>@DAY</td></tr>" +
                "<tr><td>Aprox.</td><td>@HOUR</td></tr>" +
                "<tr><td>Aprox.</td><td>@MINUTE</td></tr>" +
                "<tr><th colspan=\"2\">Mensaje Adicional</th></tr>" +
                "<tr><td colspan=\"2\">@COMMENTS</td></tr>" +
                "</table></body></html>";
        }
    }
}
