using System;
using System.IO;
using System.IO.Compression;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Helpers;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT
{
    /// <summary>
    /// A SAT catalog of addresses (postal codes, states, municipalities, localities) kept in a
    /// book. The catalogs come in CatalogosSAT.zip beside the program, one CSV per catalog whose
    /// first line names the book's fields.
    /// </summary>
    public abstract class CLS_CatalogoSATBAL
    {
        public const string ZipFileName = "CatalogosSAT.zip";

        protected abstract string BookName { get; }

        /// <summary>
        /// The catalog's file in the zip, e.g. c_CodigoPostal.csv.
        /// </summary>
        protected abstract string CsvFileName { get; }

        /// <summary>
        /// The folder the zip is unpacked into.
        /// </summary>
        public static string CatalogFolder
        {
            get { return Path.Combine(Path.GetTempPath(), "CatalogosSAT"); }
        }

        /// <summary>
        /// Unpacks the catalogs' zip into CatalogFolder, replacing what an earlier run left.
        /// </summary>
        public void UnzipCatalogo()
        {
            string zipFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ZipFileName);
            if (!File.Exists(zipFile))
                throw new FileNotFoundException(string.Format("No se encontró el archivo de catálogos {0}.", zipFile), zipFile);
            if (Directory.Exists(CatalogFolder))
                Directory.Delete(CatalogFolder, true);
            ZipFile.ExtractToDirectory(zipFile, CatalogFolder);
        }

        /// <summary>
        /// Replaces the book's documents with the unpacked catalog; false when the zip had no
        /// such catalog or it has no rows.
        /// </summary>
        public bool FillBookWithBulk()
        {
            string csvFile = Path.Combine(CatalogFolder, CsvFileName);
            if (!File.Exists(csvFile))
                return false;
            return new CLS_BookBulkDAL("").ReplaceBookRows(BookName, CLS_CsvFile.Read(csvFile)) > 0;
        }
    }
}
