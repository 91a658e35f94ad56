namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// Guardata's general configuration (book gConfiguracionGeneral): the date that files a CFDI in
    /// its month, the TXT layout the import uses and the name the exported files take.
    /// </summary>
    public class CLS_GeneralConfigInfo
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string TipoFecha = "TipoFecha";
            public const string LayoutToUse = "LayoutToUse";
            public const string ExportNameFormat = "ExportNameFormat";
        }

        public int Id { get; set; }
        /// <summary>
        /// "Fecha de Timbrado" files a CFDI by its stamp date; anything else by its own date.
        /// </summary>
        public string TipoFecha { get; set; }
        /// <summary>
        /// The TXT layout of option GAV: 0 the first one, 1 version 2, 2 BrinoTix.
        /// </summary>
        public int LayoutToUse { get; set; }
        /// <summary>
        /// Name of an exported file, its fields in braces (e.g. "{RFCEmisor}_{Serie}{Folio}"); empty
        /// takes the UUID.
        /// </summary>
        public string ExportNameFormat { get; set; }
    }
}
