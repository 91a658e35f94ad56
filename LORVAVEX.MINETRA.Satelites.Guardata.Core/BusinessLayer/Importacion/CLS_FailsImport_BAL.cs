using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion
{
    /// <summary>
    /// The book of the lines of the CSV files (FieldsImport.csv) that could not be loaded, with
    /// the error of each. Nothing in the code writes it yet: its fields are the plainest its name
    /// implies.
    /// </summary>
    public class CLS_FailsImport_BAL
    {
        public const string m_BookName = "FailsImport";

        /// <summary>
        /// On that database (the project's when empty).
        /// </summary>
        private readonly string ConnectionString;

        public CLS_FailsImport_BAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, m_BookName, "Renglones no importados", "Archivo:TEXTO:1000", "Renglon:NUMERO", "Contenido:TEXTO:4000", "Error:TEXTO:4000");
        }
    }
}
