using System;
using System.Collections.Generic;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using SATDownloaderCore.Classes;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// The documents the download center brings from the SAT portal: the compliance opinion
    /// (CD_OPINION_DE_CUMPLIMIENTO) and the tax-status certificate (CD_SITUACION_FISCAL). The PHP
    /// web-scraping engine (scripts/documento.php) signs in with the company's FIEL and leaves the
    /// PDF in the output folder; each PDF is kept in Documents\DocumentKey\RFC beside the program
    /// and recorded in its book of the project's eBook.
    /// </summary>
    public class CLS_DownloadDocuments_BAL : IDownloadDocuments
    {
        public const string DocumentScript = "documento.php";
        /// <summary>
        /// This is handed to RunProcess as the time limit for the PHP engine, in minutes.
        /// </summary>
        private const int TimeInMinutes = 30;

        private readonly string EbookConnectionString;

        public CLS_DownloadDocuments_BAL(string ebookConnectionString)
        {
            EbookConnectionString = ebookConnectionString;
        }

        public List<DownloadDocumentResult> DownloadDocuments(CLS_SchedulingDocument_Info SchedulingDocument, CLS_SchedulingCompanies_Info SchedulingCompany, CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFields)
        {
            string BookName, Document;
            // Only these two keys are mapped. Any other DocumentKey throws before a folder is
            // created or the FIEL is fetched.
            switch (SchedulingDocument.DocumentKey)
            {
                case "CD_OPINION_DE_CUMPLIMIENTO":
                    BookName = OpinionCumplimientoBAL.BookName;
                    Document = "opinion";
                    break;
                case "CD_SITUACION_FISCAL":
                    BookName = ConstanciaSituacionFiscalBAL.BookName;
                    Document = "constancia";
                    break;
                default:
                    throw new Exception(string.Format("El documento {0} no se descarga del portal del SAT.", SchedulingDocument.DocumentKey));
            }

            Project ProjectInfo = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetProjectById(SchedulingCompany.CompanyId, "");
            string ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
            // A new Guid per call keeps concurrent downloads from sharing FIEL or output files.
            // The finally block removes the whole folder.
            string WorkFolder = Path.Combine(ExecutionPath, "TEMP", "DOCUMENTS", Guid.NewGuid().ToString());
            string FielFolder = Path.Combine(WorkFolder, "FIEL");
            string OutputFolder = Path.Combine(WorkFolder, "OUT");
            try
            {
                Directory.CreateDirectory(OutputFolder);
                SATDownloaderCore.Classes.Global FielConfig = new SATDownloaderCore.Classes.Global { ProjectId = ProjectInfo.Id, ProjectName = ProjectInfo.Name, EbookConnectionString = ProjectInfo.EbookConnectionString, PasswordConnectionString = ProjectInfo.PasswordConnectionString };
                // The FIEL goes inside the work folder, so the cleanup in finally deletes it as
                // well.
                new Fiel(new SQLFunctions(FielConfig), ProjectInfo.Id).DownloadLocal(FielFolder);

                PhpProcess Php = new PhpProcess(ExecutionPath);
                // Every argument is quoted except --documento, which is always one of the two
                // literal words set above.
                string Output = Php.RunProcess(string.Format("\"{0}\" --rfc=\"{1}\" --documento={2} --fiel=\"{3}\" --salida=\"{4}\"",
                    Path.Combine(Php.ScriptsPath, DocumentScript), SchedulingCompany.Rfc, Document, FielFolder, OutputFolder), TimeInMinutes);

                List<DownloadDocumentResult> Results = new List<DownloadDocumentResult>();
                string DocumentsFolder = Path.Combine(ExecutionPath, "Documents", SchedulingDocument.DocumentKey, SchedulingCompany.Rfc);
                // Each PDF in OUT is kept and booked separately, so several files give several
                // results.
                foreach (string Downloaded in Directory.GetFiles(OutputFolder, "*.pdf"))
                {
                    // The kept folder is only created once a PDF actually arrives.
                    Directory.CreateDirectory(DocumentsFolder);
                    string Kept = Path.Combine(DocumentsFolder, Path.GetFileName(Downloaded));
                    // A file with the same name from an earlier run for this RFC is overwritten.
                    File.Copy(Downloaded, Kept, true);
                    Functions.InsertinBook(BookName, new List<CLS_FieldValues>
                    {
                        new CLS_FieldValues("RFC", SchedulingCompany.Rfc, ModEnums.FieldType.Text),
                        new CLS_FieldValues("FechaRecuperacion", Funciones.GetDateTimeNow().ToString(), ModEnums.FieldType.Date),
                        new CLS_FieldValues("DocumentoAdjunto", Kept, ModEnums.FieldType.Text)
                    }, null, EbookConnectionString);
                    Results.Add(new DownloadDocumentResult(SchedulingDocument.Id, SchedulingCompany.CompanyId, true, "Ok", Kept));
                }

                // Without a document the engine's output tells why.
                if (Results.Count == 0)
                    Results.Add(new DownloadDocumentResult(SchedulingDocument.Id, SchedulingCompany.CompanyId, false, Output.Trim(), null));
                return Results;
            }
            finally
            {
                // This runs on success and when an exception is thrown. Exists covers a failure
                // before the folder was created.
                if (Directory.Exists(WorkFolder))
                    Directory.Delete(WorkFolder, true);
            }
        }
    }
}
