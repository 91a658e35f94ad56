using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace SATDownloaderCore.Classes
{
    /// <summary>
    /// Brings the cancellations a download script found into the project's invoices: the metadata
    /// file it left ("[METAFILE=name]" in its output, one line per invoice: UUID|issuer RFC|issuer|
    /// receiver RFC|receiver|issued|certified|amount|effect|status[|cancelled]) and the UUIDs it
    /// reported cancelled ("CANCELADO: uuid").
    /// </summary>
    public class CancelledVerification
    {
        private readonly SQLFunctions m_SQLFunctions;

        public CancelledVerification(Global GlobalConfig, SQLFunctions SQLFunctions, string CompanyRfc, string ExecutionPath)
        {
            this.GlobalConfig = GlobalConfig;
            m_SQLFunctions = SQLFunctions;
            this.CompanyRfc = CompanyRfc;
            this.ExecutionPath = ExecutionPath;
        }

        public Global GlobalConfig { get; private set; }
        public string CompanyRfc { get; private set; }
        public string ExecutionPath { get; private set; }

        /// <summary>
        /// Marks cancelled every UUID the output reports cancelled; returns how many changed. With
        /// LockImportation the invoices are left as they are.
        /// </summary>
        public int VerifyCancelledByUUID(string DownloadResult, bool LockImportation)
        {
            int changed = 0;
            if (LockImportation || string.IsNullOrEmpty(DownloadResult))
            {
                return changed;
            }
            foreach (Match match in Regex.Matches(DownloadResult, @"CANCELADO:\s*([0-9A-Fa-f\-]{36})"))
            {
                changed += m_SQLFunctions.SetCancelled(match.Groups[1].Value.ToUpper(), null);
            }
            return changed;
        }

        /// <summary>
        /// Marks cancelled every invoice of the metadata file whose status is "Cancelado"; returns
        /// how many changed.
        /// </summary>
        public int VerifyCancelledMetadata(string DownloadResult)
        {
            int changed = 0;
            string fileName = Regex.Match(DownloadResult ?? "", @"\[METAFILE=([^\]]*)").Groups[1].Value;
            string filePath = Path.Combine(ExecutionPath, fileName);
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(filePath))
            {
                return changed;
            }
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] parts = line.Split('|');
                if (parts.Length < 10 || !parts[9].Trim().Equals("Cancelado", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                DateTime cancelled;
                DateTime? cancellationDate = parts.Length > 10 && DateTime.TryParse(parts[10], CultureInfo.InvariantCulture, DateTimeStyles.None, out cancelled) ? cancelled : (DateTime?)null;
                changed += m_SQLFunctions.SetCancelled(parts[0].Trim().ToUpper(), cancellationDate);
            }
            return changed;
        }
    }
}
