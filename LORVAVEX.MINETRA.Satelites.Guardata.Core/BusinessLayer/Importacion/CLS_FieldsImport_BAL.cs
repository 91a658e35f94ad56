using System;
using System.IO;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Helpers;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion
{
    /// <summary>
    /// The equivalences of the local taxes (book FieldsImport): the name each local tax of the
    /// CFDI goes by (ImpuestoLocal, TextAlias), loaded from FieldsImport.csv beside the program.
    /// </summary>
    public class CLS_FieldsImport_BAL
    {
        public const string m_BookName = "FieldsImport";
        public const string CsvFileName = "FieldsImport.csv";

        private readonly string ConnectionString;

        /// <summary>
        /// On that database (the project's when empty).
        /// </summary>
        public CLS_FieldsImport_BAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Replaces the book's equivalences with those of the CSV; returns how many were loaded,
        /// none when there is no CSV.
        /// </summary>
        public int ImportarCSV()
        {
            string csvFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CsvFileName);
            if (!File.Exists(csvFile))
                return 0;
            return new CLS_BookBulkDAL(ConnectionString).ReplaceBookRows(m_BookName, CLS_CsvFile.Read(csvFile));
        }

        /// <summary>
        /// The equivalences' book: the local tax (ImpuestoLocal) and the name it goes by
        /// (TextAlias), the columns FieldsImport.csv carries.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, m_BookName, "Equivalencias de impuestos locales", "ImpuestoLocal:TEXTO:255", "TextAlias:TEXTO:255");
        }
    }
}
