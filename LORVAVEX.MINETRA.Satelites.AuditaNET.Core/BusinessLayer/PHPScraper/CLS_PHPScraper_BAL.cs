using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.PHPScraper
{
    /// <summary>
    /// The resources of the conciliation tool: the PHP interpreter (folder PHP) and the scripts it
    /// runs (folder Scripts) in the program's current folder, brought as one zip from the maker's
    /// address (setting PHPScraperResources).
    /// </summary>
    public class CLS_PHPScraper_BAL
    {
        public const string PhpFolder = "PHP";
        public const string ScriptsFolder = "Scripts";
        public const string ZipName = "PHPScraper.zip";

        /// <summary>
        /// True when the current folder holds both folders and neither is empty.
        /// </summary>
        public bool VerifyIfPhpAndScriptsExist()
        {
            string php = Path.Combine(Environment.CurrentDirectory, PhpFolder);
            string scripts = Path.Combine(Environment.CurrentDirectory, ScriptsFolder);
            return Directory.Exists(php) && Directory.GetFileSystemEntries(php).Length > 0
                && Directory.Exists(scripts) && Directory.GetFileSystemEntries(scripts).Length > 0;
        }

        /// <summary>
        /// Downloads the zip into that folder (created when missing); returns its path.
        /// </summary>
        public string DownloadZipResource(string Folder)
        {
            string address = Settings.Default.PHPScraperResources;
            if (string.IsNullOrWhiteSpace(address))
            {
                throw new Exception("No está configurada la dirección de los recursos (PHPScraperResources).");
            }
            Directory.CreateDirectory(Folder);
            string zipPath = Path.Combine(Folder, ZipName);
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(address, zipPath);
            }
            return zipPath;
        }

        /// <summary>
        /// Extracts the zip into that folder, replacing the files it already holds.
        /// </summary>
        public void DescompressZip(string ZipPath, string Folder)
        {
            using (ZipArchive archive = ZipFile.OpenRead(ZipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.GetFullPath(Path.Combine(Folder, entry.FullName));
                    if (!target.StartsWith(Path.GetFullPath(Folder), StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception(string.Format("El recurso {0} queda fuera de la carpeta.", entry.FullName));
                    }
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
    }
}
