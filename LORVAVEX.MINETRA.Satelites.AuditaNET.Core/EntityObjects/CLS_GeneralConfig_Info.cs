namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// The project's general configuration (book ConfiguracionGeneral): download and invoice
    /// folders, SAT password, backup type, demo mode, what each import brings in, and
    /// FormatOutputName, the name given to exported CFDI files (a text with columns of gMaestraSAT
    /// in brackets and capitals, for example [SERIESAT]-[FOLIOSAT]).
    /// </summary>
    public class CLS_GeneralConfig_Info
    {
        public enum TipoRespaldo
        {
            Ninguno = 0,
            Local = 1,
            Centralizada = 2,
            Ambas = 3
        }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string EsDemo = "EsDemo";
            public const string DownloadZipPath = "DownloadZipPath";
            public const string ContrasenaSAT = "ContrasenaSAT";
            public const string FolderFacturasEmitidas = "FolderFacturasEmitidas";
            public const string FolderFacturasRecibidas = "FolderFacturasRecibidas";
            public const string TypeBackupZip = "TypeBackupZip";
            public const string TipoFecha = "TipoFecha";
            public const string AutoImmportClient = "AutoImmportClient";
            public const string AutoImmportTrabajador = "AutoImmportTrabajador";
            public const string AutoImmportSupplier = "AutoImmportSupplier";
            public const string AutoImmportProduct = "AutoImmportProduct";
            public const string AutoImportTrabajadorProduct = "AutoImportTrabajadorProduct";
            public const string AutoImportSupplierProduct = "AutoImportSupplierProduct";
            public const string FormatOutputName = "FormatOutputName";
            public const string IDProyEspirit = "IDProyEspirit";
            public const string ImportarEspirit = "ImportarEspirit";
            public const string MostrarImpuestos = "MostrarImpuestos";
            public const string MostrarImpuestosDet = "MostrarImpuestosDet";
            public const string MostrarImpuestosSum = "MostrarImpuestosSum";
            public const string TipoMigracion = "TipoMigracion";
            public const string EstadoDeCuentaCombustible = "EstadoDeCuentaCombustible";
            public const string IntervalDays = "IntervalDays";
            public const string TryMonth = "TryMonth";
            public const string PartDay1 = "PartDay1";
            public const string PartDay2 = "PartDay2";
            public const string VisualizarResumen = "VisualizarResumen";
            public const string ImportErrorPath = "ImportErrorPath";
            public const string LimpiarBitacora = "LimpiarBitacora";
            public const string DiasAntiguedad = "DiasAntiguedad";
        }

        public int Id { get; set; }
        public bool EsDemo { get; set; }
        public string DownloadZipPath { get; set; }
        public string ContrasenaSAT { get; set; }
        public string FolderFacturasEmitidas { get; set; }
        public string FolderFacturasRecibidas { get; set; }
        public TipoRespaldo TypeBackupZip { get; set; }
        /// <summary>
        /// Which invoice date the imports use (for example "Fecha de Timbrado").
        /// </summary>
        public string TipoFecha { get; set; }
        public bool AutoImmportClient { get; set; }
        public bool AutoImmportTrabajador { get; set; }
        public bool AutoImmportSupplier { get; set; }
        public bool AutoImmportProduct { get; set; }
        public bool AutoImportTrabajadorProduct { get; set; }
        public bool AutoImportSupplierProduct { get; set; }
        public string FormatOutputName { get; set; }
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
        /// Whether the fuel account statement complement is reported with the CFDI.
        /// </summary>
        public bool EstadoDeCuentaCombustible { get; set; }
        /// <summary>
        /// How the searches in the SAT portal split their dates: IntervalDays days a search for the
        /// issued CFDIs; the received by whole months first when TryMonth; and a day with more
        /// than the portal lists (500) in PartDay1 (issued) or PartDay2 (received) parts.
        /// </summary>
        public int IntervalDays { get; set; }
        public bool TryMonth { get; set; }
        public int PartDay1 { get; set; }
        public int PartDay2 { get; set; }
        /// <summary>
        /// Whether the summary of a download is shown when it ends.
        /// </summary>
        public bool VisualizarResumen { get; set; }
        /// <summary>
        /// The folder the XML that fail to import are moved to.
        /// </summary>
        public string ImportErrorPath { get; set; }
        /// <summary>
        /// Whether the SAT import log (gBitacoraSAT) is cleaned of the entries older than
        /// DiasAntiguedad days.
        /// </summary>
        public bool LimpiarBitacora { get; set; }
        public int DiasAntiguedad { get; set; }
    }
}
