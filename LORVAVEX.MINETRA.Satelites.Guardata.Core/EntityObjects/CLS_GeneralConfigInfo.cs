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
            public const string IDProyEspirit = "IDProyEspirit";
            public const string ImportarEspirit = "ImportarEspirit";
            public const string MostrarImpuestos = "MostrarImpuestos";
            public const string MostrarImpuestosDet = "MostrarImpuestosDet";
            public const string MostrarImpuestosSum = "MostrarImpuestosSum";
            public const string TipoMigracion = "TipoMigracion";
            public const string ImportSource = "ImportSource";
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
        /// <summary>
        /// The Espirit project the CFDI are exported to, and whether the screens export them.
        /// </summary>
        public string IDProyEspirit { get; set; }
        public bool ImportarEspirit { get; set; }
        /// <summary>
        /// Whether the CFDI screens show the taxes, their detail and their sums.
        /// </summary>
        public bool MostrarImpuestos { get; set; }
        public bool MostrarImpuestosDet { get; set; }
        public bool MostrarImpuestosSum { get; set; }
        /// <summary>
        /// How the CFDI are migrated to the accounting (Espirit) export.
        /// </summary>
        public int TipoMigracion { get; set; }
        /// <summary>
        /// Where the CFDI files are kept; only local ones can be viewed and downloaded.
        /// </summary>
        public ImportSource ImportSource { get; set; }
    }
}
