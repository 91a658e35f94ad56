using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the third parties a CFDI 4.0 line is billed on behalf of (node ACuentaTerceros of
    /// each Concepto). Nothing in the code writes it yet: its fields are the node's attributes, tied
    /// to the CFDI by IdgMaestra and UUID.
    /// </summary>
    public class CLS_ACuentaTercerosBAL
    {
        public const string BookName = "ACuentaTerceros";

        /// <summary>
        /// On that database (the project's when empty).
        /// </summary>
        private readonly string ConnectionString;

        public CLS_ACuentaTercerosBAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Conceptos a cuenta de terceros",
                "IdgMaestra:NUMERO:10", "UUID:TEXTO:36", "NoConcepto:NUMERO", "RfcACuentaTerceros", "NombreACuentaTerceros:TEXTO:500",
                "RegimenFiscalACuentaTerceros", "DomicilioFiscalACuentaTerceros");
        }
    }
}
